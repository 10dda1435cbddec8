// Stand-in for one of the user's Steam stats; a new value is stored by Stats.WriteStats.
namespace CommunityExpressNS
{
  public class Stat
  {
    private string statName;
    private object statValue;

    public Stat(string statName, object statValue)
    {
      this.statName = statName;
      this.statValue = statValue;
    }

    public string StatName { get { return statName; } }

    public object StatValue
    {
      get { return statValue; }
      set { statValue = value; }
    }
  }
}
