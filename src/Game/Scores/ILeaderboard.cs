/*
 * One leaderboard from ILeaderboardManager: SubmitScore sends a player's score with extra integers
 * and an optional file, and the request methods answer through a LeaderboardScoreRequestHandler
 * instead of a return value.
 */
using System.Collections.Generic;

namespace Lorrevia.Game.Scores
{
  public interface ILeaderboard
  {
    ScoreLocations Location { get; }
    ScorePeriod Period { get; }
    string Name { get; }
    int EntryCount { get; }

    void RequestScores(int startIndex, int endIndex, object parameters, LeaderboardScoreRequestHandler entriesReceivedHandler);
    void RequestScoresAroundPlayer(PlayerIndex playerIndex, int rowsBelow, int rowsAfter, object parameters, LeaderboardScoreRequestHandler entriesReceivedHandler);
    void SubmitScore(PlayerIndex playerIndex, int score, List<int> extraData);
    void SubmitScore(PlayerIndex playerIndex, int score, List<int> extraData, byte[] attachedFile);
  }
}
