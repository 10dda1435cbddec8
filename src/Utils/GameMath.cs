using System;

namespace Lorrevia.Utils
{
  public static class GameMath
  {
    /// <summary>
    /// The lower bound wins when max is below min.
    /// </summary>
    public static int Clamp(int min, int max, int value)
    {
      return Math.Max(min, Math.Min(max, value));
    }
  }
}
