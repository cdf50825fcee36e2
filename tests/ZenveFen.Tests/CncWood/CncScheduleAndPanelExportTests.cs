using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Xunit;
using ZenveFen.CncWood.BuisnessLogic.Export;
using ZenveFen.CncWood.Service.Frame;
using ZenveFen.CncWood.Service.Frame.CncFrameCreator;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Tests.Utilities;
using static ZenveFen.Tests.CncWood.CncExportJobTests;
using static ZenveFen.Tests.SortAndCope.StandInFraming;

namespace ZenveFen.Tests.CncWood
{
    /// <summary>
    /// The schedule and panel exports as Core runs them once the licence is granted and the
    /// configuration chosen, on a stand-in project, reading the written file back.
    /// </summary>
    public class CncScheduleAndPanelExportTests : AppDataTestBase, IDisposable
    {
        private readonly string _projectFolder = Path.Combine(Path.GetTempPath(), "ZenveFenCncSchedule_" + Guid.NewGuid().ToString("N"));
        private readonly object _sawBefore = CoreSawType;

        public new void Dispose()
        {
            CoreSawType = _sawBefore;
            if (Directory.Exists(_projectFolder)) Directory.Delete(_projectFolder, true);
            base.Dispose();
        }

        /// <summary>The project with a wall (10 ft long, 8 ft high, of one 0.5 ft structure layer, configured as the tool's defaults give) made into a part.</summary>
        private Document ProjectWithWallPart(out Wall wall)
        {
            Document document = Project(_projectFolder);
            var type = new WallType();
            type.SetCompoundStructure(new Autodesk.Revit.DB.CompoundStructure(new[] { new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId) }, 0, 0));
            document.AddElement(type);
            new HostObjectAttrbutesAndLayerInfo(type).PersistOn(type);
            wall = new Wall { Category = new Category(BuiltInCategory.OST_Walls), Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))), Width = 0.5, Height = 8 };
            wall.ChangeTypeId(type.Id);
            document.AddElement(wall);
            PartUtils.CreateParts(document, new List<ElementId> { wall.Id });
            return document;
        }

        /// <summary>
        /// Core's work for an export of framed hosts (FrameCncExporterByConfigInHost.Export, one configuration
        /// chosen for all): its steps but the choice and the reports of members left out, which are WPF.
        /// </summary>
        private static Result ExportHosts(DocumentContainer docH, HostType hostType, CncType saw)
        {
            CoreSawType = saw;
            GLOBAL_STATE.InitFrameHostType(hostType);
            var exporter = new FrameCncExporterByConfigInHost(docH, hostType, false, null, saw == CncType.WEINMANN_WUP);
            object Step(string name, params object[] args) =>
                typeof(FrameCncExporterByConfigInHost).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(exporter, args);
            var frames = CncFrameUtils.CreateFrameDataProvider<WallAndFrames>(docH, hostType, true, false).Provide(docH);
            var framesForExport = new WallAndFrameCncFrameCreatorByConfigNameInFrame(StructuralMaterialType.Wood, TotalFrameHelperUtils.GetFrameWoodenNonEmptyMembers,
                    FramingHostUtils.GetLayerParts, CncFrameUtils.CreateStructuralWoodenConnectorsProviderFactory())
                .CreateCncFrameStructure(docH, (List<WallAndFramesWithConfig>)Step("CollectConfigsForFrames", ViewModelResult.Ok, frames));
            framesForExport = (List<CncFrame>)Step("FilterOutFrameLayers", Step("OrderFrameHost", framesForExport));
            if (saw == CncType.WEINMANN_WUP) Step("CollectConfigsForParts", framesForExport);
            var analysed = (List<IParsedHost>)Step("AnalyzeFrames", framesForExport);
            return analysed.Count > 0 && exporter.CncFormat.FormatDataForPersistance(analysed) && exporter.CncFormat.PersistData() ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>The one BTLx file written: its parts' length, height and width (mm).</summary>
        private string[][] BtlxParts()
        {
            string file = Directory.GetFiles(_projectFolder, "*.btlx", SearchOption.AllDirectories).Single();
            return XDocument.Load(file).Descendants(XName.Get("Part", "http://www.design2machine.com"))
                .Select(p => new[] { "Length", "Height", "Width" }.Select(a => (string)p.Attribute(a)).ToArray()).ToArray();
        }

        [Fact]
        public void ExportSchedulePanels_WritesTheScheduledPartsToTheBtlxFile()
        {
            Document document = ProjectWithWallPart(out _);
            var schedule = new ViewSchedule();
            document.AddElement(schedule);
            document.ActiveView = schedule;
            var docH = new DocumentContainer(Open(document));

            Result result = WithTheListOfExportedFilesClosed(() => ExportPicked<View>(docH, HostType.ScheduleAsWallPanel, CncType.WEINMANN_BTLx));

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(new[] { new[] { "3048", "2438.4", "152.4" } }, BtlxParts());
        }

        [Fact]
        public void ExportCltPanel_WritesThePickedPartToTheBtlxFile()
        {
            Document document = ProjectWithWallPart(out _);
            UIApplication uiApp = Open(document);
            uiApp.ActiveUIDocument.Selection.AddPick(new Reference(new FilteredElementCollector(document).OfClass(typeof(Part)).First()));

            Result result = WithTheListOfExportedFilesClosed(() => ExportPicked<Element>(new DocumentContainer(uiApp), HostType.CltPanel, CncType.WEINMANN_BTLx));

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(new[] { new[] { "3048", "2438.4", "152.4" } }, BtlxParts());
        }
    
        [Fact]
        public void ExportHostCltPanels_WritesThePartOfTheSelectedWallToTheBtlxFile()
        {
            Document document = ProjectWithWallPart(out Wall wall);

            Result result = WithTheListOfExportedFilesClosed(() => ExportHosts(new DocumentContainer(OpenWithSelected(document, wall)), HostType.HostCltPanel, CncType.WEINMANN_BTLx));

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(new[] { new[] { "3048", "2438.4", "152.4" } }, BtlxParts());
        }
    }
}
