namespace Lorrevia.Game.Scores
{
  public enum ScoreLocations
  {
    /// <summary>
    /// The player and friends.
    /// </summary>
    Player,
    Global
  }
}
