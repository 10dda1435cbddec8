/*
 * Award progress whose Relock first relocks the matching Steam achievement through the manager,
 * then runs the base relock.
 */
using Lorrevia.Game.Awards;

namespace Lorrevia.Game.Steam.Awards
{
  class SteamAwardProgress : AwardProgress
  {
    private SteamAwardManager manager;

    public SteamAwardProgress(SteamAwardManager manager, Award a)
      : base(a)
    {
      this.manager = manager;
    }

    public override void Relock()
    {
      manager.SetRelock(this);
      base.Relock();
    }
  }
}
