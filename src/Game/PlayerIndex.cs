/*
 * The four local players; the managers loop over every value.
 */
namespace Lorrevia.Game
{
  public enum PlayerIndex
  {
    One,
    Two,
    Three,
    Four
  }
}
