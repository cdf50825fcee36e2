using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A contour milled into the beam: its chained ProfileCurves, measured from XDistancePlane
    /// along and YDistancePlane across (ZDistancePlane for depth), with the tool on the
    /// ToolSideOrientation side of the path.
    /// </summary>
    public class ProfileContourCut : CutBase
    {
        public BoundingPlanes BP { get; set; }

        public double CutDepth { get; set; }

        public double DistanceFromReferenceSide { get; set; }

        public bool GoesThrough { get; set; }

        public List<Curve> ProfileCurves { get; set; } = new List<Curve>();

        public VectorDirection ToolSideOrientation { get; set; }

        public Plane XDistancePlane { get; set; }

        public Plane YDistancePlane { get; set; }

        public Plane ZDistancePlane { get; set; }
    }
}
