// Stand-in for one of the app's Steam achievements and whether the user has it.
namespace CommunityExpressNS
{
  public class Achievement
  {
    private string achievementName;
    private string displayName;
    private string displayDescription;
    private Image icon;
    private bool isAchieved;

    public Achievement(string achievementName, string displayName, string displayDescription, Image icon, bool isAchieved)
    {
      this.achievementName = achievementName;
      this.displayName = displayName;
      this.displayDescription = displayDescription;
      this.icon = icon;
      this.isAchieved = isAchieved;
    }

    public string AchievementName { get { return achievementName; } }
    public string DisplayName { get { return displayName; } }
    public string DisplayDescription { get { return displayDescription; } }
    public Image Icon { get { return icon; } }

    public bool IsAchieved
    {
      get { return isAchieved; }
      internal set { isAchieved = value; }
    }
  }
}
