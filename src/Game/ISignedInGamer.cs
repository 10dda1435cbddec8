/*
 * A gamer that Player can hold at a PlayerIndex.
 */
using Lorrevia.Game.Scores;

namespace Lorrevia.Game
{
  public interface ISignedInGamer : IGamer
  {
  }
}
