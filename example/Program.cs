/*
 * Seeds Steam's side with a logged-on user and two achievements, then builds
 * SteamPlatformInterface, whose constructor signs that user in as player One and brings up the
 * award and stat managers. It then sets award progress, raises and saves a stat, and looks up a
 * leaderboard whose handlers submit a score and list the top rows. Update drains the queued Steam
 * callbacks, and RunCallbacks loops until the queue is empty, so replies queued from inside a
 * handler run in that same call.
 */
using System;
using System.Collections.Generic;
using CommunityExpressNS;
using Lorrevia.Game;
using Lorrevia.Game.Awards;
using Lorrevia.Game.Scores;
using Lorrevia.Game.Stats;
using Lorrevia.Game.Steam;

namespace Example
{
  /// <summary>
  /// Plays the host's part: sets up Steam's side in the stand-in, starts the Steam layer, runs its
  /// frames and uses one award, one stat and one leaderboard.
  /// </summary>
  class Program
  {
    static void Main(string[] args)
    {
      // 16 bytes is 2 × 2 pixels × 4 RGBA bytes, which ConvertImageToTexture2D copies in rows of 2
      // × 4 = 8 bytes.
      Image icon = new Image(new byte[16], 2, 2);
      // This must come before the SteamPlatformInterface constructor, which reads PersonaName and
      // SteamID to build player One's gamer.
      CommunityExpress.Instance.LogOn("Ada", new SteamID(76561197960287930));
      CommunityExpress.Instance.UserAchievements.Add(new Achievement("FIRST_STEPS", "First Steps", "Finish the first level.", icon, false));
      CommunityExpress.Instance.UserAchievements.Add(new Achievement("COLLECTOR", "Collector", "Collect 10 items.", icon, false));

      SteamPlatformInterface platform = new SteamPlatformInterface();
      platform.Update();

      AwardManager.Instance.Unlocked += delegate(PlayerAwardProgress pg, AwardProgress award)
      {
        Console.WriteLine("Award unlocked: " + award.Award.Name);
      };
      // Progress 1 unlocks FIRST_STEPS only if its ProgressNeeded is at most 1; notify true raises
      // Notify first, then CheckProgress raises Unlocked and the handler above prints.
      AwardManager.Instance.SetAwardProgress(PlayerIndex.One, 1, "FIRST_STEPS", true);

      // Player One was signed in by the constructor, and an index without a gamer holds null, so
      // GetStat would throw for it.
      PlayerStat items = StatManager.Instance.GetStat(PlayerIndex.One, "ITEMS_COLLECTED");
      items.IncValue(3);
      StatManager.Instance.Save();
      Console.WriteLine("ITEMS_COLLECTED: " + items.IntValue);

      platform.LeaderboardManager.RequestLeaderboard(PlayerIndex.One, "Fastest", ScoreLocations.Global, ScorePeriod.AllTime, null,
        delegate(ILeaderboard leaderboard, LeaderboardRequestResult result, object parameters)
        {
          // The score is submitted inside the handler because the ILeaderboard exists only once
          // the lookup's reply arrives.
          leaderboard.SubmitScore(PlayerIndex.One, 1234, new List<int> { 1 });
          leaderboard.RequestScores(0, 10, null, delegate(ILeaderboard l, LeaderboardRequestResult r, IEnumerable<ILeaderboardEntry> entries, int firstEntryIndex, int entryCount, object p)
          {
            foreach (ILeaderboardEntry entry in entries)
            {
              Console.WriteLine("Leaderboard " + l.Name + ": " + (entry.GlobalRank + 1) + ". " + entry.Gamertag + " " + entry.Score);
            }
          });
        });
      platform.Update();
    }
  }
}
