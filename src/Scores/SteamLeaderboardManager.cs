/*
 * Finds or creates Steam leaderboards one at a time and caches them as SteamLeaderboard objects
 * keyed by name and location. A request for a cached pair is answered at once. Others are queued,
 * and only the queue head is sent to Steam, because each LeaderboardReceived event is matched to
 * whatever request is at the head. BestPlace chains a leaderboard request with a zero-width
 * around-player query to report the player's rank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityExpressNS;
using Lorrevia.Game.Scores;
using UnityEngine;

namespace Lorrevia.Game.Steam.Scores
{
  class SteamLeaderboardManager : ILeaderboardManager
  {
    struct LeaderboardRequest
    {
      public string Name;
      public LeaderboardRequestHandler Handler;
      public ScoreLocations Location;
      public object HandlerParameters;
      public LeaderboardRequest(string name, ScoreLocations location, LeaderboardRequestHandler handler, object parameters)
      {
        this.Name = name;
        this.Location = location;
        this.Handler = handler;
        this.HandlerParameters = parameters;
      }
    }

    private SteamPlatformInterface platform;    
    SortModes sortMode;
    /// <summary>
    /// Pending finds in arrival order; the head is the one sent to Steam.
    /// </summary>
    Queue<LeaderboardRequest> leaderboardRequests = new Queue<LeaderboardRequest>();
    /// <summary>
    /// Keyed by name and location, so one Steam board read both for friends and globally gives two
    /// objects with separate buffers.
    /// </summary>
    Dictionary<KeyValuePair<string, ScoreLocations>, SteamLeaderboard> leaderboards = new Dictionary<KeyValuePair<string, ScoreLocations>, SteamLeaderboard>();
    /// <summary>
    /// Number of score detail ints asked for per entry in every entries request.
    /// </summary>
    int maxScoreDetails = 10;


    public SteamLeaderboardManager(SteamPlatformInterface spi)
    {
      this.platform = spi;
      CommunityExpress.Instance.Leaderboards.LeaderboardReceived += Leaderboards_LeaderboardReceived;
    }

    /// <summary>
    /// Periods are ignored; every SteamLeaderboard reports AllTime.
    /// </summary>
    public bool SupportsPeriods { get { return false; } }
    public SortModes SortMode
    {
      get { return sortMode; }
      set { sortMode = value; }
    }


    public void RequestLeaderboard(PlayerIndex playerIndex, string name, ScoreLocations location, ScorePeriod period, object parameters, LeaderboardRequestHandler leaderboardReceivedHandler)
    {
      SteamLeaderboard l;
      if (leaderboards.TryGetValue(new KeyValuePair<string, ScoreLocations>(name, location), out l))
      {
        if (leaderboardReceivedHandler != null)
        {
          leaderboardReceivedHandler(l, LeaderboardRequestResult.Success, parameters);
        }
      }
      else
      {
        leaderboardRequests.Enqueue(new LeaderboardRequest(name, location, leaderboardReceivedHandler, parameters));
        // A request is sent only when it is alone in the queue; otherwise the arrival handler
        // starts it after earlier ones finish.
        if (leaderboardRequests.Count <= 1)
        {
          ProcessNextRequest();
        }
      }
    }

    private void ProcessNextRequest()
    {
      // Peek rather than Dequeue keeps the request at the head until its answer arrives.
      LeaderboardRequest request = leaderboardRequests.Peek();
      ELeaderboardSortMethod esm = (sortMode == SortModes.Ascending) ? ELeaderboardSortMethod.Ascending : ELeaderboardSortMethod.Descending;
      // SortMode picks the sort method, and the display type is always milliseconds.
      CommunityExpress.Instance.Leaderboards.FindOrCreateLeaderboard(request.Name, esm, ELeaderboardDisplayType.TimeMilliSeconds);

    }

    void Leaderboards_LeaderboardReceived(Leaderboards sender, Leaderboard leaderboard)
    {
      Debug.Log("Leaderboard received: " + (leaderboard != null ? leaderboard.LeaderboardName : "null"));

      // Events arriving with an empty queue are ignored.
      if (leaderboardRequests.Count > 0)
      {
        LeaderboardRequest request = leaderboardRequests.Dequeue();
        // A null board fails only this request; the queue still moves on to the next.
        if (leaderboard != null)
        {
          SteamLeaderboard steamLeaderboard = new SteamLeaderboard(this, leaderboard, request.Location);
          leaderboards[new KeyValuePair<string, ScoreLocations>(steamLeaderboard.Name, steamLeaderboard.Location)] = steamLeaderboard;
          if (request.Handler != null)
          {
            request.Handler(steamLeaderboard, LeaderboardRequestResult.Success, request.HandlerParameters);
          }
        }
        else
        {
          if (request.Handler != null)
          {
            request.Handler(null, LeaderboardRequestResult.Failed_LowLevelError, request.HandlerParameters);
          }
        }
        if (leaderboardRequests.Count > 0)
        {
          ProcessNextRequest();
        }
      }
    }

    public void BestPlace(PlayerIndex playerIndex, ScoreLocations location, ScorePeriod period, string leaderboardName, object parameters, Action<int, int, object> positionReceivedHandler)
    {

      if (positionReceivedHandler == null)
      {
        return;
      }

      RequestLeaderboard(playerIndex, leaderboardName, location, period, parameters, delegate(ILeaderboard il, LeaderboardRequestResult result, object parameters2)
      {
        if (il != null)
        {
          // Zero rows either side asks for just the player's row. A null or empty list reports
          // rank -1 with whatever count the leaderboard gives.
          il.RequestScoresAroundPlayer(playerIndex, 0, 0, parameters,
            delegate(ILeaderboard leaderboard, LeaderboardRequestResult requestResult, IEnumerable<ILeaderboardEntry> list, int firstEntryIndex, int entryCount, object parameters3)
            {
              if (list != null)
              {
                if (list.Any())
                {

                  ILeaderboardEntry e = list.First();
                  positionReceivedHandler(e.GlobalRank, entryCount, parameters);
                }
                else
                {
                  positionReceivedHandler(-1, entryCount, parameters);
                }
              }
              else
              {
                positionReceivedHandler(-1, entryCount, parameters);
              }
            });
        }
        else
        {
          // When the board could not be found, rank -1 is reported with a count of 0.
          positionReceivedHandler(-1, 0, parameters);
        }

      });
      
    }

    public int MaxScoreDetails
    {
      get { return maxScoreDetails; }
      set { maxScoreDetails = value; }
    }
    public bool SupportsScoreDetails { get { return true; } }

    public void Dispose()
    {
      CommunityExpress.Instance.Leaderboards.LeaderboardReceived -= Leaderboards_LeaderboardReceived;
    }
  }
}
