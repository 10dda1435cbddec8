/*
 * One player's value of one Stat; IncValue adds through the virtual IntValue, so an override of
 * IntValue also sees increments.
 */
namespace Lorrevia.Game.Stats
{
  public class PlayerStat
  {
    protected Stat stat;
    private int intValue;

    public PlayerStat(Stat stat)
    {
      this.stat = stat;
    }

    public Stat Stat { get { return stat; } }

    public virtual int IntValue
    {
      get { return intValue; }
      set { intValue = value; }
    }

    public virtual void IncValue(int amount)
    {
      IntValue += amount;
    }
  }
}
