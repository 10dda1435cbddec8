/*
 * Loads stat definitions from Stats.xml beside the executable and keeps each signed-in player's
 * values, persisted in PlayerPrefs under keys such as Stat.One.ITEMS_COLLECTED. Init replaces the
 * static instance and runs Initialize, which asks Player for the gamers, so players must sign in
 * first; a player who signs in later has no values until Initialize runs again. Values change only
 * in memory until Save writes them. Subclasses plug in through CreateStat, CreatePlayerStat and
 * Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

namespace Lorrevia.Game.Stats
{
  public class StatManager
  {
    protected static StatManager instance;
    private Dictionary<string, Stat> stats = new Dictionary<string, Stat>();
    /// <summary>
    /// Null for a player who isn't signed in.
    /// </summary>
    protected Dictionary<PlayerIndex, PlayerStats> progress = new Dictionary<PlayerIndex, PlayerStats>();

    public static StatManager Instance { get { return instance; } }

    public static void Init()
    {
      instance = new StatManager();
      instance.Initialize();
    }

    /// <summary>
    /// The awards are linked by id, so the AwardManager must be up first.
    /// </summary>
    public StatManager()
    {
      XElement definitions = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Stats.xml"));
      foreach (XElement xe in definitions.Elements("stat"))
      {
        Stat stat = CreateStat();
        stat.FromXml(xe, AwardManager.Instance.Awards);
        // A later stat with the same id replaces the earlier one, and an element without an id
        // gives a null key, which makes Dictionary throw.
        stats[stat.Id] = stat;
      }
    }

    public Dictionary<string, Stat> Stats { get { return stats; } }

    public PlayerStat GetStat(PlayerIndex playerIndex, string statId)
    {
      // Throws NullReferenceException for a player who was not signed in at the last Initialize,
      // and KeyNotFoundException for an unknown stat id.
      return progress[playerIndex].Stats[statId];
    }

    public void Initialize()
    {
      foreach (PlayerIndex playerIndex in Enum.GetValues(typeof(PlayerIndex)))
      {
        ISignedInGamer gamer = Player.GetSignedInGamer(playerIndex);
        PlayerStats ps = null;
        if (gamer != null)
        {
          ps = new PlayerStats(playerIndex);
          foreach (Stat stat in stats.Values)
          {
            // The base ignores gamer; only an override can use it.
            PlayerStat playerStat = CreatePlayerStat(stat, gamer);
            // A key that was never saved starts at 0.
            playerStat.IntValue = PlayerPrefs.GetInt(Key(ps, stat), 0);
            ps.Stats[stat.Id] = playerStat;
          }
        }
        // The entry is stored even when it is null, so every index has one, and Save and GetStat
        // have to deal with the nulls.
        progress[playerIndex] = ps;
      }
    }

    public virtual void Save()
    {
      foreach (PlayerStats ps in progress.Values)
      {
        if (ps != null)
        {
          foreach (PlayerStat playerStat in ps.Stats.Values)
          {
            PlayerPrefs.SetInt(Key(ps, playerStat.Stat), playerStat.IntValue);
          }
        }
      }
    }

    public virtual PlayerStat CreatePlayerStat(Stat stat, ISignedInGamer gamer)
    {
      return new PlayerStat(stat);
    }

    protected virtual Stat CreateStat()
    {
      return new Stat();
    }

    private static string Key(PlayerStats ps, Stat stat)
    {
      return "Stat." + ps.PlayerIndex + "." + stat.Id;
    }
  }
}
