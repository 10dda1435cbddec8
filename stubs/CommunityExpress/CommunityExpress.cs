// Stand-in for the CommunityExpress wrapper, the Steam client and Steam's servers, all in memory.
// Requests queue their replies; RunCallbacks raises them in order.
using System;
using System.Collections.Generic;

namespace CommunityExpressNS
{
  public class CommunityExpress
  {
    private static CommunityExpress instance = new CommunityExpress();

    private Queue<Action> callbacks = new Queue<Action>();
    private string personaName = "Player";
    private SteamID steamID = new SteamID(1);
    private List<SteamID> friends = new List<SteamID>();
    private Achievements userAchievements = new Achievements();
    private Stats userStats = new Stats();
    private Leaderboards leaderboards = new Leaderboards();
    private RemoteStorage remoteStorage = new RemoteStorage();
    private UserGeneratedContent userGeneratedContent = new UserGeneratedContent();

    public static CommunityExpress Instance { get { return instance; } }

    /// <summary>
    /// Steam's side as new: no achievements, stored values, boards, files or pending replies.
    /// </summary>
    public static void Reset()
    {
      instance = new CommunityExpress();
    }

    public string PersonaName { get { return personaName; } }
    public SteamID SteamID { get { return steamID; } }
    public List<SteamID> Friends { get { return friends; } }
    public Achievements UserAchievements { get { return userAchievements; } }
    public Stats UserStats { get { return userStats; } }
    public Leaderboards Leaderboards { get { return leaderboards; } }
    public RemoteStorage RemoteStorage { get { return remoteStorage; } }
    public UserGeneratedContent UserGeneratedContent { get { return userGeneratedContent; } }

    public void LogOn(string personaName, SteamID steamID)
    {
      this.personaName = personaName;
      this.steamID = steamID;
    }

    public void RunCallbacks()
    {
      while (callbacks.Count > 0)
      {
        callbacks.Dequeue()();
      }
    }

    internal void Post(Action callback)
    {
      callbacks.Enqueue(callback);
    }
  }
}
