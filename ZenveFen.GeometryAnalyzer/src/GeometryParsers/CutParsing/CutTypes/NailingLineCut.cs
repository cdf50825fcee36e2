using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Enums;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A line of nails driven into CutPositionPlane along NailingCurve, from StartP to EndP.
    /// </summary>
    public class NailingLineCut : CutBase
    {
        public NailingLineCut()
        {
            Type = CutType.NailingLine;
        }

        public Plane CutPositionPlane { get; set; }

        public Curve NailingCurve { get; set; }

        public XYZ StartP { get; set; }

        public XYZ EndP { get; set; }
    }
}
