using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Xunit;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.Revit.Extentions.BID.WallJoins.Enums;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins;

namespace ZenveFen.Tests.FramingExtensions4D
{
    public class LayerJoinTests
    {
        // Both walls: finish outside, a substrate and a structure layer in the core, finish inside.
        private static Wall NewWall(Document doc, ElementId typeId, XYZ start, XYZ end)
        {
            var wall = new Wall { Location = new LocationCurve(Line.CreateBound(start, end)) };
            wall.ChangeTypeId(typeId);
            doc.AddElement(wall);
            return wall;
        }

        [Theory]
        // A wall meeting the through wall on its exterior side faces its finish, then its substrate.
        [InlineData(true, MaterialFunctionAssignment.Structure, MaterialFunctionAssignment.Structure)]
        [InlineData(true, MaterialFunctionAssignment.Substrate, MaterialFunctionAssignment.Substrate)]
        // From the interior side the structure comes before the substrate.
        [InlineData(false, MaterialFunctionAssignment.Substrate, MaterialFunctionAssignment.Structure)]
        public void AtAButtJoint_ACoreLayerRunsThroughTheOtherWallsFinishAndLowerLayers_AndStopsAtItsFirstOfEqualOrHigherPriority(
            bool fromExteriorSide, MaterialFunctionAssignment layer, MaterialFunctionAssignment stopsAt)
        {
            var doc = new Document();
            var type = new WallType();
            type.SetCompoundStructure(new Autodesk.Revit.DB.CompoundStructure(new List<CompoundStructureLayer>
            {
                new CompoundStructureLayer(0.05, MaterialFunctionAssignment.Finish2, ElementId.InvalidElementId),
                new CompoundStructureLayer(0.1, MaterialFunctionAssignment.Substrate, ElementId.InvalidElementId),
                new CompoundStructureLayer(0.3, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId),
                new CompoundStructureLayer(0.05, MaterialFunctionAssignment.Finish1, ElementId.InvalidElementId),
            }, 1, 2));
            ElementId typeId = doc.AddElement(type);
            // The through wall runs along X; its exterior faces +Y.
            Wall through = NewWall(doc, typeId, XYZ.Zero, new XYZ(10, 0, 0));
            double side = fromExteriorSide ? 1 : -1;
            Wall butting = NewWall(doc, typeId, new XYZ(5, 5 * side, 0), new XYZ(5, 0.25 * side, 0));
            var buttingLayer = HostObjectProfileUtilities.GetAllLayers(butting).Find(x => x.Layer.Function == layer);

            var stop = LayerByPriorityJoinerTableImplementation.GetConnectedLayer(buttingLayer, butting, through,
                new XYZ(0, -side, 0), XYZ.BasisX, false);

            Assert.NotNull(stop);
            Assert.Equal(stopsAt, stop.Layer.Function);
            Assert.True(stop.IsInCoreBoundary);
        }

        // A finish, a structure in the core and a finish.
        private static WallType FinishStructureFinishType(Document doc)
        {
            var type = new WallType();
            type.SetCompoundStructure(new Autodesk.Revit.DB.CompoundStructure(new List<CompoundStructureLayer>
            {
                new CompoundStructureLayer(0.05, MaterialFunctionAssignment.Finish2, ElementId.InvalidElementId),
                new CompoundStructureLayer(0.3, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId),
                new CompoundStructureLayer(0.05, MaterialFunctionAssignment.Finish1, ElementId.InvalidElementId),
            }, 1, 1));
            doc.AddElement(type);
            return type;
        }

        // A frame layer meeting a T-joining wall across layers configured as of no kind (NONE) may be
        // joined without a split, as across sheathing and siding layers.
        [Fact]
        public void TJoinWithGap_PassesLayersOfNoKind_ToTheFrameLayer()
        {
            var doc = new Document();
            WallType type = FinishStructureFinishType(doc);
            ElementId typeId = type.Id;
            var config = new HostObjectAttrbutesAndLayerInfo(type);
            config.LayerInfo.FindAll(l => l.FramingLayerType == FrameLayerType.Siding).ForEach(l => l.FramingLayerType = FrameLayerType.NONE);
            config.PersistOn(type);
            Wall wall = NewWall(doc, typeId, XYZ.Zero, new XYZ(10, 0, 0));
            Wall tWall = NewWall(doc, typeId, new XYZ(5, 5, 0), new XYZ(5, 0.25, 0));
            var frameLayer = HostObjectProfileUtilities.GetAllLayers(wall).Find(x => x.Layer.Function == MaterialFunctionAssignment.Structure);

            Assert.True(LayerJoinUtilities.IsTjoinNeededForTwithGap(wall, tWall, frameLayer, new WallAndInteger(tWall, 0), XYZ.BasisZ));
        }

        // A wall ending at an angle on the middle of another (a T join, not at 90°).
        [Fact]
        public void AWallEndingSlantedOnAnotherWallsMiddle_StopsItsStructureAtTheOtherWallsStructure()
        {
            var doc = new Document();
            ElementId typeId = FinishStructureFinishType(doc).Id;
            Wall through = NewWall(doc, typeId, XYZ.Zero, new XYZ(10, 0, 0));
            Wall slanted = NewWall(doc, typeId, new XYZ(8, 5, 0), new XYZ(5, 0, 0));
            var layer = HostObjectProfileUtilities.GetAllLayers(slanted).Find(x => x.Layer.Function == MaterialFunctionAssignment.Structure);
            var join = new WallJoinInfo(slanted, through, WallConnectionType.WallCenterLine, WallJoinType.T, WallJoinType.F, WallJoinType.T, 1, 0);

            XYZ point = join.CalculateCoreToCorePoint(new HostObjectProfileInLayer(new FramingHost(slanted), layer), false, out _, out _);

            Assert.NotNull(point);
            // On the slanted wall's line, where its structure's near corner meets the other's face (y = 0.15).
            Assert.Equal(0.15 + 0.15 * 3 / Math.Sqrt(34), point.Y, 6);
            Assert.Equal(5 + point.Y * 3 / 5, point.X, 6);
        }
    }
}
