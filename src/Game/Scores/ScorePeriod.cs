/*
 * Time span of scores; only all-time exists.
 */
namespace Lorrevia.Game.Scores
{
  public enum ScorePeriod
  {
    AllTime
  }
}
