/*
 * Checks how awards follow Steam achievements for the signed-in player. After Start, awards carry
 * the achievements' texts and icons, and reaching a goal unlocks both. Progress reaches Steam only
 * for PlayerIndex.One, and an achievement relocked on Steam resets its award at the next progress
 * call. Save keeps progress locally and writes stats to Steam. Each test adds FIRST_STEPS as an
 * achievement, and COLLECTOR only where the test adds it itself.
 */
using System.Collections.Generic;
using CommunityExpressNS;
using Lorrevia.Game;
using Lorrevia.Game.Awards;
using Lorrevia.Game.Stats;
using Lorrevia.Game.Steam;
using Lorrevia.Game.Steam.Awards;
using Xunit;

namespace Tests
{
  public class AwardTests : SteamTest
  {
    /// <summary>
    /// The icon is 1 pixel wide and 2 tall, at four bytes per pixel. The row of 1s comes first and
    /// the row of 2s second, so the flipped texture must start with the 2s.
    /// </summary>
    private Achievement firstSteps = new Achievement("FIRST_STEPS", "First Steps!", "Reach the end.", new Image(new byte[] { 1, 1, 1, 1, 2, 2, 2, 2 }, 1, 2), false);

    public AwardTests()
    {
      Steam.UserAchievements.Add(firstSteps);
    }

    private static AwardProgress Progress(string awardId)
    {
      return AwardManager.Instance.GetProgress(PlayerIndex.One).Awards[awardId];
    }

    [Fact]
    public void SyncGivesAwardsTheAchievementsTextsAndFlippedIcon()
    {
      Start();
      Award award = AwardManager.Instance.Awards["FIRST_STEPS"];
      // COLLECTOR has no achievement in this test, so it keeps its own name and a null
      // Achievement.
      SteamAward unknown = (SteamAward)AwardManager.Instance.Awards["COLLECTOR"];
      Assert.True(((SteamAwardManager)AwardManager.Instance).AchievementsLoaded);
      Assert.Equal("First Steps!", award.Name);
      Assert.Equal("Reach the end.", award.Description);
      // Hint is expected to equal the achievement's description as well.
      Assert.Equal("Reach the end.", award.Hint);
      Assert.Equal(2, award.Texture.height);
      Assert.Equal(new byte[] { 2, 2, 2, 2, 1, 1, 1, 1 }, award.Texture.GetRawTextureData());
      Assert.Equal("Collector", unknown.Name);
      Assert.Null(unknown.Achievement);
    }

    [Fact]
    public void ReachingTheGoalUnlocksTheAwardAndItsAchievement()
    {
      Start();
      List<string> unlocked = new List<string>();
      AwardManager.Instance.Unlocked += (pg, ap) => unlocked.Add(ap.Award.Id);
      AwardManager.Instance.SetAwardProgress(PlayerIndex.One, 1, "FIRST_STEPS", false);
      // 10 is COLLECTOR's goal (the log elsewhere shows 3/10), so this unlocks the award even
      // though Steam has no such achievement, and the log reports that.
      AwardManager.Instance.SetAwardProgress(PlayerIndex.One, 10, "COLLECTOR", false);
      Assert.Equal(new[] { "FIRST_STEPS", "COLLECTOR" }, unlocked);
      Assert.True(firstSteps.IsAchieved);
      Assert.True(Progress("COLLECTOR").IsUnlocked);
      Assert.Contains("Can't unlock achievement: COLLECTOR", log.ToString());
    }

    [Fact]
    public void ProgressIsShownOnSteamForTheSignedInPlayerOnly()
    {
      Steam.UserAchievements.Add(new Achievement("COLLECTOR", "Collector", "", null, false));
      Start();
      int notified = 0;
      AwardManager.Instance.Notify += (pg, ap) => notified++;
      // Progress for player two raises no Notify and reaches nothing on Steam; only the signed-in
      // player one gets both.
      AwardManager.Instance.SetAwardProgress(PlayerIndex.Two, 4, "COLLECTOR", true);
      Assert.Equal(0, notified);
      Assert.DoesNotContain("Steam shows progress", log.ToString());
      AwardManager.Instance.SetAwardProgress(PlayerIndex.One, 3, "COLLECTOR", true);
      Assert.Equal(1, notified);
      Assert.Contains("Steam shows progress of COLLECTOR: 3/10", log.ToString());
    }

    [Fact]
    public void SteamWinsAtTheNextCheck()
    {
      // COLLECTOR is already achieved on Steam before Start, so its award must show as unlocked.
      Steam.UserAchievements.Add(new Achievement("COLLECTOR", "Collector", "", null, true));
      Start();
      AwardManager.Instance.SetAwardProgress(PlayerIndex.One, 1, "FIRST_STEPS", false);
      Assert.True(Progress("COLLECTOR").IsUnlocked);
      // After Steam relocks FIRST_STEPS, progress on a different award runs the check that relocks
      // FIRST_STEPS and resets its progress to 0.
      Steam.UserAchievements.RelockAchievement("FIRST_STEPS", true);
      AwardManager.Instance.SetAwardProgress(PlayerIndex.One, 10, "COLLECTOR", false);
      Assert.False(Progress("FIRST_STEPS").IsUnlocked);
      Assert.Equal(0, Progress("FIRST_STEPS").Progress);
    }

    [Fact]
    public void SaveKeepsProgressForTheNextStartAndWritesSteamStats()
    {
      Start();
      AwardManager.Instance.SetAwardProgress(PlayerIndex.One, 3, "COLLECTOR", false);
      StatManager.Instance.GetStat(PlayerIndex.One, "ITEMS_COLLECTED").IntValue = 5;
      AwardManager.Instance.Save();
      // The new interface gets no Update, yet it must read back the saved progress of 3.
      // StatOnSteam confirms that Save wrote the stat to Steam.
      new SteamPlatformInterface();
      Assert.Equal(3, Progress("COLLECTOR").Progress);
      Assert.Equal(5, StatOnSteam("ITEMS_COLLECTED").StatValue);
    }
  }
}
