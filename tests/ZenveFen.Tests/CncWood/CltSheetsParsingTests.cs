using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Tests.CncWood
{
    /// <summary>
    /// Two CLT sheets of a wall frame (X right, Y up, Z front), 0.5 thick, parsed as the CLT
    /// machine parses them: the right one 4 by 3 with a 1 by 1 window, the left one 2 by 3.
    /// </summary>
    public class CltSheetsParsingTests
    {
        [Fact]
        public void SheetsAreParsedInTheirOwnAxesAndOrderedLeftToRight()
        {
            var document = new Document();
            var docH = new DocumentContainer(new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(document) });
            CurveLoop Loop(params double[] xy)
            {
                var points = Enumerable.Range(0, xy.Length / 2).Select(i => new XYZ(xy[2 * i], xy[2 * i + 1], 0)).ToList();
                return CurveLoop.Create(points.Select((p, i) => (Curve)Line.CreateBound(p, points[(i + 1) % points.Count])).ToList());
            }
            Part Sheet(params CurveLoop[] loops)
            {
                var part = new Part();
                part.SetGeometry(GeometryCreationUtilities.CreateExtrusionGeometry(loops.ToList(), XYZ.BasisZ, 0.5));
                document.AddElement(part);
                return part;
            }
            var withWindow = Sheet(Loop(2, 0, 6, 0, 6, 3, 2, 3), Loop(3, 1, 3, 2, 4, 2, 4, 1));
            var plain = Sheet(Loop(0, 0, 2, 0, 2, 3, 0, 3));
            var frameVectors = FrameVectors.Create(XYZ.BasisZ, XYZ.BasisX, XYZ.BasisY);
            var frame = new CncFrame { HostElement = new Wall(), DocH = docH, FrameVectors = frameVectors };
            var host = new ParsedHost
            {
                DocH = docH, Frame = frame, FrameVectors = frameVectors,
                BP = BoundingPlanes.Create(new List<XYZ> { XYZ.Zero, new XYZ(6, 3, 0.5) }, frameVectors)
            };
            var layer = new FrameLayerM { LayerParts = new List<Part> { withWindow, plain }, PE = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, 0.5)) };
            var config = new FrameAnalyzerConfiguration(docH, false) { ExportConfig = new ExportConfiguration() };
            var provider = new LayerParsedSheatsWithCutsProvider(docH, config,
                new PartParserProvider(docH, BoundingPlanes.SetStartPlaneAsLeft, new CutsPrecollector(docH, true),
                    HundeggerCutsParser.CreateHundeggerCutsParser(docH, CncType.CltMachine), new PositionVectorsAppliedTransformCalculatorXYZ(), true),
                new PanelBoundaryPointsCalculatorByFrame());

            var sheets = provider.Provide(new BeamsLayerAnalyzerArgs(host, layer)).ToList();

            Assert.Equal(new[] { plain, withWindow }, sheets.Select(s => (Part)s.E));
            Assert.Equal(4, sheets[1].L_by_Solids, 6);
            Assert.Equal(0.5, sheets[1].W_by_Solids, 6);
            Assert.Equal(3, sheets[1].H_by_Solids, 6);
            Assert.Same(sheets[1].BP.Left, sheets[1].BP.StartPlaneForDistance);
            Assert.Single(sheets[1].ProfileContour.InnerClosedLoops);
            Assert.Empty(sheets[0].ProfileContour.InnerClosedLoops);
        }
    }
}
