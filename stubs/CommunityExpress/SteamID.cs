// Stand-in for a Steam user's id.
namespace CommunityExpressNS
{
  public struct SteamID
  {
    private ulong id;

    public SteamID(ulong id)
    {
      this.id = id;
    }
  }
}
