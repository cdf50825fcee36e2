using System;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>A plate segment shortened or lengthened to a plane (a side stud's face).</summary>
    public class ProfileSegmentToPlaneTests
    {
        [Fact]
        public void AnArcSegmentMovedToAPlane_KeepsTheLengthOfItsCurve_AndCallsBackAsALineDoes()
        {
            // An arc of radius 10 from 30 to 120 degrees; the plane x = 5 meets its circle nearer its start.
            var segment = new TopProfileSegment(Arc.Create(XYZ.Zero, 10, Math.PI / 6, Math.PI * 2 / 3, XYZ.BasisX, XYZ.BasisY), 0, FrameSide.Left);
            bool? startLengthened = null;

            ProfileSegmentUtils.ShothenLenghenSegmentToPlane(Plane.CreateByNormalAndOrigin(XYZ.BasisX, new XYZ(5, 0, 0)), segment, false, false, (seg, start) => startLengthened = start);

            Assert.Equal(segment.ProfileCurve.GetLength(), segment.Length, 9);
            Assert.True(startLengthened);
        }
    }
}
