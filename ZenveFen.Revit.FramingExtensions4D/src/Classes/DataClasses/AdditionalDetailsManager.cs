using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>The details added to the members of a frame: their settings and the segments made for them.</summary>
    public class AdditionalDetailsManager
    {
        public AdditionalDetailsManager()
        {
        }

        public AdditionalDetails Settings { get; set; }

        public List<FrameSegment> Details { get; set; } = new List<FrameSegment>();

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return (Details ?? new List<FrameSegment>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }
    }
}
