/*
 * Receives a requested leaderboard and the request's result.
 */
namespace Lorrevia.Game.Scores
{
  public delegate void LeaderboardRequestHandler(ILeaderboard leaderboard, LeaderboardRequestResult result, object parameters);
}
