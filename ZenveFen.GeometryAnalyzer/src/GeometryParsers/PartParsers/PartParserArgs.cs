using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers
{
    /// <summary>
    /// What a part parser needs for one part: the part and the host of its frame, the frame's
    /// position vectors (N) and the layer's exterior plane (PE), whether the contour is trimmed to
    /// that plane and analysed for cuts, and whether the frame was flipped.
    /// </summary>
    public class PartParserArgs
    {
        public PartParserArgs(Part part, Element host, PositionVectors n, Plane pe, bool trimPanelContour,
            bool analysePanelContourForCuts, bool fliped)
        {
            Part = part;
            Host = host;
            N = n;
            PE = pe;
            TrimPanelContour = trimPanelContour;
            AnalysePanelContourForCuts = analysePanelContourForCuts;
            Fliped = fliped;
        }

        public Part Part { get; }

        public Element Host { get; }

        public PositionVectors N { get; }

        public Plane PE { get; }

        public bool TrimPanelContour { get; }

        public bool AnalysePanelContourForCuts { get; }

        public bool Fliped { get; }
    }
}
