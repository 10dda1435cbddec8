using System;
using CommunityExpressNS;
using Lorrevia.Game.Scores;
using Lorrevia.Game.Steam.Awards;
using Lorrevia.Game.Steam.Scores;
using Lorrevia.Game.Steam.Stats;
using UnityEngine;

namespace Lorrevia.Game.Steam
{
  public class SteamPlatformInterface
  {
    private ILeaderboardManager leaderboardManager;

    /// <summary>
    /// Stats link awards, so the awards come first.
    /// </summary>
    public SteamPlatformInterface()
    {
      CommunityExpress steam = CommunityExpress.Instance;
      Player.SignIn(PlayerIndex.One, new SteamGamer(steam.PersonaName, steam.SteamID));
      SteamAwardManager.Init();
      SteamStatManager.Init();
      leaderboardManager = new SteamLeaderboardManager(this);
    }

    public ILeaderboardManager LeaderboardManager { get { return leaderboardManager; } }

    /// <summary>
    /// Called by the host once a frame; delivers Steam's replies.
    /// </summary>
    public void Update()
    {
      CommunityExpress.Instance.RunCallbacks();
    }

    /// <summary>
    /// A Steam image starts at its top row, a texture at its bottom one, so the rows are flipped.
    /// </summary>
    public static Texture2D ConvertImageToTexture2D(Image image)
    {
      byte[] pixels = image.AsBytes();
      byte[] flipped = new byte[pixels.Length];
      int rowSize = image.Width * 4;
      for (int row = 0; row < image.Height; row++)
      {
        Array.Copy(pixels, row * rowSize, flipped, (image.Height - 1 - row) * rowSize, rowSize);
      }
      Texture2D texture = new Texture2D(image.Width, image.Height);
      texture.LoadRawTextureData(flipped);
      return texture;
    }
  }
}
