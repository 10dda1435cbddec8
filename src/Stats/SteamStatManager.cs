/*
 * Connects the game's stat system to Steam user stats through CommunityExpress. Init makes this
 * subclass the shared instance; the constructor requests current values for all stat keys, and on
 * arrival each player's SteamStat is matched by id, updated, and pushes progress to its linked
 * awards once achievements are loaded. ShowGlobalStats requests global values only to log them.
 * Save writes the base data, then Steam's.
 */
namespace Lorrevia.Game.Steam.Stats {
  using System;
  using System.Collections.Generic;

  using Game.Stats;
  using Game.Steam;
  using CommunityExpressNS;
  using Game.Steam.Awards;

  public class SteamStatManager : StatManager {
    Stats stats;

    public static new void Init() {
      SteamStatManager statMgr = new SteamStatManager();
      instance = statMgr;
      statMgr.Initialize();
    }

    public SteamStatManager() {
      stats = CommunityExpress.Instance.UserStats;

      // With no stats defined, no handler is attached and nothing is requested.
      if (Stats.Count > 0) {
        stats.UserStatsReceived += new Stats.UserStatsReceivedHandler(stats_UserStatsReceived);

        List<string> list = new List<string>(Stats.Count);
        foreach (KeyValuePair<string, Lorrevia.Game.Stats.Stat> kp in Stats) {
          list.Add(kp.Key);
        }

        // The keys of Stats serve as Steam stat names; the reply arrives in
        // stats_UserStatsReceived.
        stats.RequestCurrentStats(list);
      }
    }

    public void ShowGlobalStats() {
      // Each call adds the handler, which removes itself after one delivery.
      stats.GlobalStatsReceived += new Stats.GlobalStatsReceivedHandler(stats_GlobalStatsReceived);

      List<string> list = new List<string>(Stats.Count);
      foreach (KeyValuePair<string, Lorrevia.Game.Stats.Stat> kp in Stats) {
        list.Add(kp.Key);
      }

      stats.RequestGlobalStats(list, 0);
    }

    void stats_UserStatsReceived(Stats sender, Stats.UserStatsReceivedArgs e) {
      try {
        foreach (KeyValuePair<PlayerIndex, PlayerStats> kp in progress) {
          if (kp.Value == null)
            continue;

          foreach (KeyValuePair<string, PlayerStat> stat in kp.Value.Stats) {
            SteamPlayerStat steamPlayerStat = stat.Value as SteamPlayerStat;
            // Any player stat that is not a SteamPlayerStat holding a SteamStat throws here and
            // ends the whole pass via the catch below.
            SteamStat parentStat = steamPlayerStat.Stat as SteamStat;

            foreach (CommunityExpressNS.Stat s in stats.StatsList) {
              // Linear search by name; every break below ends only this stat's search.
              if (parentStat.Id == s.StatName) {
                parentStat.SetStat(s);
								
								if (parentStat.LinkedAwards == null)
									break;
								
								SteamAwardManager awardMgr = AwardManager.Instance as SteamAwardManager;
								if (awardMgr == null || !awardMgr.AchievementsLoaded)
									break;
								
                foreach (Lorrevia.Game.Awards.Award a in parentStat.LinkedAwards) {
                  // The Steam value, cast to int, becomes that player's progress on each linked
                  // award.
                  AwardManager.Instance.SetAwardProgress(kp.Value.PlayerIndex, (int) s.StatValue, a.Id, false);
                }

                break;
              }
            }
          }
        }
      }
      catch (Exception e2) {
        UnityEngine.Debug.LogError(e2);
      }

      // Unsubscribing after the first reply keeps later callbacks from rerunning this.
      stats.UserStatsReceived -= stats_UserStatsReceived;
    }

    void stats_GlobalStatsReceived(Stats sender, Stats.GlobalStatsReceivedArgs e) {
      UnityEngine.Debug.Log("Global stats received");
      try {
        string s = "";
        foreach (GlobalStat stat in stats.GlobalStatsList) {
          if (stat == null)
            continue;

          long value = 0;
          // A missing value is logged as 0.
          if (stat.StatValue != null)
            value = (long) stat.StatValue;

          s += stat.StatName + " - " + value + "\n";

          // Output is flushed in chunks of roughly 10000 characters.
          if (s.Length > 10000) {
            UnityEngine.Debug.Log(s);
            s = "";
          }
        }
        if (s.Length > 0) {
          UnityEngine.Debug.Log(s);
        }
      }
      catch (Exception e2) {
        UnityEngine.Debug.LogError(e2);
      }

      stats.GlobalStatsReceived -= stats_GlobalStatsReceived;
    }

    public override void Save() {
      base.Save();

      // The base save runs before stats are sent to Steam.
      stats.WriteStats();
    }

    public override PlayerStat CreatePlayerStat(Lorrevia.Game.Stats.Stat stat, ISignedInGamer gamer) {
      return new SteamPlayerStat(stat as SteamStat);
    }

    protected override Lorrevia.Game.Stats.Stat CreateStat() {
      return new SteamStat();
    }
  }

}
