/*
 * Exercises leaderboards through SteamPlatformInterface, against boards that Score fills before
 * Start. Requests are queued and answered in order on Update, except those the cache can answer,
 * which return at once. Find and Rows store the board and the last page of rows in fields, so each
 * assertion reads the latest callback. Ranks are 0-based positions, ranges include their start and
 * exclude their end, and the boards filled here put higher scores first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorrevia.Game;
using Lorrevia.Game.Scores;
using Lorrevia.Game.Steam;
using Xunit;

namespace Tests
{
  public class LeaderboardTests : SteamTest
  {
    private SteamPlatformInterface platform;
    private List<ILeaderboardEntry> rows;
    /// <summary>
    /// first holds the index of the first row returned; count holds the board's total number of
    /// entries, not the number of rows returned.
    /// </summary>
    private int first;
    private int count;

    /// <summary>
    /// Asks for a board for player one and runs Update so the answer arrives; found stays null
    /// unless the callback passes a board.
    /// </summary>
    private ILeaderboard Find(string name, ScoreLocations location)
    {
      ILeaderboard found = null;
      platform.LeaderboardManager.RequestLeaderboard(PlayerIndex.One, name, location, ScorePeriod.AllTime, null, (l, r, p) => found = l);
      platform.Update();
      return found;
    }

    /// <summary>
    /// Matches the scores callback and copies the rows, the first index and the entry count into
    /// fields for the asserts.
    /// </summary>
    private void Rows(ILeaderboard leaderboard, LeaderboardRequestResult result, IEnumerable<ILeaderboardEntry> entries, int firstEntryIndex, int entryCount, object parameters)
    {
      rows = entries.ToList();
      first = firstEntryIndex;
      count = entryCount;
    }

    [Fact]
    public void RequestsAreAnsweredInOrderAndFoundBoardsFromTheCache()
    {
      platform = Start();
      List<string> answers = new List<string>();
      LeaderboardRequestHandler note = (l, r, p) => answers.Add(p + " " + r + (l == null ? "" : " " + l.Name + " " + l.Location));
      platform.LeaderboardManager.RequestLeaderboard(PlayerIndex.One, "Fastest", ScoreLocations.Global, ScorePeriod.AllTime, "a", note);
      // An empty name fails with Failed_LowLevelError and passes no board, so its answer carries
      // no name or location.
      platform.LeaderboardManager.RequestLeaderboard(PlayerIndex.One, "", ScoreLocations.Global, ScorePeriod.AllTime, "b", note);
      // The same name at the Player location is a separate board with its own answer.
      platform.LeaderboardManager.RequestLeaderboard(PlayerIndex.One, "Fastest", ScoreLocations.Player, ScorePeriod.AllTime, "c", note);
      platform.Update();
      // Asked after Update, this request is answered straight from the cache, because no second
      // Update runs before the assert.
      platform.LeaderboardManager.RequestLeaderboard(PlayerIndex.One, "Fastest", ScoreLocations.Global, ScorePeriod.AllTime, "d", note);
      Assert.Equal(new[] { "a Success Fastest Global", "b Failed_LowLevelError", "c Success Fastest Player", "d Success Fastest Global" }, answers);
    }

    [Fact]
    public void GlobalRowsComeFromDeepInTheBoardThenFromTheCache()
    {
      // 150 users, with ids 101 to 250, get scores 1 to 150.
      for (int score = 1; score <= 150; score++)
      {
        Score("Deep", (ulong)score + 100, score);
      }
      platform = Start();
      ILeaderboard board = Find("Deep", ScoreLocations.Global);
      // Rows 120 up to 130 come back as ranks 120 to 129, with the board's total of 150 as count.
      board.RequestScores(120, 130, null, Rows);
      platform.Update();
      Assert.Equal(Enumerable.Range(120, 10), rows.Select(e => e.GlobalRank));
      Assert.Equal(120, first);
      Assert.Equal(150, count);
      // rows is cleared so that the next assert proves the cache answered synchronously, without
      // Update.
      rows = null;
      board.RequestScores(125, 128, null, Rows);
      Assert.Equal(new[] { 125, 126, 127 }, rows.Select(e => e.GlobalRank));
      // A range past the 150 entries gives an empty page at once.
      board.RequestScores(160, 170, null, Rows);
      Assert.Empty(rows);
      rows = null;
      // A board with no scores still answers after Update, with no rows.
      Find("Empty", ScoreLocations.Global).RequestScores(0, 10, null, Rows);
      platform.Update();
      Assert.Empty(rows);
    }

    [Fact]
    public void PlayerBoardHandsBackTheUserAndFriends()
    {
      // Descending order gives User2 30, User3 20, User1 10. With User2 as the only friend, the
      // Player board holds User2 and then User1.
      Score("Fastest", 2, 30);
      Score("Fastest", 3, 20);
      Score("Fastest", 1, 10);
      Steam.Friends.Add(new CommunityExpressNS.SteamID(2));
      platform = Start();
      ILeaderboard board = Find("Fastest", ScoreLocations.Player);
      // Starting at index 1 skips User2, so only User1 comes back, with first 1 and count 2.
      board.RequestScores(1, 10, null, Rows);
      platform.Update();
      Assert.Equal(new[] { "User1" }, rows.Select(e => e.Gamertag));
      Assert.Equal(1, first);
      Assert.Equal(2, count);
      // This page is served from the cache, without another Update.
      board.RequestScores(0, 10, null, Rows);
      Assert.Equal(new[] { "User2", "User1" }, rows.Select(e => e.Gamertag));
      Assert.Equal(0, first);
      // The global board holds 3 entries, so a page starting at index 3 is empty.
      Find("Fastest", ScoreLocations.Global).RequestScores(3, 10, null, Rows);
      platform.Update();
      Assert.Empty(rows);
    }

    [Fact]
    public void RowsAroundThePlayer()
    {
      // Users 2 to 5 score 20 to 50 and user 1 scores 35, so the order is User5, User4, User1,
      // User3, User2.
      for (int user = 2; user <= 5; user++)
      {
        Score("Fastest", (ulong)user, user * 10);
      }
      Score("Fastest", 1, 35);
      platform = Start();
      // One row either side of player one gives User4, User1, User3; first is 1, the index of
      // User4.
      Find("Fastest", ScoreLocations.Global).RequestScoresAroundPlayer(PlayerIndex.One, 1, 1, null, Rows);
      platform.Update();
      Assert.Equal(new[] { "User4", "User1", "User3" }, rows.Select(e => e.Gamertag));
      Assert.Equal(1, first);
    }

    [Fact]
    public void BestPlaceGivesTheRankAndCountOrMinusOne()
    {
      // On Fastest, User2 (50) leads User1 (40), so player one places 1 of 2. Other holds only
      // User2, which gives -1 of 1. An empty name gives -1 of 0.
      Score("Fastest", 2, 50);
      Score("Fastest", 1, 40);
      Score("Other", 2, 10);
      platform = Start();
      List<string> places = new List<string>();
      Action<int, int, object> note = (rank, entryCount, p) => places.Add(rank + "/" + entryCount);
      platform.LeaderboardManager.BestPlace(PlayerIndex.One, ScoreLocations.Global, ScorePeriod.AllTime, "Fastest", null, note);
      platform.LeaderboardManager.BestPlace(PlayerIndex.One, ScoreLocations.Global, ScorePeriod.AllTime, "Other", null, note);
      platform.LeaderboardManager.BestPlace(PlayerIndex.One, ScoreLocations.Global, ScorePeriod.AllTime, "", null, note);
      platform.Update();
      Assert.Equal(new[] { "1/2", "-1/1", "-1/0" }, places);
    }

    [Fact]
    public void SubmitKeepsTheBetterScoreByTheSortModeWithDetailsCut()
    {
      platform = Start();
      // Descending keeps the higher of the two submits, and MaxScoreDetails of 2 trims the first
      // submit's three details to two.
      platform.LeaderboardManager.SortMode = SortModes.Descending;
      platform.LeaderboardManager.MaxScoreDetails = 2;
      ILeaderboard board = Find("Fastest", ScoreLocations.Global);
      board.SubmitScore(PlayerIndex.One, 50, new List<int> { 1, 2, 3 });
      board.SubmitScore(PlayerIndex.One, 40, new List<int> { 4 });
      board.RequestScores(0, 10, null, Rows);
      platform.Update();
      Assert.Equal(50, rows.Single().Score);
      Assert.Equal(new[] { 1, 2 }, rows[0].ExtraData);
    }

    [Fact]
    public void SubmittedFileComesBackFromTheEntry()
    {
      // User3 scores 20 with handle 99 attached, and that handle was never shared, so its download
      // fails.
      Score("Fastest", 3, 20, 99);
      Score("Fastest", 2, 10);
      platform = Start();
      ILeaderboard board = Find("Fastest", ScoreLocations.Global);
      // User1's 30 puts them first, so the rows are User1, User3, User2.
      board.SubmitScore(PlayerIndex.One, 30, new List<int>(), new byte[] { 7, 8 });
      platform.Update();
      board.RequestScores(0, 3, null, Rows);
      platform.Update();
      byte[] file = null;
      // failed starts out non-null, so Assert.Null proves that the callback ran and was handed
      // null for the failed download.
      byte[] failed = new byte[0];
      // DownloadAttachedFile returns true for entries with a handle attached and false for User2,
      // who has none; the bytes arrive only through the callback, after Update.
      Assert.True(rows[0].DownloadAttachedFile(b => file = b));
      Assert.True(rows[1].DownloadAttachedFile(b => failed = b));
      Assert.False(rows[2].DownloadAttachedFile(b => { }));
      platform.Update();
      Assert.Equal(new byte[] { 7, 8 }, file);
      Assert.Null(failed);
    }

    [Fact]
    public void EntryShowsTheSubmittedRow()
    {
      platform = Start();
      ILeaderboard board = Find("Fastest", ScoreLocations.Global);
      board.SubmitScore(PlayerIndex.One, 42, new List<int> { 5 });
      board.RequestScores(0, 1, null, Rows);
      platform.Update();
      ILeaderboardEntry entry = rows[0];
      Assert.Equal("User1", entry.Gamertag);
      Assert.True(entry.CompareGamer("User1"));
      // GetGamer must return the same object on every call.
      Assert.Same(entry.GetGamer(), entry.GetGamer());
      Assert.Equal("User1", entry.GetGamer().Gamertag);
      Assert.Equal(42, entry.Score);
      Assert.Equal(new[] { 5 }, entry.ExtraData);
      // As the only entry, the row has rank 0, and its Date is expected to be DateTime.MinValue.
      Assert.Equal(0, entry.GlobalRank);
      Assert.Equal(DateTime.MinValue, entry.Date);
    }
  }
}
