/*
 * The name shown for a player on leaderboard rows.
 */
namespace Lorrevia.Game.Scores
{
  public interface IGamer
  {
    string Gamertag { get; }
  }
}
