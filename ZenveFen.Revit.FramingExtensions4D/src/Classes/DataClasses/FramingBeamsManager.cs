using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The framing beams placed along one segment curve, in placing order. The parameterless
    /// constructor, which the XML serializer uses, leaves the list for the reader to fill.
    /// </summary>
    public class FramingBeamsManager
    {
        public FramingBeamsManager()
        {
        }

        /// <summary>With createList the manager starts with an empty list of beams.</summary>
        public FramingBeamsManager(bool createList)
        {
            if (createList)
            {
                FramingBeams = new List<FramingBeam>();
            }
        }

        public FramingBeamsManager(FramingBeam framingBeam)
        {
            FramingBeams = new List<FramingBeam> { framingBeam };
        }

        public List<FramingBeam> FramingBeams { get; set; }

        public void AddFramingBeam(FramingBeam framingBeam)
        {
            if (FramingBeams == null)
            {
                FramingBeams = new List<FramingBeam>();
            }
            FramingBeams.Add(framingBeam);
        }

        /// <summary>Adds a place for a beam that is not created yet.</summary>
        public void AddEmptyFramingBeam(Document doc)
        {
            AddFramingBeam(new FramingBeam());
        }

        /// <summary>True when a beam of the list, or a piece it was split into, has the uid.</summary>
        public bool IsBeamPresent(string uid)
        {
            return FramingBeams != null && FramingBeams.Any(x => x != null && x.IsBeamPresent(uid));
        }
    }
}
