/*
 * A stat definition read from a stat XML element, with each award it names by id looked up among
 * the awards already loaded.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Lorrevia.Game.Awards;

namespace Lorrevia.Game.Stats
{
  public class Stat
  {
    private string id;
    private List<Award> linkedAwards;

    public Stat()
    {
    }

    public string Id { get { return id; } }

    /// <summary>
    /// The awards whose progress this stat drives; null when it drives none.
    /// </summary>
    public List<Award> LinkedAwards { get { return linkedAwards; } }

    public void FromXml(XElement xe, Dictionary<string, Award> awards)
    {
      // linkedAwards is not reset here, so a second call appends to the earlier list.
      id = (string)xe.Attribute("id");
      foreach (XElement link in xe.Elements("award"))
      {
        if (linkedAwards == null)
        {
          linkedAwards = new List<Award>();
        }
        // An award id that is not in the dictionary throws KeyNotFoundException, and an award
        // listed twice is added twice.
        linkedAwards.Add(awards[(string)link.Attribute("id")]);
      }
    }
  }
}
