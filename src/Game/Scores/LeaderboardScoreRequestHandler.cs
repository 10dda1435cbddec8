/*
 * Receives a page of entries along with its first index and row count.
 */
using System.Collections.Generic;

namespace Lorrevia.Game.Scores
{
  public delegate void LeaderboardScoreRequestHandler(ILeaderboard leaderboard, LeaderboardRequestResult result, IEnumerable<ILeaderboardEntry> entries, int firstEntryIndex, int entryCount, object parameters);
}
