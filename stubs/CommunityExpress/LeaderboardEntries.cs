// Stand-in for the rows of a leaderboard reply, in rank order.
using System.Collections.Generic;

namespace CommunityExpressNS
{
  public class LeaderboardEntries : List<LeaderboardEntry>
  {
    public LeaderboardEntries(IEnumerable<LeaderboardEntry> entries)
      : base(entries)
    {
    }

    public int LowestRank { get { return Count > 0 ? this[0].GlobalRank : 0; } }
    public int HighestRank { get { return Count > 0 ? this[Count - 1].GlobalRank : 0; } }
  }
}
