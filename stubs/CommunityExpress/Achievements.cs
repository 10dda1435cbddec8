// Stand-in for Steam's achievements: the app's achievements, and those the last request received.
using System;
using System.Collections;
using System.Collections.Generic;

namespace CommunityExpressNS
{
  public class Achievements : IEnumerable<Achievement>
  {
    public delegate void UserAchievementsReceivedHandler(Achievements sender, UserAchievementsReceivedArgs e);

    public class UserAchievementsReceivedArgs
    {
    }

    public event UserAchievementsReceivedHandler UserAchievementsReceived;

    private List<Achievement> appAchievements = new List<Achievement>();
    private List<Achievement> received = new List<Achievement>();

    public void Add(Achievement achievement)
    {
      appAchievements.Add(achievement);
    }

    public void RequestCurrentAchievements(List<string> names)
    {
      List<Achievement> found = appAchievements.FindAll(a => names.Contains(a.AchievementName));
      CommunityExpress.Instance.Post(delegate
      {
        received = found;
        if (UserAchievementsReceived != null)
        {
          UserAchievementsReceived(this, new UserAchievementsReceivedArgs());
        }
      });
    }

    public bool UnlockAchievement(Achievement achievement, bool storeStats)
    {
      bool changed = !achievement.IsAchieved;
      achievement.IsAchieved = true;
      return changed;
    }

    public void RelockAchievement(string achievementName, bool storeStats)
    {
      appAchievements.Find(a => a.AchievementName == achievementName).IsAchieved = false;
    }

    public void IndicateAchievementProgress(Achievement achievement, uint progress, uint maxProgress, bool storeStats)
    {
      // This stub only writes a console line, unlike Steam, which shows the progress to the user
      // as a notification.
      Console.WriteLine("Steam shows progress of " + achievement.AchievementName + ": " + progress + "/" + maxProgress);
    }

    public void WriteStats()
    {
      CommunityExpress.Instance.UserStats.WriteStats();
    }

    public IEnumerator<Achievement> GetEnumerator()
    {
      return received.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
