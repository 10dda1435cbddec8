/*
 * One player's progress toward every award, keyed by award id; AwardManager fills it in
 * Initialize.
 */
using System.Collections.Generic;

namespace Lorrevia.Game.Awards
{
  public class PlayerAwardProgress
  {
    private PlayerIndex playerIndex;
    private Dictionary<string, AwardProgress> awards = new Dictionary<string, AwardProgress>();

    public PlayerAwardProgress(PlayerIndex playerIndex)
    {
      this.playerIndex = playerIndex;
    }

    public PlayerIndex PlayerIndex { get { return playerIndex; } }
    public Dictionary<string, AwardProgress> Awards { get { return awards; } }
  }
}
