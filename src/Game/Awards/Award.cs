/*
 * Holds one award's definition, read from an award XML element; name, description, hint and
 * texture are protected so that subclasses can fill them.
 */
using System.Xml.Linq;
using UnityEngine;

namespace Lorrevia.Game.Awards
{
  public class Award
  {
    private string id;
    private int progressNeeded;
    protected string name;
    protected string description;
    protected string hint;
    protected Texture2D texture;

    public Award(bool unused)
    {
    }

    public string Id { get { return id; } }
    public int ProgressNeeded { get { return progressNeeded; } }
    public string Name { get { return name; } }
    public string Description { get { return description; } }
    public string Hint { get { return hint; } }
    public Texture2D Texture { get { return texture; } }

    /// <summary>
    /// Reads one award definition; false when it has no id.
    /// </summary>
    public virtual bool FromXml(XElement xe)
    {
      id = (string)xe.Attribute("id");
      // The explicit int conversion throws when progressNeeded is absent or not a number, even for
      // an element that has no id.
      progressNeeded = (int)xe.Attribute("progressNeeded");
      name = (string)xe.Attribute("name");
      description = (string)xe.Attribute("description");
      hint = (string)xe.Attribute("hint");
      return id != null;
    }
  }
}
