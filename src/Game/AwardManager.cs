/*
 * Holds the award definitions read from Awards.xml beside the executable, and each player's
 * progress toward them, which it persists in PlayerPrefs. The constructor loads the definitions,
 * and Initialize must run next to build and restore a PlayerAwardProgress for every PlayerIndex
 * value; GetProgress and SetAwardProgress find nothing before that. Every change of progress ends
 * in CheckProgress, which unlocks each award that has reached ProgressNeeded and raises Unlocked
 * once for it. Nothing here assigns instance, so Instance stays null until a subclass does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Lorrevia.Game.Awards;
using UnityEngine;

namespace Lorrevia.Game
{
  public class AwardManager
  {
    protected static AwardManager instance;
    private Dictionary<string, Award> awards = new Dictionary<string, Award>();
    /// <summary>
    /// After Initialize there is one entry per PlayerIndex value, each holding an AwardProgress for
    /// every loaded award.
    /// </summary>
    private Dictionary<PlayerIndex, PlayerAwardProgress> progress = new Dictionary<PlayerIndex, PlayerAwardProgress>();

    public event Action<PlayerAwardProgress, AwardProgress> Unlocked;
    public event Action<PlayerAwardProgress, AwardProgress> Notify;

    public static AwardManager Instance { get { return instance; } }

    public AwardManager(bool unused)
    {
      // XElement.Load throws when Awards.xml is missing, so no manager is built without it.
      XElement definitions = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Awards.xml"));
      foreach (XElement xe in definitions.Elements("award"))
      {
        Award award = CreateAward();
        if (award.FromXml(xe))
        {
          // A later element with the same id replaces the earlier definition.
          awards[award.Id] = award;
        }
      }
    }

    public Dictionary<string, Award> Awards { get { return awards; } }

    public PlayerAwardProgress GetProgress(PlayerIndex playerIndex)
    {
      // Throws KeyNotFoundException until Initialize has filled the dictionary.
      return progress[playerIndex];
    }

    /// <summary>
    /// Builds every player's progress, reads back what Save stored and unlocks what is reached.
    /// </summary>
    public void Initialize()
    {
      foreach (PlayerIndex playerIndex in Enum.GetValues(typeof(PlayerIndex)))
      {
        PlayerAwardProgress pg = new PlayerAwardProgress(playerIndex);
        foreach (Award award in awards.Values)
        {
          AwardProgress ap = CreateAwardProgress(award);
          // Keys look like Award.One.FIRST_STEPS for progress and Award.One.FIRST_STEPS.Unlocked
          // for the flag, and a missing key reads as 0.
          ap.Progress = PlayerPrefs.GetInt(Key(pg, ap), 0);
          if (PlayerPrefs.GetInt(Key(pg, ap) + ".Unlocked", 0) == 1)
          {
            // Unlock overwrites the stored progress with ProgressNeeded, and CheckProgress skips
            // unlocked awards, so restoring an unlocked award raises no Unlocked.
            ap.Unlock();
          }
          pg.Awards[award.Id] = ap;
        }
        progress[playerIndex] = pg;
        // Raises Unlocked for stored progress that reached the goal without a saved flag, such as
        // progress 5 against ProgressNeeded 3.
        CheckProgress(pg);
      }
    }

    public virtual void Save()
    {
      foreach (PlayerAwardProgress pg in progress.Values)
      {
        foreach (AwardProgress ap in pg.Awards.Values)
        {
          PlayerPrefs.SetInt(Key(pg, ap), ap.Progress);
          PlayerPrefs.SetInt(Key(pg, ap) + ".Unlocked", ap.IsUnlocked ? 1 : 0);
        }
      }
    }

    public void SetAwardProgress(PlayerIndex playerIndex, int progress, string awardId, bool notify)
    {
      // The parameter named progress hides the field, so the dictionary is reached through this.
      PlayerAwardProgress pg = this.progress[playerIndex];
      AwardProgress ap = pg.Awards[awardId];
      // The value replaces the old one without limits, and lowering it on an unlocked award does
      // not relock it.
      ap.Progress = progress;
      if (notify)
      {
        // Notify runs before the unlock check, so listeners see the new progress before any
        // Unlocked for it.
        InvokeNotify(pg, ap);
      }
      CheckProgress(pg);
    }

    protected virtual Award CreateAward()
    {
      return new Award(false);
    }

    public virtual AwardProgress CreateAwardProgress(Award award)
    {
      return new AwardProgress(award);
    }

    protected virtual void InvokeUnlocked(PlayerAwardProgress pg, AwardProgress award)
    {
      if (Unlocked != null)
      {
        Unlocked(pg, award);
      }
    }

    protected virtual void InvokeNotify(PlayerAwardProgress pg, AwardProgress award)
    {
      if (Notify != null)
      {
        Notify(pg, award);
      }
    }

    protected virtual void CheckProgress(PlayerAwardProgress pg)
    {
      foreach (AwardProgress ap in pg.Awards.Values)
      {
        // IsUnlocked stays true after Unlock, which limits Unlocked to one raise per award;
        // ProgressNeeded 0 unlocks on the first check.
        if (!ap.IsUnlocked && ap.Progress >= ap.Award.ProgressNeeded)
        {
          ap.Unlock();
          InvokeUnlocked(pg, ap);
        }
      }
    }

    private static string Key(PlayerAwardProgress pg, AwardProgress ap)
    {
      // PlayerIndex formats as its member name, so renaming a member leaves previously stored
      // values unread.
      return "Award." + pg.PlayerIndex + "." + ap.Award.Id;
    }
  }
}
