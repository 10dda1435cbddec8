/*
 * Order in which a leaderboard ranks its scores.
 */
namespace Lorrevia.Game.Scores
{
  public enum SortModes
  {
    Ascending,
    Descending
  }
}
