using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A free contour cut CutDepth deep into a part, along its ProfileContour.
    /// </summary>
    public class FreeContourCut : CutBase
    {
        public double CutDepth { get; set; }

        public ProfileByVectors ProfileContour { get; set; }

        public Plane RightSidePlane { get; set; }
    }
}
