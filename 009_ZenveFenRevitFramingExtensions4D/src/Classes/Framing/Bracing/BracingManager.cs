using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    /// <summary>The braces of a frame with the settings for plain and for corner braces.</summary>
    public class BracingManager
    {
        public BracingManager()
        {
        }

        public List<DiagonalFrameSegment> Braces { get; set; } = new List<DiagonalFrameSegment>();

        public BracingInfo BracingSettings { get; set; }

        public BracingInfo CornerBracingSettings { get; set; }

        /// <summary>The brace that carries the beam with the uid.</summary>
        public DiagonalFrameSegment GetBraceByBeamUid(string beamUid)
        {
            return Braces?.FirstOrDefault(x => x?.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(beamUid) == true);
        }
    }
}
