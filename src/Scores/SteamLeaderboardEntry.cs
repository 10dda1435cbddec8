/*
 * Wraps one Steam leaderboard entry as ILeaderboardEntry. It converts Steam's 1-based rank to
 * 0-based and builds a SteamGamer on first request. DownloadAttachedFile subscribes to UGC
 * downloads and starts one for the entry's handle. FileDownloaded ignores other handles,
 * unsubscribes, reads the content, and hands the bytes to the stored callback, or null on failure
 * or an empty read. The callback is then cleared.
 */
using System;
using System.Collections.Generic;
using CommunityExpressNS;
using Lorrevia.Game.Scores;

namespace Lorrevia.Game.Steam.Scores
{
  class SteamLeaderboardEntry : ILeaderboardEntry
  {
    private LeaderboardEntry entry;
    private IGamer gamer;
    private Action<byte[]> fileReceivedHandler;

    public SteamLeaderboardEntry(LeaderboardEntry entry)
    {
      this.entry = entry;
    }

    /// <summary>
    /// Steam rank 1 becomes 0 here.
    /// </summary>
    public int GlobalRank { get { return entry.GlobalRank - 1; } }
    public string Gamertag { get { return entry.PersonaName; } }

    public IGamer GetGamer()
    {
      if (gamer == null)
      {
        gamer = new SteamGamer(entry.PersonaName, entry.SteamID);
      }
      return gamer;
    }

    public bool CompareGamer(string gamertag)
    {
      return gamertag == entry.PersonaName;
    }

    public int Score { get { return entry.Score; } }
    public IList<int> ExtraData { get { return entry.ScoreDetails; } }
    
    /// <summary>
    /// No date is read from the Steam entry, so MinValue is returned.
    /// </summary>
    public DateTime Date { get { return DateTime.MinValue; } }

    public bool DownloadAttachedFile(Action<byte[]> fileReceivedHandler)
    {
      ulong handle = entry.UGCHandle;

      // Handle 0 means no attached content; false is returned and the handler is never called.
      if(handle == 0)
      {
        return false;
      }
      this.fileReceivedHandler = fileReceivedHandler;
      
      CommunityExpress.Instance.UserGeneratedContent.UGCDownloaded += FileDownloaded;
      CommunityExpress.Instance.UserGeneratedContent.DownloadUserGeneratedContent(handle, 0u);

      return true;
    }

    private void FileDownloaded(
        UserGeneratedContent sender,
        UserGeneratedContent.UGCDownloadResultArgs eventArgs
    )
    {      
      if (eventArgs.UGCHandle != entry.UGCHandle)
      { //Not our file! We just want to verify that the download completed.
        return;
      }
    
      if (eventArgs.Result != EResult.Success)
      {
        CommunityExpress.Instance.UserGeneratedContent.UGCDownloaded -= FileDownloaded;
        fileReceivedHandler(null);
        fileReceivedHandler = null;
        return;
      }

      int fileSize = eventArgs.FileSize;
      CommunityExpress.Instance.UserGeneratedContent.UGCDownloaded -= FileDownloaded;
      byte[] buffer = new byte[fileSize];
      // Reads up to fileSize bytes starting at offset 0 of the content.
      int bytesRead = CommunityExpress.Instance.UserGeneratedContent.ReadUserGeneratedContent(entry.UGCHandle, buffer, fileSize, 0u);
      if (bytesRead == 0)
      {
        buffer = null;
      }
      fileReceivedHandler(buffer);
      fileReceivedHandler = null;
    }
  }
}
