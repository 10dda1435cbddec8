/*
 * Installs itself as the global award manager and mirrors the game's awards onto Steam
 * achievements. The constructor asks Steam for the achievements matching every known award id.
 * When they arrive, each matching SteamAward is bound to its Achievement and AchievementsLoaded
 * becomes true. Unlocks and progress notifications reach Steam only for awards already bound.
 * CheckProgress then reconciles local unlock state with Steam's achieved flags for signed-in
 * players.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityExpressNS;
using Lorrevia.Game.Awards;
using UnityEngine;

namespace Lorrevia.Game.Steam.Awards
{
  class SteamAwardManager : AwardManager
  {
    private Achievements achievements;
    private CommunityExpressNS.Stats stats;
    private bool achievementsLoaded;
    public static void Init()
    {
      // The static instance is set before Initialize runs, so anything Initialize reaches through
      // AwardManager.instance already sees this manager.
      SteamAwardManager m = new SteamAwardManager();
      AwardManager.instance = m;
      m.Initialize();
    }

    public bool AchievementsLoaded { get { return achievementsLoaded; } }

    public SteamAwardManager()
      : base(false)
    {
      achievements = CommunityExpress.Instance.UserAchievements;
      stats = CommunityExpress.Instance.UserStats;

      // With no awards, nothing is requested and the handler is never attached, so
      // AchievementsLoaded stays false.
      if (Awards.Count > 0)
      {
        List<String> awardsIds = new List<string>(Awards.Count);
        foreach (var pair in Awards)
        {
          awardsIds.Add(pair.Key);
        }
        achievements.UserAchievementsReceived += achievements_UserAchievementsReceived;
        achievements.RequestCurrentAchievements(awardsIds);
      }
    }

    public override void Save()
    {
      base.Save();
      // Steam stats are written after the base save on every Save call.
      stats.WriteStats();
    }

    void achievements_UserAchievementsReceived(Achievements sender, Achievements.UserAchievementsReceivedArgs e)
    {
      Award a;
      SteamAward sa;
      // Walks the manager's own achievements collection rather than the event arguments;
      // achievements whose name matches no award id are skipped.
      foreach (var achievement in achievements)
      {
        if (Awards.TryGetValue(achievement.AchievementName, out a))
        {
          sa = a as SteamAward;
          sa.SetAchievement(achievement);
        }
      }
      achievementsLoaded = true;
    }

    protected override Award CreateAward()
    {
      return new SteamAward();
    }

    public override AwardProgress CreateAwardProgress(Award award)
    {
      return new SteamAwardProgress(this, award);
    }

    protected override void InvokeUnlocked(PlayerAwardProgress pg, AwardProgress award)
    {
      SteamAward steamAward = award.Award as SteamAward;
      
      // Both unbound cases only log, and base.InvokeUnlocked still runs, so the game-side unlock
      // goes ahead even when Steam is not told.
      if (steamAward == null)
      {
        Debug.Log("Can't unlock achievement. It's not a SteamAward (yet?)");
      }
      if(steamAward != null && steamAward.Achievement == null)
      {
        Debug.Log("Can't unlock achievement: " + award.Award.Id);
      }

      if (steamAward != null && steamAward.Achievement != null)
      {
        Debug.Log("Unlocking achievement: " + steamAward.Achievement.AchievementName);
        // store it right afterwards so the player don't have to exit Steam to see his new awards
        bool unlocked = achievements.UnlockAchievement(steamAward.Achievement, true);
        if (unlocked)
        {
          Debug.Log("Achievement unlocked!");
        }
        else
        {
          Debug.Log("Achievement not unlocked! (it could have been previously unlocked)");
        }
      }
      base.InvokeUnlocked(pg, award);
    }

    internal void SetRelock(SteamAwardProgress progress)
    {
      SteamAward sa = progress.Award as SteamAward;
      achievements.RelockAchievement(sa.Achievement.AchievementName, true);
    }

    protected override void InvokeNotify(PlayerAwardProgress pg, AwardProgress award)
    {
      // We can show SteamAward ranking only if player is logged in Steam.
      if(Player.IsSignedIn(pg.PlayerIndex))
      {

        SteamAward steamAward = award.Award as SteamAward;
        if(steamAward != null && steamAward.Achievement != null)
        {
          // Progress values are cast to uint for Steam; for example, 3 of 10 is sent as 3 and 10.
          achievements.IndicateAchievementProgress(steamAward.Achievement, (uint)award.Progress, (uint)award.Award.ProgressNeeded, true);
          achievements.WriteStats();
        }
        base.InvokeNotify(pg, award);
      }
    }

    protected override void CheckProgress(PlayerAwardProgress pg)
    {
      // The base check runs first, then Steam's state wins. A Steam-achieved award that is locked
      // locally gets unlocked, and a locally unlocked award that Steam lists as not achieved gets
      // relocked. For SteamAwardProgress, that relock also calls SetRelock on Steam.
      base.CheckProgress(pg);
      if (Player.IsSignedIn(pg.PlayerIndex))
      {
        AwardProgress progress;
        foreach (Achievement achievement in achievements)
        {
          if (pg.Awards.TryGetValue(achievement.AchievementName, out progress))
          {
            if (achievement.IsAchieved && !progress.IsUnlocked)
            {
              progress.Unlock();
            }
            else
            {
              if (progress.IsUnlocked && !achievement.IsAchieved)
              {
                progress.Relock();
              }
            }
          }
        }
      }
    }
  }
}
