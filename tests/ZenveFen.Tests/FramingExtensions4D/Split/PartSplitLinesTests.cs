/*
 * Checks the pieces of part splitting. GenereateHorizontalSplitLines is run on a 4 by 10 sheathing
 * part. Also covered are the comparers that drop repeated division lines, the bounds check of
 * TwoBoundingPlanes, and FindFramesToSplitBy on a wall whose sheathing layer lies outside its
 * structure. The first two tests share SplitLinesOfAFourByTenPart, which varies only the division
 * offset against sheets 4 long.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts;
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
            var lines = SplitLinesOfAFourByTenPart(0);

            // Sheets 4 long from the bottom at 0 give steps at 4, 8 and 12. 12 lies past the top
            // at 10 and is dropped. Heights are rounded to 6 places so floating noise cannot break
            // equality.
            Assert.Equal(new[] { 4.0, 8.0 }, lines.Select(x => System.Math.Round(x.SplitCurve.GetEndPoint(0).Z, 6)));
        }

        [Fact]
        public void ADivisionOffset_ShiftsTheSheetLengthSteps_WithNoLinePastThePartsTop()
        {
            var lines = SplitLinesOfAFourByTenPart(3);

            // An offset of 3 moves the steps to 3, 7 and 11. 11 is past the top at 10, so two
            // lines remain.
            Assert.Equal(new[] { 3.0, 7.0 }, lines.Select(x => System.Math.Round(x.SplitCurve.GetEndPoint(0).Z, 6)));
        }

        private static List<SplittingCurve> SplitLinesOfAFourByTenPart(double divisionOffset)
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
            // The outline, 4 wide along X and 10 high, is extruded 0.1 along +Y into the part's
            // solid.
            part.SetGeometry(GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { outline }, XYZ.BasisY, 0.1));
            doc.AddElement(part);
            // Planes normal to X at 0 and 4 bound the part's width.
            var bounds = new TwoBoundingPlanes(Plane.CreateByNormalAndOrigin(XYZ.BasisX, XYZ.Zero), Plane.CreateByNormalAndOrigin(XYZ.BasisX, new XYZ(4, 0, 0)));

            // Only divisionOffset changes between the callers. The sheet length of 4 and the false
            // flags stay fixed.
            return PartSplitCalculationUtils.GenereateHorizontalSplitLines(part, bounds, new FrameVectorBase(wall),
                new SheetDimensions { Length = 4 }, false, false, divisionOffset, new SmartWallsIntegration(null, doc), false);
        }

        // The two-rounds splitting drops repeated division lines (PartSplitTwoRoundsByPriority) before it divides.
        [Fact]
        public void TwoDivisionLinesApartByLessThanTheTolerance_AreKeptOnce()
        {
            var lines = new List<SplittingCurve>
            {
                new SplittingCurve(Line.CreateBound(new XYZ(0, 0, 4), new XYZ(4, 0, 4))),
                new SplittingCurve(Line.CreateBound(new XYZ(0, 0, 4.00005), new XYZ(4, 0, 4.00005))),
            };

            // The two lines lie 0.00005 apart in height, and SplittingCurveComparer must treat
            // them as equal so Distinct keeps one.
            Assert.Single(lines.Distinct(new SplittingCurveComparer()));
        }

        // The vertical division drops repeated cut lines (PartSplitter) before it divides the part.
        [Fact]
        public void TwoCutLinesWhoseEndsRoundApart_AreDividedByOnce()
        {
            // The start heights differ by only 2e-8 but fall either side of 4.00005. Rounded to
            // four places they become 4.0000 and 4.0001, yet GetDivisionCurves must keep one
            // curve.
            var lines = new List<SplittingCurve>
            {
                new SplittingCurve(Line.CreateBound(new XYZ(1, 0, 4.00004999), new XYZ(1, 0, 9))),
                new SplittingCurve(Line.CreateBound(new XYZ(1, 0, 4.00005001), new XYZ(1, 0, 9))),
            };

            Assert.Single(ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.PartSplitter.GetDivisionCurves(lines));
        }

        // The part splitting keeps the division lines that start within a part's width (PartSplitter), wherever in it.
        [Fact]
        public void APointOffTheMiddleOfAPartsWidth_LiesBetweenItsBounds_AndOnePastThemDoesNot()
        {
            var bounds = new TwoBoundingPlanes(Plane.CreateByNormalAndOrigin(XYZ.BasisX, XYZ.Zero), Plane.CreateByNormalAndOrigin(XYZ.BasisX, new XYZ(4, 0, 0)));

            // x 1 lies between the planes at 0 and 4 but off the middle at 2. x 5 is one past the
            // plane at 4.
            Assert.True(bounds.IsPointBetweenBounds(new XYZ(1, 0, 5)));
            Assert.False(bounds.IsPointBetweenBounds(new XYZ(5, 0, 5)));
        }

        // Apply Sheathing splits a sheathing that lies in the core, outside the structure, by the frame of the type's structural layer.
        [Fact]
        public void ASheathingInTheCoreOutsideTheStructure_IsSplitByTheStructuresFrame()
        {
            var doc = new Document();
            var type = new WallType();
            // Layer 0 is a 0.05 substrate for the sheathing, and layer 1 is the 0.5 structure. The
            // wall width below, 0.55, is their sum.
            type.SetCompoundStructure(new Autodesk.Revit.DB.CompoundStructure(new List<CompoundStructureLayer> { new CompoundStructureLayer(0.05, MaterialFunctionAssignment.Substrate, ElementId.InvalidElementId),
                new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId) }, 0, 1));
            doc.AddElement(type);
            var wall = new Wall { Category = new Category(BuiltInCategory.OST_Walls), Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))), Width = 0.55, Height = 8 };
            wall.ChangeTypeId(type.Id);
            doc.AddElement(wall);
            var layers = HostObjectProfileUtilities.GetAllLayers(wall);
            // Framing the structural layer, layers[1], gives the frame that the sheathing should
            // be split by. The out results are not needed.
            FramedWall.Frame(doc, wall, layers[1], Transform.Identity, out _, out _, out _);

            // layers[0] is the substrate sheathing whose parts are to be split.
            var splitBy = SheatingPartManagerBase.FindFramesToSplitBy(new FramingHost(wall), layers, layers[0]);

            // Exactly one frame must be found. Because it was built in the structure layer, it is
            // flagged as not lying in the parts' layer.
            Assert.False(Assert.Single(splitBy).FrameIsInSameLayerAsParts);
        }
    }
}
