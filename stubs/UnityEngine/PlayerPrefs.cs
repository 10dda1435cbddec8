// Stand-in for Unity's PlayerPrefs: int values by key, kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
  public static class PlayerPrefs
  {
    private static Dictionary<string, int> values = new Dictionary<string, int>();

    public static int GetInt(string key, int defaultValue)
    {
      int value;
      return values.TryGetValue(key, out value) ? value : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
      values[key] = value;
    }

    public static void DeleteAll()
    {
      values.Clear();
    }
  }
}
