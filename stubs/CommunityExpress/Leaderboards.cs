// Stand-in for Steam's leaderboards of the app, by name.
using System.Collections.Generic;

namespace CommunityExpressNS
{
  public class Leaderboards
  {
    public delegate void LeaderboardReceivedHandler(Leaderboards sender, Leaderboard leaderboard);

    public event LeaderboardReceivedHandler LeaderboardReceived;

    private Dictionary<string, Leaderboard> boards = new Dictionary<string, Leaderboard>();

    public void FindOrCreateLeaderboard(string name, ELeaderboardSortMethod sortMethod, ELeaderboardDisplayType displayType)
    {
      Leaderboard board = null;
      if (!string.IsNullOrEmpty(name) && !boards.TryGetValue(name, out board))
      {
        board = new Leaderboard(name, sortMethod);
        boards[name] = board;
      }
      CommunityExpress.Instance.Post(delegate
      {
        if (LeaderboardReceived != null)
        {
          LeaderboardReceived(this, board);
        }
      });
    }
  }
}
