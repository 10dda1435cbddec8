using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommunityExpressNS;
using Lorrevia.Game.Steam;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
  /// <summary>
  /// Each test starts with Steam's side as new, User1 logged on and the console captured.
  /// Users are named "User" and their id.
  /// </summary>
  public abstract class SteamTest : IDisposable
  {
    protected StringWriter log = new StringWriter();
    private TextWriter console = Console.Out;

    protected SteamTest()
    {
      CommunityExpress.Reset();
      PlayerPrefs.DeleteAll();
      LogOn(1);
      Console.SetOut(log);
    }

    public void Dispose()
    {
      Console.SetOut(console);
    }

    protected static CommunityExpress Steam { get { return CommunityExpress.Instance; } }

    protected static SteamPlatformInterface Start()
    {
      SteamPlatformInterface platform = new SteamPlatformInterface();
      platform.Update();
      return platform;
    }

    protected static void LogOn(ulong user)
    {
      Steam.LogOn("User" + user, new SteamID(user));
    }

    protected static CommunityExpressNS.Stat StatOnSteam(string name)
    {
      Steam.UserStats.RequestCurrentStats(new List<string> { name });
      Steam.RunCallbacks();
      return Steam.UserStats.StatsList.First();
    }

    protected static void StoreStat(ulong user, string name, int value)
    {
      LogOn(user);
      StatOnSteam(name).StatValue = value;
      Steam.UserStats.WriteStats();
      LogOn(1);
    }

    /// <summary>
    /// Uploads a user's score to a board, with a shared file's handle attached when one is given.
    /// </summary>
    protected static void Score(string board, ulong user, int score, ulong file = 0)
    {
      Leaderboard found = null;
      Steam.Leaderboards.LeaderboardReceived += (sender, l) => found = l;
      Steam.Leaderboards.FindOrCreateLeaderboard(board, ELeaderboardSortMethod.Descending, ELeaderboardDisplayType.TimeMilliSeconds);
      Steam.RunCallbacks();
      LogOn(user);
      found.UploadLeaderboardScore(ELeaderboardUploadScoreMethod.KeepBest, score, new List<int>());
      if (file != 0)
      {
        found.AttachLeaderboardUGC(file);
      }
      Steam.RunCallbacks();
      LogOn(1);
    }
  }
}
