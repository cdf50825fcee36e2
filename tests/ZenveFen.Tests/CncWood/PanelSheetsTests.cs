using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BTLxXml;
using Xunit;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btlx;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.MachineCutsParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Utilities.SerializationUtils;
using ZenveFen.Tests.Utilities;

namespace ZenveFen.Tests.CncWood
{
    /// <summary>
    /// Sheets of a layer lying in the XY plane, their front towards Z, in a frame that runs X right
    /// and Y up: the layer's contour as the panel analyzer reads it, the sheets as the CLT machine
    /// parses them, and the BTLx file that they are written to.
    /// </summary>
    public class PanelSheetsTests : CncExportTestBase
    {
        private readonly Document _document = new Document();
        private readonly DocumentContainer _docH;

        public PanelSheetsTests()
        {
            _docH = new DocumentContainer(new UIApplication(new Application()) { ActiveUIDocument = new UIDocument(_document) });
        }

        private static CurveLoop Loop(params double[] xy)
        {
            var points = Enumerable.Range(0, xy.Length / 2).Select(i => new XYZ(xy[2 * i], xy[2 * i + 1], 0)).ToList();
            return CurveLoop.Create(points.Select((p, i) => (Curve)Line.CreateBound(p, points[(i + 1) % points.Count])).ToList());
        }

        // A sheet of the outline (and openings), from z 0 to the thickness.
        private Part Sheet(double thickness, params CurveLoop[] loops)
        {
            var part = new Part();
            part.SetGeometry(GeometryCreationUtilities.CreateExtrusionGeometry(loops.ToList(), XYZ.BasisZ, thickness));
            _document.AddElement(part);
            return part;
        }

        // Two sheets 1 thick side by side, the second with a notch cut from its top right corner.
        [Fact]
        public void JoinedSheetsMakeOneMainContourSplitBySidesWithTheNotchApart()
        {
            var layer = new FrameLayerM
            {
                LayerParts = new List<Part> { Sheet(1, Loop(0, 0, 4, 0, 4, 3, 0, 3)), Sheet(1, Loop(4, 0, 6, 0, 6, 2, 5, 2, 5, 3, 4, 3)) },
                PI = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, 1))
            };
            var frame = new CncFrame { HostElement = new View(), DocH = _docH };
            var host = new ParsedHost { DocH = _docH, Frame = frame, BP = BoundingPlanes.Create(new List<XYZ> { XYZ.Zero, new XYZ(6, 3, 1) }, frame.FrameVectors) };

            var parsed = (ParsedLayerPaneling)new PanelLayerAnalyzer { DocH = _docH, BoundaryPointsCalculator = new PanelBoundaryPointsCalculatorByFrame() }
                .Analyze(host, layer, new FrameAnalyzerConfiguration(_docH, false));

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

