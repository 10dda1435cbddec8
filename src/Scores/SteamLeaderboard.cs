/*
 * Adapts one Steam leaderboard to ILeaderboard. A score request is answered from the buffer of
 * last received entries when that buffer is under 30 seconds old and covers the range. Otherwise
 * it subscribes to LeaderboardEntriesReceived, asks Steam, and cuts the caller's slice out of the
 * returned window in the handler. Only one pending handler and requested range are stored, so a
 * new request replaces an unanswered one. A score submitted with a file queues that file by score.
 * After an upload that changed the score, the file is written to remote storage and shared, then
 * attached to the leaderboard once sharing succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityExpressNS;
using Lorrevia.Game.Scores;
using Lorrevia.Utils;
using UnityEngine;

namespace Lorrevia.Game.Steam.Scores
{
  class SteamLeaderboard : ILeaderboard
  {
    /// <summary>
    /// Width of every global window asked from Steam, and the buffer's initial capacity.
    /// </summary>
    const int ScoresPerRequest = 100;
    const float UpdateTime = 30; // in seconds

    ScoreLocations location;
    ScorePeriod period;
    Leaderboard leaderboard;
    SteamLeaderboardManager manager;
    int minRank;
    int maxRank;
    List<ILeaderboardEntry> bufferedEntries;
    int requestedStartRank;
    int requestedCount;
    int entryCount;
    LeaderboardScoreRequestHandler entriesReceivedHandler;
    object entriesReceivedHandlerParameters;
    /// <summary>
    /// Starting at minus UpdateTime makes the buffer count as stale for a first request made after
    /// startup.
    /// </summary>
    float lastUpdate = -UpdateTime;
    /// <summary>
    /// Submitted score and file bytes awaiting upload results. They are matched by score value, so
    /// two pending files with equal scores are taken in insertion order.
    /// </summary>
    List<KeyValuePair<int, byte[]>> attachedFiles = new List<KeyValuePair<int, byte[]>>(1);
    /// <summary>
    /// Count of FileShare calls awaiting FileShared. The event is subscribed when it rises from 0
    /// and removed when it falls back to 0.
    /// </summary>
    int pendingShares;

    public SteamLeaderboard(SteamLeaderboardManager manager, Leaderboard leaderboard, ScoreLocations location)
    {
      this.manager = manager;
      this.leaderboard = leaderboard;
      this.location = location;
      this.period = ScorePeriod.AllTime;
      this.bufferedEntries = new List<ILeaderboardEntry>(ScoresPerRequest);
      this.minRank = -1;
      this.maxRank = -1;
      if (location != ScoreLocations.Player)
      {
        // Friends boards start at 0 entries; the count is set when their entries arrive.
        this.entryCount = leaderboard.EntryCount;
      }
      else
      {
        this.entryCount = 0;
      }
    }

    void leaderboard_LeaderboardEntriesReceived(Leaderboard sender, LeaderboardEntries entries)
    {
      // Results for another leaderboard object are ignored and leave the subscription in place.
      if (sender != leaderboard)
      {
        return;
      }

      int count = entries != null ? entries.Count : 0;
      Debug.Log("Received " + count + " entries from Steam");
      switch (location)
      {
        // Friends entries are renumbered 1 to count, and that count becomes EntryCount.
        case ScoreLocations.Player:
          minRank = 1;
          maxRank = count;
          entryCount = count;
          break;
        case ScoreLocations.Global:
          // A global buffer is bounded by the ranks Steam reports for the window.
          minRank = entries != null ? entries.LowestRank : 1;
          maxRank = entries != null ? entries.HighestRank : 1;
          break;
      }
      bufferedEntries.Clear();
      if (entries != null)
      {
        foreach (var e in entries)
        {
          bufferedEntries.Add(new SteamLeaderboardEntry(e));
        }
      }

      if (entriesReceivedHandler != null)
      {
        // The start is the offset of the requested 1-based rank within the buffer. Example:
        // requestedStartRank 251 with minRank 211 gives start 40, and 20 requested rows give
        // rangeCount 20. The reported first index is 211 + 40 - 1 = 250, which is 0-based.
        int start = GameMath.Clamp(0, bufferedEntries.Count, requestedStartRank - minRank);
        int rangeCount = GameMath.Clamp(0, bufferedEntries.Count - start, requestedCount);
        IEnumerable<ILeaderboardEntry> range = bufferedEntries.GetRange(start, rangeCount);
        
        entriesReceivedHandler(this, LeaderboardRequestResult.Success, range, minRank + start - 1, EntryCount, entriesReceivedHandlerParameters);
      }
      // Unsubscribing after each reply means every Steam request produces at most one handler
      // call; lastUpdate then marks the buffer fresh.
      leaderboard.LeaderboardEntriesReceived -= leaderboard_LeaderboardEntriesReceived;
      lastUpdate = UnityEngine.Time.realtimeSinceStartup;

    }


    public ScoreLocations Location { get { return location; } }
    public ScorePeriod Period { get { return period; } }
    public string Name { get { return leaderboard.LeaderboardName; } }
    public int EntryCount { get { return entryCount; } }


    public void RequestScores(int startIndex, int endIndex, object parameters, LeaderboardScoreRequestHandler entriesReceivedHandler)
    {
      if (entriesReceivedHandler != null)
      {
        // Data older than UpdateTime seconds forces a new Steam request.
        bool revalidateLeaderboardData = (UnityEngine.Time.realtimeSinceStartup - lastUpdate) > UpdateTime;

        // idea: since Steam passes fr original request only a number of top entries, to avoid repeating another identical request we should already have these scores
        if (revalidateLeaderboardData == false && startIndex + 1 >= minRank && (endIndex <= maxRank || maxRank == EntryCount))
        {
          // Example: minRank 1, maxRank 100, and a request for 10 to 30 gives bufferedStartIndex
          // 10 and rangeCount 20. The reported first index is 1 + 10 - 1 = 10.
          int bufferedStartIndex = Math.Min(startIndex + 1 - minRank, bufferedEntries.Count);
          int rangeCount = Math.Min(endIndex - startIndex, bufferedEntries.Count - bufferedStartIndex);
          Debug.Log("Retrieving cached entries (start " + startIndex + " end " + endIndex + " minRank " + minRank + " maxRank " + maxRank + " (from " + bufferedStartIndex + ", count " + rangeCount + ")");
          entriesReceivedHandler(this, LeaderboardRequestResult.Success, bufferedEntries.GetRange(bufferedStartIndex, rangeCount), minRank + bufferedStartIndex - 1, EntryCount, parameters);
          return;
        }

        this.entriesReceivedHandler = entriesReceivedHandler;
        this.entriesReceivedHandlerParameters = parameters;
        switch (location)
        {
          case ScoreLocations.Player:
            // The whole friends list is fetched; the caller's range is cut out when it arrives.
            requestedStartRank = startIndex + 1;
            requestedCount = endIndex - startIndex;
            leaderboard.LeaderboardEntriesReceived += leaderboard_LeaderboardEntriesReceived;
            leaderboard.RequestFriendLeaderboardEntries(manager.MaxScoreDetails);
            break;
          case ScoreLocations.Global:
            // don't ask me why but we must query entries which are at least 100, otherwise previously cached entries are returned.
            int count = endIndex - startIndex;
            // The spare rows of the 100-entry window are split around the request. Example:
            // startIndex 250 and endIndex 270 give count 20 and 80 spare rows, so minIndex is 210
            // and maxIndex is 310.
            int changeableEntries = ScoresPerRequest - count;
            int minIndex = Math.Max(0, startIndex - changeableEntries / 2);
            int maxIndex = minIndex + ScoresPerRequest;
            // The caller's rows are cut from the window on arrival using this 1-based start rank and count.
            requestedStartRank = startIndex + 1;
            requestedCount = count;
            leaderboard.LeaderboardEntriesReceived += leaderboard_LeaderboardEntriesReceived;

            Debug.Log("Requesting entries to Steam (minindex " + minIndex + " maxindex " + maxIndex);
            leaderboard.RequestLeaderboardEntries(minIndex, maxIndex, manager.MaxScoreDetails);
            break;
        }
      }
    }

    public void RequestScoresAroundPlayer(PlayerIndex playerIndex, int rowsBelow, int rowsAfter, object parameters, LeaderboardScoreRequestHandler entriesReceivedHandler)
    {
      if (entriesReceivedHandler != null)
      {
        this.entriesReceivedHandler = entriesReceivedHandler;
        this.entriesReceivedHandlerParameters = parameters;
        // The window is rowsBelow rows, the player's own row, then rowsAfter rows. Start rank 1
        // aims the slice at the head of the received window.
        int toCount = rowsAfter + rowsBelow + 1;        
        requestedStartRank = 1;
        requestedCount = toCount;

        leaderboard.LeaderboardEntriesReceived += leaderboard_LeaderboardEntriesReceived;
        leaderboard.RequestLeaderboardEntriesAroundCurrentUser(rowsBelow, rowsAfter, manager.MaxScoreDetails);
      }
    }

    public void SubmitScore(PlayerIndex playerIndex, int score, List<int> extraData)
    {
      // Steam keeps only the player's best score under KeepBest.
      leaderboard.UploadLeaderboardScore(ELeaderboardUploadScoreMethod.KeepBest, score, extraData);
    }

    public void SubmitScore(PlayerIndex playerIndex, int score, List<int> extraData, byte[] attachedFile)
    {
      // The upload handler is subscribed only when no file is queued, so it is attached once
      // however many uploads overlap.
      if (attachedFiles.Count == 0)
      {
        leaderboard.LeaderboardScoreUploaded += leaderboard_LeaderboardScoreUploaded;
      }      
      leaderboard.UploadLeaderboardScore(ELeaderboardUploadScoreMethod.KeepBest, score, extraData);
      attachedFiles.Add(new KeyValuePair<int, byte[]>(score, attachedFile));
    }

    void leaderboard_LeaderboardScoreUploaded(Leaderboard sender, bool success, bool scoreChanged, int score, int newRank, int prevRank)
    {
      // Only a successful upload that changed the stored score consumes a queued file; otherwise
      // the pair stays in attachedFiles.
      if (success && scoreChanged)
      {
        byte[] attachedFile = null;
        for (int i = 0; i < attachedFiles.Count; i++)
        {
          var pair = attachedFiles[i];
          if (pair.Key == score)
          {
            attachedFile = pair.Value;
            attachedFiles.RemoveAt(i);
            break;
          }
        }
        if (attachedFile != null)
        {

          // One remote file per leaderboard name, so a later upload overwrites the earlier file.
          string fileName = "Leaderboards/" + sender.LeaderboardName + ".dat";
          CommunityExpress.Instance.RemoteStorage.WriteFile(fileName, attachedFile);

          if (pendingShares++ == 0)
          {
            CommunityExpress.Instance.RemoteStorage.FileShared += RemoteStorage_FileShared;
          }
          CommunityExpress.Instance.RemoteStorage.FileShare(fileName);

          // The upload handler is released once no queued files remain.
          if (attachedFiles.Count == 0)
          {
            leaderboard.LeaderboardScoreUploaded -= leaderboard_LeaderboardScoreUploaded;
          }

        }

      }

    }

    void RemoteStorage_FileShared(RemoteStorage sender, RemoteStorage.RemoteStorageFileShareResultArgs args)
    {
      // A failed share is not attached but still counts down pendingShares.
      if (args.Result == EResult.Success)
      {
        leaderboard.AttachLeaderboardUGC(args.SharedFile);
      }
      // Unsubscribes after the last pending share result.
      if (--pendingShares == 0)
      {
        CommunityExpress.Instance.RemoteStorage.FileShared -= RemoteStorage_FileShared;
      }
    }
  }
}
