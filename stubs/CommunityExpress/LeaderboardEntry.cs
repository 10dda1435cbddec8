// Stand-in for one user's row on a leaderboard.
using System.Collections.Generic;
using System.Linq;

namespace CommunityExpressNS
{
  public class LeaderboardEntry
  {
    private SteamID steamID;
    private string personaName;
    private int score;
    private int globalRank;
    private List<int> scoreDetails = new List<int>();
    private ulong ugcHandle;

    public LeaderboardEntry(SteamID steamID, string personaName)
    {
      this.steamID = steamID;
      this.personaName = personaName;
    }

    public SteamID SteamID { get { return steamID; } }
    public string PersonaName { get { return personaName; } }
    public int GlobalRank { get { return globalRank; } }

    public int Score
    {
      get { return score; }
      internal set { score = value; }
    }

    public List<int> ScoreDetails
    {
      get { return scoreDetails; }
      internal set { scoreDetails = value ?? new List<int>(); }
    }

    public ulong UGCHandle
    {
      get { return ugcHandle; }
      internal set { ugcHandle = value; }
    }

    internal LeaderboardEntry Ranked(int globalRank, int maxDetails)
    {
      LeaderboardEntry copy = new LeaderboardEntry(steamID, personaName);
      copy.score = score;
      copy.globalRank = globalRank;
      copy.scoreDetails = scoreDetails.Take(maxDetails).ToList();
      copy.ugcHandle = ugcHandle;
      return copy;
    }
  }
}
