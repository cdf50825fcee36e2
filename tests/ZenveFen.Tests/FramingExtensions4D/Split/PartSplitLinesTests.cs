using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.SmartWalls;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using ZenveFen.WorkshopDrawings.Model;

namespace ZenveFen.Tests.FramingExtensions4D.Split
{
    public class PartSplitLinesTests
    {
        [Fact]
        public void ASheathingPartIsSplitEverySheetLength_FromItsBottom_WithNoLineAtOrPastItsTop()
        {
            var doc = new Document();
            var wall = new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(4, 0, 0))) };
            doc.AddElement(wall);
            var part = new Part();
            var outline = CurveLoop.Create(new List<Curve>
            {
                Line.CreateBound(XYZ.Zero, new XYZ(4, 0, 0)), Line.CreateBound(new XYZ(4, 0, 0), new XYZ(4, 0, 10)),
                Line.CreateBound(new XYZ(4, 0, 10), new XYZ(0, 0, 10)), Line.CreateBound(new XYZ(0, 0, 10), XYZ.Zero),
            });
            part.SetGeometry(GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { outline }, XYZ.BasisY, 0.1));
            doc.AddElement(part);
            var bounds = new TwoBoundingPlanes(Plane.CreateByNormalAndOrigin(XYZ.BasisX, XYZ.Zero), Plane.CreateByNormalAndOrigin(XYZ.BasisX, new XYZ(4, 0, 0)));

            var lines = PartSplitCalculationUtils.GenereateHorizontalSplitLines(part, bounds, new FrameVectorBase(wall),
                new SheetDimensions { Length = 4 }, false, false, 0, new SmartWallsIntegration(null, doc), false);

            Assert.Equal(new[] { 4.0, 8.0 }, lines.Select(x => System.Math.Round(x.SplitCurve.GetEndPoint(0).Z, 6)));
        }
    }
}
