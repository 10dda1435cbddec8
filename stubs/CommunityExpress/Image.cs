// Stand-in for a Steam image: RGBA pixels, top row first.
namespace CommunityExpressNS
{
  public class Image
  {
    private byte[] data;
    private int width;
    private int height;

    public Image(byte[] data, int width, int height)
    {
      this.data = data;
      this.width = width;
      this.height = height;
    }

    public int Width { get { return width; } }
    public int Height { get { return height; } }

    public byte[] AsBytes()
    {
      return data;
    }
  }
}
