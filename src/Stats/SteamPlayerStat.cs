/*
 * Player stat backed by a Steam stat value. Reads return 0 and writes are skipped when the
 * SteamStat, its Steam stat or the value is missing. IncValue is a read-modify-write through
 * IntValue.
 */
using CommunityExpressNS;
using Lorrevia.Game.Stats;
using UnityEngine;

namespace Lorrevia.Game.Steam.Stats
{
  class SteamPlayerStat : PlayerStat
  {
    public SteamStat SteamStat
    {
      get
      {
        return stat as SteamStat;
      }
    }
    public SteamPlayerStat(Lorrevia.Game.Stats.Stat s)
      : base(s)
    {
    }

    public override int IntValue
    {
      get
      {
        if(SteamStat == null)
        {
          return 0;
        }
        if(SteamStat.Stat == null)
        {
          return 0;
        }
        object result = SteamStat.Stat.StatValue;
        if(result == null)
        {
          return 0;
        }
        else
        {
          // The stored object is unboxed straight to int.
          return (int)result;
        }
      }
      set
      {
        if (SteamStat == null)
        {
          return;
        }
        if (SteamStat.Stat == null)
        {
          return;
        }
        SteamStat.Stat.StatValue = value;
      }
    }

    public override void IncValue(int amount)
    {
      // When no Steam stat is bound, the sum is computed from 0 and then discarded by the setter.
      IntValue += amount;
    }
  }
  
}
