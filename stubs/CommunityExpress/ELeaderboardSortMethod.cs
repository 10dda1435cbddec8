// Stand-in for a Steam enum: the values the game uses.
namespace CommunityExpressNS
{
  public enum ELeaderboardSortMethod
  {
    Ascending,
    Descending
  }
}
