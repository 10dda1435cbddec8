// Stand-in for one Steam leaderboard: its rows are kept in memory and ranked by score on each request.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CommunityExpressNS
{
  public class Leaderboard
  {
    public delegate void LeaderboardEntriesReceivedHandler(Leaderboard sender, LeaderboardEntries entries);
    public delegate void LeaderboardScoreUploadedHandler(Leaderboard sender, bool success, bool scoreChanged, int score, int newRank, int prevRank);

    public event LeaderboardEntriesReceivedHandler LeaderboardEntriesReceived;
    public event LeaderboardScoreUploadedHandler LeaderboardScoreUploaded;

    private string leaderboardName;
    private ELeaderboardSortMethod sortMethod;
    private List<LeaderboardEntry> entries = new List<LeaderboardEntry>();

    public Leaderboard(string leaderboardName, ELeaderboardSortMethod sortMethod)
    {
      this.leaderboardName = leaderboardName;
      this.sortMethod = sortMethod;
    }

    public string LeaderboardName { get { return leaderboardName; } }
    public int EntryCount { get { return entries.Count; } }

    public void RequestLeaderboardEntries(int start, int end, int maxDetails)
    {
      Answer(Ranked(maxDetails).Skip(start).Take(end - start));
    }

    public void RequestLeaderboardEntriesAroundCurrentUser(int rowsBefore, int rowsAfter, int maxDetails)
    {
      List<LeaderboardEntry> ranked = Ranked(maxDetails);
      int user = ranked.FindIndex(IsUser);
      int first = Math.Max(0, user - rowsBefore);
      Answer(ranked.Skip(first).Take(user < 0 ? 0 : user + rowsAfter + 1 - first));
    }

    public void RequestFriendLeaderboardEntries(int maxDetails)
    {
      List<SteamID> friends = CommunityExpress.Instance.Friends;
      Answer(Ranked(maxDetails).Where(e => IsUser(e) || friends.Contains(e.SteamID)));
    }

    /// <summary>
    /// The method is ignored, so the stub always keeps the best score. Steam's ForceUpdate replaces
    /// the score even when it is worse.
    /// </summary>
    public void UploadLeaderboardScore(ELeaderboardUploadScoreMethod method, int score, List<int> scoreDetails)
    {
      int prevRank = Ranked(0).FindIndex(IsUser) + 1;
      LeaderboardEntry entry = entries.Find(IsUser);
      bool changed = entry == null || (sortMethod == ELeaderboardSortMethod.Ascending ? score < entry.Score : score > entry.Score);
      if (entry == null)
      {
        entry = new LeaderboardEntry(CommunityExpress.Instance.SteamID, CommunityExpress.Instance.PersonaName);
        entries.Add(entry);
      }
      if (changed)
      {
        entry.Score = score;
        entry.ScoreDetails = scoreDetails;
      }
      int newRank = Ranked(0).FindIndex(IsUser) + 1;
      CommunityExpress.Instance.Post(delegate
      {
        if (LeaderboardScoreUploaded != null)
        {
          LeaderboardScoreUploaded(this, true, changed, score, newRank, prevRank);
        }
      });
    }

    public void AttachLeaderboardUGC(ulong handle)
    {
      entries.Find(IsUser).UGCHandle = handle;
    }

    private static bool IsUser(LeaderboardEntry entry)
    {
      return entry.SteamID.Equals(CommunityExpress.Instance.SteamID);
    }

    private List<LeaderboardEntry> Ranked(int maxDetails)
    {
      IEnumerable<LeaderboardEntry> sorted = sortMethod == ELeaderboardSortMethod.Ascending ? entries.OrderBy(e => e.Score) : entries.OrderByDescending(e => e.Score);
      List<LeaderboardEntry> ranked = new List<LeaderboardEntry>();
      foreach (LeaderboardEntry entry in sorted)
      {
        ranked.Add(entry.Ranked(ranked.Count + 1, maxDetails));
      }
      return ranked;
    }

    private void Answer(IEnumerable<LeaderboardEntry> found)
    {
      LeaderboardEntries reply = new LeaderboardEntries(found);
      CommunityExpress.Instance.Post(delegate
      {
        if (LeaderboardEntriesReceived != null)
        {
          LeaderboardEntriesReceived(this, reply);
        }
      });
    }
  }
}