        // Two CLT sheets 0.5 thick: the right one 4 by 3 with a 1 by 1 window, the left one 2 by 3.
        [Fact]
        public void CltSheetsAreParsedInTheirOwnAxesAndOrderedLeftToRight()
        {
            var withWindow = Sheet(0.5, Loop(2, 0, 6, 0, 6, 3, 2, 3), Loop(3, 1, 3, 2, 4, 2, 4, 1));
            var plain = Sheet(0.5, Loop(0, 0, 2, 0, 2, 3, 0, 3));
            var frameVectors = FrameVectors.Create(XYZ.BasisZ, XYZ.BasisX, XYZ.BasisY);
            var host = new ParsedHost
            {
                DocH = _docH, Frame = new CncFrame { HostElement = new Wall(), DocH = _docH, FrameVectors = frameVectors }, FrameVectors = frameVectors,
                BP = BoundingPlanes.Create(new List<XYZ> { XYZ.Zero, new XYZ(6, 3, 0.5) }, frameVectors)
            };
            var layer = new FrameLayerM { LayerParts = new List<Part> { withWindow, plain }, PE = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, 0.5)) };
            var config = new FrameAnalyzerConfiguration(_docH, false) { ExportConfig = new ExportConfiguration() };
            var provider = new LayerParsedSheatsWithCutsProvider(_docH, config,
                new PartParserProvider(_docH, BoundingPlanes.SetStartPlaneAsLeft, new CutsPrecollector(_docH, true),
                    HundeggerCutsParser.CreateHundeggerCutsParser(_docH, CncType.CltMachine), new PositionVectorsAppliedTransformCalculatorXYZ(), true),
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

        // The sheets of a schedule's panels (the frame hosted by the view) take their directions from each part's host:
        // of a part that no host was divided into, the layer's sheets fail rather than come without it.
        [Fact]
        public void ScheduleSheetsOfAPartWithoutHost_Fail()
        {
            var frameVectors = FrameVectors.Create(XYZ.BasisZ, XYZ.BasisX, XYZ.BasisY);
            var host = new ParsedHost
            {
                DocH = _docH, Frame = new CncFrame { HostElement = new View(), DocH = _docH, FrameVectors = frameVectors }, FrameVectors = frameVectors,
                BP = BoundingPlanes.Create(new List<XYZ> { XYZ.Zero, new XYZ(2, 3, 0.5) }, frameVectors)
            };
            var layer = new FrameLayerM { LayerParts = new List<Part> { Sheet(0.5, Loop(0, 0, 2, 0, 2, 3, 0, 3)) }, PE = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, 0.5)) };
            var config = new FrameAnalyzerConfiguration(_docH, false) { ExportConfig = new ExportConfiguration() };
            var provider = new LayerParsedSheatsWithCutsProvider(_docH, config,
                new PartParserProvider(_docH, BoundingPlanes.SetStartPlaneAsLeft, new CutsPrecollector(_docH, true),
                    HundeggerCutsParser.CreateHundeggerCutsParser(_docH, CncType.CltMachine), new PositionVectorsAppliedTransformCalculatorXYZ(), true),
                new PanelBoundaryPointsCalculatorByFrame());

            Assert.ThrowsAny<System.Exception>(() => provider.Provide(new BeamsLayerAnalyzerArgs(host, layer)).ToList());
        }

        // The reference that places a sheet's BTLx part in its composite layer, of a part not yet placed (no transformation):
        // it fails, where the part was left without its reference in the layer.
        [Fact]
        public void LayerReferenceOfAPartWithoutTransformation_Fails()
        {
            var provider = new PartAsLayerReferenceProvider(_docH, new PointByFrameBoundigPlanesProviderBTLx(_docH));

            Assert.ThrowsAny<System.Exception>(() => provider.Provide(new PartAsLayerReferenceProviderArgs(new ParsedHost(), null, new CompositeLayerType(), new BTLxXml.PartType())));
        }

        // The cut of a sheet 4 by 3 with a 1 by 1 window through it, its cuts analysed by the machine's parsers.
        private ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.ICut WindowCut(CutsPrecollector precollector,
            ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.ChainedCutsParser parser)
        {
            var sheet = Sheet(0.5, Loop(0, 0, 4, 0, 4, 3, 0, 3), Loop(1, 1, 1, 2, 2, 2, 2, 1));
            var frameVectors = FrameVectors.Create(XYZ.BasisZ, XYZ.BasisX, XYZ.BasisY);
            var host = new ParsedHost
            {
                DocH = _docH, Frame = new CncFrame { HostElement = new Wall(), DocH = _docH, FrameVectors = frameVectors }, FrameVectors = frameVectors,
                BP = BoundingPlanes.Create(new List<XYZ> { XYZ.Zero, new XYZ(4, 3, 0.5) }, frameVectors)
            };
            var layer = new FrameLayerM { LayerParts = new List<Part> { sheet }, PE = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, 0.5)) };
            var config = new FrameAnalyzerConfiguration(_docH, false) { ExportConfig = new ExportConfiguration() };
            config.ExportConfig.FrameElementsConfig.AnalysePanelContourForCuts = true;
            var provider = new LayerParsedSheatsWithCutsProvider(_docH, config,
                new PartParserProvider(_docH, BoundingPlanes.SetStartPlaneAsLeft, precollector, parser, null, false), new PanelBoundaryPointsCalculatorByFrame());
            return Assert.Single(Assert.Single(provider.Provide(new BeamsLayerAnalyzerArgs(host, layer))).Cuts);
        }

        // The window is the rectangular hole that the BVX exporter writes as a pocket.
        [Fact]
        public void CltSheetWindowIsARectangularHole()
        {
            var cut = WindowCut(new CutsPrecollector(_docH, true), HundeggerCutsParser.CreateHundeggerCutsParser(_docH, CncType.CltMachine));

            Assert.Equal(ZenveFen.GeometryAnalyzer.Enums.CutType.RectangularHole, cut.Type);
            Assert.Equal(1, cut.DistanceFromStart1, 6);
        }

        // The layered BTLx frame's sheets are parsed with the beams' precollector (CncFrameUtils).
        [Fact]
        public void BtlxSheetWindowIsAHousingRect()
        {
            var cut = WindowCut(new CutsPrecollector(_docH), BTLXCutsParser.CreateBTLXCutsParserForSheats(_docH, CncType.WEINMANN_BTLx));

            Assert.Equal(ZenveFen.GeometryAnalyzer.Enums.CutType.HousingRect, cut.Type);
        }

        // The BTLx machine's file of a wall's sheathing layer: two sheets written as its parts,
        // and read back as the machine reads the file.
        [Fact]
        public void SheathingSheetsAreWrittenToTheBtlxFileAsItsParts()
        {
            _document.PathName = Path.Combine(_projectFolder, "project.rvt");
            var sheets = new List<Part> { Sheet(0.5, Loop(0, 0, 2, 0, 2, 3, 0, 3)), Sheet(0.5, Loop(2, 0, 6, 0, 6, 3, 2, 3), Loop(3, 1, 3, 2, 4, 2, 4, 1)) };
            var frameVectors = FrameVectors.Create(XYZ.BasisZ, XYZ.BasisX, XYZ.BasisY);
            var config = new FrameAnalyzerConfiguration(_docH, false) { ExportConfig = new ExportConfiguration() };
            var host = new ParsedHost
            {
                DocH = _docH, FrameVectors = frameVectors, BP = BoundingPlanes.Create(new List<XYZ> { XYZ.Zero, new XYZ(6, 3, 0.5) }, frameVectors),
                Frame = new CncFrame { HostElement = new Wall(), DocH = _docH, FrameVectors = frameVectors, FrameAnalyzerConfig = config }
            };
            var layer = new FrameLayerM { LayerParts = sheets, PE = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, 0.5)) };
            var provider = new LayerParsedSheatsWithCutsProvider(_docH, config,
                new PartParserProvider(_docH, BoundingPlanes.SetStartPlaneAsLeft, new CutsPrecollector(_docH, true),
                    BTLXCutsParser.CreateBTLXCutsParserForSheats(_docH, CncType.WEINMANN_BTLx), new PositionVectorsAppliedTransformCalculatorXYZ(), true),
                new PanelBoundaryPointsCalculatorByFrame());
            host.ParsedLayers.Add(new ParsedLayerPaneling { LayerIndex = 1, Layers = new List<FrameLayerM> { layer }, Sheets = provider.Provide(new BeamsLayerAnalyzerArgs(host, layer)).ToList() });
            // The saw that the export runs for (Core, internal to the exporter, holds it).
            CoreSawType = CncType.WEINMANN_BTLx;
            ICncFormat format = CncFormatUtils.CreateMachineCncDataFormat(CncType.WEINMANN_BTLx, HostType.WALL, _docH, false);
            Assert.True(format.FormatDataForPersistance(new List<IParsedHost> { host }));
            Assert.True(format.PersistData());

            string file = Assert.Single(Directory.GetFiles(_projectFolder, "*.btlx", SearchOption.AllDirectories));
            var read = (BTLx)Serializer.DeserializeXml(File.ReadAllText(file), typeof(BTLx), false);
            // 2 and 4 feet long, in millimetres.
            Assert.Equal(new[] { 609.6, 1219.2 }, read.Project.Parts.Part.Select(p => System.Math.Round(p.Length, 1)).OrderBy(l => l));
            Assert.All(read.Project.Parts.Part, p => Assert.Equal(StoreyType.wall, p.StoreyType));
        }
    }
}
