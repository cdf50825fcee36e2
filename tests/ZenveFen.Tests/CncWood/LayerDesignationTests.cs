using System.Collections.Generic;
using Autodesk.Revit.DB;
using Xunit;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.CncWood;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.Frame.CncFrameDataProvider;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Tests.FramingExtensions4D;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.CncWood
{
    /// <summary>
    /// A layer's kind as the host type configuration sets it gives the same role in the parsed frame
    /// layer, the exported layer and the host layer of the WUP export.
    /// </summary>
    public class LayerDesignationTests
    {
        [Theory]
        [InlineData(FrameLayerType.Frame, LayerDesignationType.MainFrame)]
        [InlineData(FrameLayerType.SecondaryFrame, LayerDesignationType.SecondaryFrame)]
        [InlineData(FrameLayerType.Paneling, LayerDesignationType.Panel)]
        [InlineData(FrameLayerType.Nailer, LayerDesignationType.VerticalNailer)]
        [InlineData(FrameLayerType.Siding, LayerDesignationType.HorizontalSiding)]
        public void ConfiguredLayerType_GivesOneRole_InEachLayerModel(FrameLayerType configured, LayerDesignationType role)
        {
            var frameLayer = new FrameLayerM { ParentFrame = new CncFrame(), LayerTypeFromConfig = configured };
            var layer = new LayerM { ParsedHostLayer = new ParsedLayerFrame { Layers = new List<FrameLayerM> { frameLayer } } };

            Assert.Equal(role, frameLayer.DefineLayerType(true));
            Assert.Equal(role, layer.DefineLayerType(true));
            Assert.Equal(role, new HostLayer { LayerTypeFromConfig = configured }.LayerTypeByConfig);
        }

        // The exporter's pick of framed hosts takes a wall whose structure layer, configured with the
        // tool's default kind (Frame), has parts.
        [Fact]
        public void HostPick_TakesAWallWhoseFrameLayerHasParts()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out _, out _, out _);
            new HostObjectAttrbutesAndLayerInfo(wall.WallType).PersistOn(wall.WallType);
            FramingElementJobsTests.InTransaction(doc, () => { PartUtils.CreateParts(doc, new List<ElementId> { wall.Id }); return Autodesk.Revit.UI.Result.Succeeded; });

            Assert.True(new FrameHostObjectMainLayerIsPart(new DocumentContainer(StandInFraming.Open(doc))).AllowElement(wall));
        }
    }
}
