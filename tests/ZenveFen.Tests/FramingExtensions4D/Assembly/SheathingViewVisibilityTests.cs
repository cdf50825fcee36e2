using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Tests.Utilities;

namespace ZenveFen.Tests.FramingExtensions4D.Assembly
{
    [Collection(AppDomainSettingsCollection.Name)] // GLOBAL_STATE.FRAME_HOST_TYPE is shared by the run, as the CLT panel export tests' settings are
    public class SheathingViewVisibilityTests
    {
        // A sheathing (exterior), a structure and a second sheathing layer; each layer has its part.
        // The view of the second sheathing hides, with what its own layer's view hides, what the
        // view of the sheathing layer as the type's configuration sets it hides.
        [Fact]
        public void SecondSheathingView_HidesAlsoWhatTheConfiguredSheathingViewHides()
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame; // as a wall tool's start sets it (FramingCore)
            var doc = new Document();
            var type = new WallType();
            type.SetCompoundStructure(new Autodesk.Revit.DB.CompoundStructure(new List<CompoundStructureLayer>
            {
                new CompoundStructureLayer(0.05, MaterialFunctionAssignment.Substrate, ElementId.InvalidElementId),
                new CompoundStructureLayer(0.3, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId),
                new CompoundStructureLayer(0.05, MaterialFunctionAssignment.Substrate, ElementId.InvalidElementId),
            }, 1, 1));
            doc.AddElement(type);
            var config = new HostObjectAttrbutesAndLayerInfo(type);
            config.LayerInfo.Last().FramingLayerType = FrameLayerType.Sheeting2;
            config.PersistOn(type);
            var wall = new Wall { Category = new Category(BuiltInCategory.OST_Walls), Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))), Width = 0.4, Height = 8 };
            wall.ChangeTypeId(type.Id);
            doc.AddElement(wall);
            FramingElementJobsTests.InTransaction(doc, () => { PartUtils.CreateParts(doc, new List<ElementId> { wall.Id }); return Autodesk.Revit.UI.Result.Succeeded; });
            var parts = PartUtils.GetAssociatedParts(doc, wall.Id, false, false).Select(doc.GetElement).ToList();

            var hidden = new AssemblyViewLayerVisibility(new WallAndFrames(wall), null).GetElementsToHide(
                new AssemblyViewConfigItem { AssemblieViewType = RevitAssemblyViewType.ElevationFront, LayerType = FrameLayerType.Sheeting2 });

            Assert.Equal(2, hidden.Count);
            Assert.Equal(2, hidden.Select(e => e.Id).Distinct().Intersect(parts.Select(p => p.Id)).Count());
        }
    }
}
