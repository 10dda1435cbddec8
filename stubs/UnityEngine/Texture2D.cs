// Stand-in for Unity's Texture2D: a size and raw RGBA pixels, bottom row first.
namespace UnityEngine
{
  public class Texture2D
  {
    private int textureWidth;
    private int textureHeight;
    private byte[] data;

    public Texture2D(int width, int height)
    {
      this.textureWidth = width;
      this.textureHeight = height;
      this.data = new byte[width * height * 4];
    }

    public int width { get { return textureWidth; } }
    public int height { get { return textureHeight; } }

    public void LoadRawTextureData(byte[] data)
    {
      this.data = data;
    }

    public byte[] GetRawTextureData()
    {
      return data;
    }
  }
}
