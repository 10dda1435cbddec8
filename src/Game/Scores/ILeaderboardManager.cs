/*
 * Finds leaderboards by name and reports a player's best place, answering both through callbacks;
 * sort mode and the number of score details are settable.
 */
using System;

namespace Lorrevia.Game.Scores
{
  public interface ILeaderboardManager : IDisposable
  {
    bool SupportsPeriods { get; }
    SortModes SortMode { get; set; }
    int MaxScoreDetails { get; set; }
    bool SupportsScoreDetails { get; }

    void RequestLeaderboard(PlayerIndex playerIndex, string name, ScoreLocations location, ScorePeriod period, object parameters, LeaderboardRequestHandler leaderboardReceivedHandler);
    void BestPlace(PlayerIndex playerIndex, ScoreLocations location, ScorePeriod period, string leaderboardName, object parameters, Action<int, int, object> positionReceivedHandler);
  }
}
