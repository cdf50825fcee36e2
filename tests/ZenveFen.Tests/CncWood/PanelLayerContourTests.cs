using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Tests.CncWood
{
    /// <summary>
    /// A sheathing layer of two sheets side by side in the XY plane (1 thick, the front at z 1), the
    /// second with a notch cut from its top right corner, hosted by a view (X right, Y up, Z front).
    /// </summary>
    public class PanelLayerContourTests
    {
        [Fact]
        public void JoinedSheetsMakeOneMainContourSplitBySidesWithTheNotchApart()
        {
            var document = new Document();
            var docH = new DocumentContainer(new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(document) });
            Part Sheet(params double[] xy)
            {
                var points = Enumerable.Range(0, xy.Length / 2).Select(i => new XYZ(xy[2 * i], xy[2 * i + 1], 0)).ToList();
                var part = new Part();
                part.SetGeometry(GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>
                    { CurveLoop.Create(points.Select((p, i) => (Curve)Line.CreateBound(p, points[(i + 1) % points.Count])).ToList()) }, XYZ.BasisZ, 1));
                document.AddElement(part);
                return part;
            }
            var layer = new FrameLayerM
            {
                LayerParts = new List<Part> { Sheet(0, 0, 4, 0, 4, 3, 0, 3), Sheet(4, 0, 6, 0, 6, 2, 5, 2, 5, 3, 4, 3) },
                PI = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, 1))
            };
            var frame = new CncFrame { HostElement = new View(), DocH = docH };
            var host = new ParsedHost
            {
                DocH = docH,
                Frame = frame,
                BP = BoundingPlanes.Create(new List<XYZ> { XYZ.Zero, new XYZ(6, 3, 1) }, frame.FrameVectors)
            };

            var parsed = (ParsedLayerPaneling)new PanelLayerAnalyzer { DocH = docH, BoundaryPointsCalculator = new PanelBoundaryPointsCalculatorByFrame() }
                .Analyze(host, layer, new FrameAnalyzerConfiguration(docH, false));

            Assert.Equal(2, parsed.Sheets.Count);
            var contour = Assert.Single(parsed.PanelingContours);
            Assert.Same(contour, parsed.LayerMainContour);
            Assert.Equal(6, contour.BottomSideWithoutInnerCotourLoops.Sum(c => c.Length), 6);
            Assert.Equal(3, contour.LeftSideWithoutInnerCotourLoops.Sum(c => c.Length), 6);
            Assert.Equal(2, contour.RightSideWithoutInnerCotourLoops.Sum(c => c.Length), 6);
            Assert.Equal(5, contour.TopSideWithoutInnerCotourLoops.Sum(c => c.Length), 6);
            var notch = Assert.Single(contour.InnerContourCurves);
            Assert.Equal(2, notch.Sum(c => c.Length), 6);
            Assert.Equal(7, contour.TopSide.Sum(c => c.Length), 6);
            Assert.Empty(contour.InnerLoops);
        }
    }
}
