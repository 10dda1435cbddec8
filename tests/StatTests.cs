/*
 * Checks that Steam stat values reach PlayerStat for player one once Update has run, that they
 * feed linked awards, and that Save sends them back to Steam. Global stats are summed over users.
 * StoreStat writes a value while another user is logged on, then logs user 1 back on.
 */
using System.Collections.Generic;
using Lorrevia.Game;
using Lorrevia.Game.Stats;
using Lorrevia.Game.Steam;
using Lorrevia.Game.Steam.Stats;
using Xunit;

namespace Tests
{
  public class StatTests : SteamTest
  {
    private static PlayerStat Items()
    {
      return StatManager.Instance.GetStat(PlayerIndex.One, "ITEMS_COLLECTED");
    }

    private static int CollectorProgress()
    {
      return AwardManager.Instance.GetProgress(PlayerIndex.One).Awards["COLLECTOR"].Progress;
    }

    [Fact]
    public void StoredValueReachesTheStatAndUnlocksItsLinkedAward()
    {
      // 10 is COLLECTOR's goal, so the stored value unlocks the award at Start.
      StoreStat(1, "ITEMS_COLLECTED", 10);
      Start();
      Assert.Equal(10, Items().IntValue);
      Assert.True(AwardManager.Instance.GetProgress(PlayerIndex.One).Awards["COLLECTOR"].IsUnlocked);
    }

    [Fact]
    public void StatsArrivingBeforeTheAchievementsStayOnTheStat()
    {
      StoreStat(1, "ITEMS_COLLECTED", 7);
      // The early request makes the stats arrive before the achievements, so the stat still gets 7
      // but COLLECTOR's progress stays 0.
      Steam.UserStats.RequestCurrentStats(new List<string> { "ITEMS_COLLECTED" });
      Start();
      Assert.Equal(7, Items().IntValue);
      Assert.Equal(0, CollectorProgress());
    }

    [Fact]
    public void PlayerStatReadsWritesAndAddsToTheSteamValueOnceItArrives()
    {
      StoreStat(1, "ITEMS_COLLECTED", 4);
      SteamPlatformInterface platform = new SteamPlatformInterface();
      // Before Update the Steam value has not arrived, so this write is dropped and the read gives
      // 0. After Update the read gives 4, and IncValue adds to it: 4 + 2 = 6.
      Items().IntValue = 9;
      Assert.Equal(0, Items().IntValue);
      platform.Update();
      Assert.Equal(4, Items().IntValue);
      Items().IncValue(2);
      Assert.Equal(6, Items().IntValue);
    }

    [Fact]
    public void GlobalStatsAreSummedOverEveryUser()
    {
      // Users 2 and 1 store 4 and 6, so the logged global sum is 10.
      StoreStat(2, "ITEMS_COLLECTED", 4);
      StoreStat(1, "ITEMS_COLLECTED", 6);
      SteamPlatformInterface platform = Start();
      ((SteamStatManager)StatManager.Instance).ShowGlobalStats();
      platform.Update();
      Assert.Contains("ITEMS_COLLECTED - 10\n", log.ToString());
    }

    [Fact]
    public void SaveStoresTheValueOnSteam()
    {
      SteamPlatformInterface platform = Start();
      // Save writes 8 to Steam, and user 1 is the only user with a value, so the global sum is 8.
      Items().IntValue = 8;
      StatManager.Instance.Save();
      ((SteamStatManager)StatManager.Instance).ShowGlobalStats();
      platform.Update();
      Assert.Contains("ITEMS_COLLECTED - 8\n", log.ToString());
    }
  }
}
