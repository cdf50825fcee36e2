using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>What a member standing on (or under) a plate segment connects to at its end.</summary>
    public static class TrimmerConnectionAnalyzer
    {
        /// <summary>
        /// The beam of the segment that lies nearest to the point (the member's end); null when
        /// the segment has no beams.
        /// </summary>
        public static FamilyInstance GetConnectsToElement(Document doc, ProfileSegment segment, XYZ point)
        {
            if (segment == null || point == null)
            {
                return null;
            }

            return segment.GetAllBeams(doc)
                .Where(x => (x?.Location as LocationCurve)?.Curve != null)
                .OrderBy(x => ((LocationCurve)x.Location).Curve.Distance(point))
                .FirstOrDefault();
        }
    }
}
