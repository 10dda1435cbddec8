/*
 * Wraps a Steam user as the signed-in gamer that Player holds, with the persona name as gamertag.
 */
using CommunityExpressNS;

namespace Lorrevia.Game.Steam
{
  public class SteamGamer : ISignedInGamer
  {
    private string personaName;
    private SteamID id;

    public SteamGamer(string personaName, SteamID id)
    {
      this.personaName = personaName;
      this.id = id;
    }

    public string Gamertag { get { return personaName; } }
  }
}
