/*
 * Outcome that is passed to the leaderboard handlers.
 */
namespace Lorrevia.Game.Scores
{
  public enum LeaderboardRequestResult
  {
    Success,
    Failed_LowLevelError
  }
}
