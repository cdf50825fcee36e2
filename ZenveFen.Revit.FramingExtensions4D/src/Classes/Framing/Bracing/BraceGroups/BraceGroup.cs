using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// A group of braces laid between members of a frame: the members that bound it (by their
    /// UniqueIds), its settings and its braces.
    /// </summary>
    public class BraceGroup
    {
        public BraceGroup()
        {
        }

        public string UID { get; set; } = System.Guid.NewGuid().ToString();

        /// <summary>The UniqueIds of the members of the frame that the group lies between.</summary>
        public List<string> BoundaryUids { get; set; } = new List<string>();

        public BraceGroupSettings Settings { get; set; }

        public List<BraceGroupItem> Items { get; set; } = new List<BraceGroupItem>();

        /// <summary>Whether every member that bounds the group is still in the document.</summary>
        public bool IsValid(Document doc)
        {
            return doc != null && BoundaryUids.Count > 0 && BoundaryUids.All(x => doc.GetElement(x) != null);
        }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return Items.Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        /// <summary>Deletes the beams of every brace of the group; the braces stay, empty.</summary>
        public void RemoveAllBeams(Document doc)
        {
            foreach (BraceGroupItem item in Items.Where(x => x?.ProfileCurve != null))
            {
                item.ProfileCurve.RemoveAllBeams(doc);
            }
        }
    }
}
