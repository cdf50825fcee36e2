using System.Collections.Generic;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>The record of the layers that a host keeps frames for, by which its frames are found again.</summary>
    public class FrameStorageTests
    {
        [Fact]
        public void TheLayersAWallKeepsFramesFor_AreReadBackAndFoundAsTheWallsLayers()
        {
            var doc = new Document();
            var type = new WallType();
            type.SetCompoundStructure(new Autodesk.Revit.DB.CompoundStructure(new[] { new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId) }, 0, 0));
            doc.AddElement(type);
            var wall = new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))), Width = 0.5 };
            wall.ChangeTypeId(type.Id);
            doc.AddElement(wall);
            CompoundStructureLayerInfo layer = HostObjectProfileUtilities.GetAllLayers(wall)[0];
            var kept = new LayerFrames();
            kept.FramedLayers.Add(new HostObjectLayerForConfig(doc, layer));
            var map = new Dictionary<string, string>();

            TotalFrameUtils.SaveLayerFramesToStringMap(map, kept);

            HostObjectLayerForConfig read = Assert.Single(TotalFrameUtils.GetLayerFramesInfo(map).FramedLayers);
            Assert.Equal(kept.FramedLayers[0].LayerKey, read.LayerKey);
            Assert.True(LayerComparer.IsEqual(doc, read, layer));
        }
    }
}
