// Stand-in for Steam's remote storage: each user's files in memory, shared as user-generated content.
using System.Collections.Generic;

namespace CommunityExpressNS
{
  public class RemoteStorage
  {
    public delegate void FileSharedHandler(RemoteStorage sender, RemoteStorageFileShareResultArgs args);

    public class RemoteStorageFileShareResultArgs
    {
      private EResult result;
      private ulong sharedFile;

      public RemoteStorageFileShareResultArgs(EResult result, ulong sharedFile)
      {
        this.result = result;
        this.sharedFile = sharedFile;
      }

      public EResult Result { get { return result; } }
      public ulong SharedFile { get { return sharedFile; } }
    }

    public event FileSharedHandler FileShared;

    private Dictionary<KeyValuePair<SteamID, string>, byte[]> files = new Dictionary<KeyValuePair<SteamID, string>, byte[]>();

    public void WriteFile(string name, byte[] data)
    {
      files[UserFile(name)] = (byte[])data.Clone();
    }

    public void FileShare(string name)
    {
      byte[] data;
      RemoteStorageFileShareResultArgs args = files.TryGetValue(UserFile(name), out data)
        ? new RemoteStorageFileShareResultArgs(EResult.Success, CommunityExpress.Instance.UserGeneratedContent.Share(data))
        : new RemoteStorageFileShareResultArgs(EResult.Fail, 0);
      CommunityExpress.Instance.Post(delegate
      {
        if (FileShared != null)
        {
          FileShared(this, args);
        }
      });
    }

    private static KeyValuePair<SteamID, string> UserFile(string name)
    {
      return new KeyValuePair<SteamID, string>(CommunityExpress.Instance.SteamID, name);
    }
  }
}
