using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>
    /// The flat slope angle that the framing writes on a member of a shape-edited floor framed by its
    /// bottom face (the tool setting "Frame Layers by Bottom Face").
    /// </summary>
    public class SlopeAngleFlatTests
    {
        [Fact]
        public void AShapeEditedFloorFramedByItsBottomFace_GivesItsMembersTheSlopeOfItsTop()
        {
            var document = new Document();
            // a floor 10 x 8 ft, 0.5 ft thick at its edges, its top shape-edited to a ridge 0.5 ft higher along y at x 5, its bottom flat
            var floor = new Floor { Category = new Category(BuiltInCategory.OST_Floors) };
            document.AddElement(floor);
            XYZ[] section = { new XYZ(0, 0, -0.5), new XYZ(10, 0, -0.5), new XYZ(10, 0, 0), new XYZ(5, 0, 0.5), new XYZ(0, 0, 0) };
            var loop = new List<Curve>();
            for (int i = 0; i < section.Length; i++) loop.Add(Line.CreateBound(section[i], section[(i + 1) % section.Length]));
            floor.SetGeometry(GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { CurveLoop.Create(loop) }, XYZ.BasisY, 8));
            FamilyInstance joist = StandInFraming.Member(document, StandInFraming.FramingType(document, 45, 145), new XYZ(1, 0, -0.25), new XYZ(1, 8, -0.25));
            joist.AddParameter(new Parameter("Slope_Angle_Flat", StorageType.Double, 0.0));
            // as ToolSettings.SetSettingsToStaticFields sets it from FrameLayersByBottomFace
            HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations = true;
            try
            {
                FramingElementJobsTests.InTransaction(document, () => { SlopeAngleCalculator.WriteSlopeWithGroundAndTAngles(joist, null, new FramingHost(floor), false); return Autodesk.Revit.UI.Result.Succeeded; });
            }
            finally
            {
                HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations = false;
            }

            Assert.Equal(Math.Atan(0.1), joist.LookupParameter("Slope_Angle_Flat").AsDouble(), 6);
        }
    }
}
