/*
 * Wraps a Steam achievement as a game award. SetAchievement copies the achievement's display name
 * and description onto the award and converts its icon, when one exists, into the award texture.
 */
using System.Xml.Linq;
using CommunityExpressNS;
using Lorrevia.Game.Awards;
using UnityEngine;

namespace Lorrevia.Game.Steam.Awards
{
	class SteamAward : Award
	{
		private Achievement achievement;
    public SteamAward()
      : base(false)
    {
    }

		internal Achievement Achievement { get { return achievement; } }

		internal void SetAchievement(Achievement achievement)
		{
			this.achievement = achievement;
      this.description = achievement.DisplayDescription;
      // The hint reuses the description, so both texts are always the same.
      this.hint = achievement.DisplayDescription;
      this.name = achievement.DisplayName;
      
      Image i = achievement.Icon;
      if(i != null)
      {
        texture = SteamPlatformInterface.ConvertImageToTexture2D(i);
      }
		}

    public override bool FromXml(XElement xe)
    {
      return base.FromXml(xe);
    }
  }
}
