// Stand-in for a Steam stat summed over every user.
namespace CommunityExpressNS
{
  public class GlobalStat
  {
    private string statName;
    private object statValue;

    public GlobalStat(string statName, object statValue)
    {
      this.statName = statName;
      this.statValue = statValue;
    }

    public string StatName { get { return statName; } }
    public object StatValue { get { return statValue; } }
  }
}
