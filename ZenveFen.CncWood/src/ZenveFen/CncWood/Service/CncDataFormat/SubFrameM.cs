/*
 * Groups the members inside one frame opening with that opening's bounding planes and corner
 * points. The opening's length, height and thickness are computed from the bounding planes on each
 * read.
 */
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.Service.CncDataFormat
{
    public class SubFrameM
    {
        public ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.FrameOpening SubFrame { get; set; }
        public List<MemberM> Members { get; set; }
        public BoundingPlanes BP { get; set; }
        /// <summary>
        /// Each extent is the distance from one plane's origin to that point projected onto the
        /// opposite plane, so BP and its planes must be set before reading.
        /// </summary>
        public double BoundingL { get { return BP.Left.Origin.DistanceTo(ProjectionUtils.PointProjectionOnPlane(BP.Right, BP.Left.Origin)); } }
        public double BoundingH { get { return BP.Bottom.Origin.DistanceTo(ProjectionUtils.PointProjectionOnPlane(BP.Top, BP.Bottom.Origin)); } }
        public double BoundingThickness { get { return BP.Back.Origin.DistanceTo(ProjectionUtils.PointProjectionOnPlane(BP.Front, BP.Back.Origin)); } }

        public XYZ BLP { get; set; }
        public XYZ BLPbyFrameBP { get; set; }
        public XYZ TLP { get; set; }
        public XYZ TLPbyFrameBP { get; set; }
        public XYZ BRP { get; set; }
        public XYZ BRPbyFrameBP { get; set; }
        public XYZ TRP { get; set; }
        public XYZ TRPbyFrameBP { get; set; }

    }
}
