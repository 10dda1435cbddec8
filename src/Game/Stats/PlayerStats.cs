/*
 * One player's values of every stat, keyed by stat id; StatManager builds one only for a signed-in
 * player.
 */
using System.Collections.Generic;

namespace Lorrevia.Game.Stats
{
  public class PlayerStats
  {
    private PlayerIndex playerIndex;
    private Dictionary<string, PlayerStat> stats = new Dictionary<string, PlayerStat>();

    public PlayerStats(PlayerIndex playerIndex)
    {
      this.playerIndex = playerIndex;
    }

    public PlayerIndex PlayerIndex { get { return playerIndex; } }
    public Dictionary<string, PlayerStat> Stats { get { return stats; } }
  }
}
