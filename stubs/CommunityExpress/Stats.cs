// Stand-in for Steam's stats: each user's stored values, kept in memory.
using System.Collections.Generic;

namespace CommunityExpressNS
{
  /// <summary>
  /// Keeps each user's stat values in memory, keyed by the logged-on SteamID. Requests take a
  /// snapshot of the values at call time and hand it over, with the event, only through
  /// CommunityExpress.Instance.Post. Global values are sums over all stored users, and historyDays
  /// is ignored.
  /// </summary>
  public class Stats
  {
    public delegate void UserStatsReceivedHandler(Stats sender, UserStatsReceivedArgs e);
    public delegate void GlobalStatsReceivedHandler(Stats sender, GlobalStatsReceivedArgs e);

    public class UserStatsReceivedArgs
    {
    }

    public class GlobalStatsReceivedArgs
    {
    }

    public event UserStatsReceivedHandler UserStatsReceived;
    public event GlobalStatsReceivedHandler GlobalStatsReceived;

    private Dictionary<SteamID, Dictionary<string, int>> stored = new Dictionary<SteamID, Dictionary<string, int>>();
    private List<Stat> statsList = new List<Stat>();
    private List<GlobalStat> globalStatsList = new List<GlobalStat>();

    public IEnumerable<Stat> StatsList { get { return statsList; } }
    public IEnumerable<GlobalStat> GlobalStatsList { get { return globalStatsList; } }

    public void RequestCurrentStats(List<string> names)
    {
      List<Stat> found = new List<Stat>();
      foreach (string name in names)
      {
        int value;
        UserValues().TryGetValue(name, out value);
        found.Add(new Stat(name, value));
      }
      CommunityExpress.Instance.Post(delegate
      {
        statsList = found;
        if (UserStatsReceived != null)
        {
          UserStatsReceived(this, new UserStatsReceivedArgs());
        }
      });
    }

    public void RequestGlobalStats(List<string> names, int historyDays)
    {
      List<GlobalStat> found = new List<GlobalStat>();
      foreach (string name in names)
      {
        long sum = 0;
        foreach (Dictionary<string, int> values in stored.Values)
        {
          int value;
          values.TryGetValue(name, out value);
          sum += value;
        }
        found.Add(new GlobalStat(name, sum));
      }
      CommunityExpress.Instance.Post(delegate
      {
        globalStatsList = found;
        if (GlobalStatsReceived != null)
        {
          GlobalStatsReceived(this, new GlobalStatsReceivedArgs());
        }
      });
    }

    public void WriteStats()
    {
      foreach (Stat stat in statsList)
      {
        UserValues()[stat.StatName] = (int)stat.StatValue;
      }
    }

    private Dictionary<string, int> UserValues()
    {
      Dictionary<string, int> values;
      SteamID user = CommunityExpress.Instance.SteamID;
      if (!stored.TryGetValue(user, out values))
      {
        values = new Dictionary<string, int>();
        stored[user] = values;
      }
      return values;
    }
  }
}
