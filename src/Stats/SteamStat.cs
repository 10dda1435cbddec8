/*
 * Game stat that holds a Steam stat object. It stays null until SetStat assigns it and
 * SteamPlayerStat reads it.
 */
using CommunityExpressNS;
using Lorrevia.Game.Stats;

namespace Lorrevia.Game.Steam.Stats
{
  class SteamStat : Lorrevia.Game.Stats.Stat
  {
    private CommunityExpressNS.Stat stat;
    public SteamStat()
    {
    }

    internal CommunityExpressNS.Stat Stat { get { return stat; } }

    internal void SetStat(CommunityExpressNS.Stat stat)
    {
      this.stat = stat;				
    }
  }
}
