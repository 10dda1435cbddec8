/*
 * One row of a leaderboard reply, with an attached file that is fetched through a callback.
 */
using System;
using System.Collections.Generic;

namespace Lorrevia.Game.Scores
{
  public interface ILeaderboardEntry
  {
    int GlobalRank { get; }
    string Gamertag { get; }
    int Score { get; }
    IList<int> ExtraData { get; }
    DateTime Date { get; }

    IGamer GetGamer();
    bool CompareGamer(string gamertag);
    bool DownloadAttachedFile(Action<byte[]> fileReceivedHandler);
  }
}
