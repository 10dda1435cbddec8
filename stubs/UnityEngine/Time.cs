// Stand-in for Unity's Time: the clock is the process's own.
using System;
using System.Diagnostics;

namespace UnityEngine
{
  public static class Time
  {
    public static float realtimeSinceStartup
    {
      get { return (float)(DateTime.Now - Process.GetCurrentProcess().StartTime).TotalSeconds; }
    }
  }
}
