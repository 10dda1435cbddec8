// Stand-in for Steam's user-generated content: shared files by handle, in memory.
using System;
using System.Collections.Generic;

namespace CommunityExpressNS
{
  /// <summary>
  /// Keeps shared files in memory under handles counted from 1. A download reports Success with the
  /// size, or Fail with 0, only through CommunityExpress.Instance.Post.
  /// </summary>
  public class UserGeneratedContent
  {
    public delegate void UGCDownloadedHandler(UserGeneratedContent sender, UGCDownloadResultArgs eventArgs);

    public class UGCDownloadResultArgs
    {
      private ulong ugcHandle;
      private EResult result;
      private int fileSize;

      public UGCDownloadResultArgs(ulong ugcHandle, EResult result, int fileSize)
      {
        this.ugcHandle = ugcHandle;
        this.result = result;
        this.fileSize = fileSize;
      }

      public ulong UGCHandle { get { return ugcHandle; } }
      public EResult Result { get { return result; } }
      public int FileSize { get { return fileSize; } }
    }

    public event UGCDownloadedHandler UGCDownloaded;

    private Dictionary<ulong, byte[]> content = new Dictionary<ulong, byte[]>();

    internal ulong Share(byte[] data)
    {
      ulong handle = (ulong)content.Count + 1;
      content[handle] = data;
      return handle;
    }

    public void DownloadUserGeneratedContent(ulong handle, uint priority)
    {
      byte[] data;
      bool found = content.TryGetValue(handle, out data);
      UGCDownloadResultArgs args = new UGCDownloadResultArgs(handle, found ? EResult.Success : EResult.Fail, found ? data.Length : 0);
      CommunityExpress.Instance.Post(delegate
      {
        if (UGCDownloaded != null)
        {
          UGCDownloaded(this, args);
        }
      });
    }

    public int ReadUserGeneratedContent(ulong handle, byte[] buffer, int size, uint offset)
    {
      byte[] data = content[handle];
      int count = Math.Min(size, data.Length - (int)offset);
      Array.Copy(data, (int)offset, buffer, 0, count);
      return count;
    }
  }
}
