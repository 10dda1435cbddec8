namespace Lorrevia.Game.Awards
{
  public class AwardProgress
  {
    private Award award;
    private int progress;
    private bool isUnlocked;

    public AwardProgress(Award award)
    {
      this.award = award;
    }

    public Award Award { get { return award; } }
    public bool IsUnlocked { get { return isUnlocked; } }

    public int Progress
    {
      get { return progress; }
      set { progress = value; }
    }

    public void Unlock()
    {
      isUnlocked = true;
      progress = award.ProgressNeeded;
    }

    /// <summary>
    /// Progress goes back to 0 too, or the next check would unlock the award again.
    /// </summary>
    public virtual void Relock()
    {
      isUnlocked = false;
      progress = 0;
    }
  }
}
