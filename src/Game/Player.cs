/*
 * Keeps the gamer signed in at each player index for the whole process; SignIn replaces any
 * earlier gamer there.
 */
using System.Collections.Generic;

namespace Lorrevia.Game
{
  public static class Player
  {
    private static Dictionary<PlayerIndex, ISignedInGamer> gamers = new Dictionary<PlayerIndex, ISignedInGamer>();

    public static void SignIn(PlayerIndex playerIndex, ISignedInGamer gamer)
    {
      // Passing null makes IsSignedIn false again for that index.
      gamers[playerIndex] = gamer;
    }

    /// <summary>
    /// Null when no gamer is signed in at that index.
    /// </summary>
    public static ISignedInGamer GetSignedInGamer(PlayerIndex playerIndex)
    {
      ISignedInGamer gamer;
      gamers.TryGetValue(playerIndex, out gamer);
      return gamer;
    }

    public static bool IsSignedIn(PlayerIndex playerIndex)
    {
      return GetSignedInGamer(playerIndex) != null;
    }
  }
}
