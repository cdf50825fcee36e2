/*
 * Tests CompoundStructureLayerInfo: the exterior and interior curves offset from a layer's centre
 * curve, and the eight-layer placeholder stack built for curtain walls with and without a wall. It
 * also checks how placeholder material ids mark virtual layers, what EqualsTo compares, and how
 * GetMaterialName resolves a layer's material. The curtain wall test replaces two static callbacks
 * and sets them back to null in a finally block, because those callbacks are shared by every user
 * of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Geometry;

namespace ZenveFen.Tests.CompoundStructure
{
    public class CompoundStructureLayerInfoTests
    {
        /// <summary>
        /// Dummy and External are the placeholder material id lists the class recognises; the tests
        /// index into them instead of writing literal ids.
        /// </summary>
        private static readonly List<int> Dummy = CompoundStructureLayerInfo.DummyLayerMaterialIds;
        private static readonly List<int> External = CompoundStructureLayerInfo.DummyExternalLayersMaterialIds;

        /// <summary>
        /// A layer without a centre curve whose remaining constructor arguments are fixed, so only
        /// function, material and width vary between calls.
        /// </summary>
        private static CompoundStructureLayerInfo Info(MaterialFunctionAssignment function, int materialId, double width = 0.1) =>
            new CompoundStructureLayerInfo(new CompoundStructureLayer(width, function, new ElementId(materialId)), null, 1, 0.4, false, false);

        private static Wall WallAlongX()
        {
            return new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) };
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EdgeCurves_LieHalfTheLayerWidthOutsideAndInsideTowardsTheWallOrientation(bool curved)
        {
            // The offsets are checked on both a straight and a quarter-arc centre curve.
            Curve centre = curved
                ? Arc.Create(XYZ.Zero, 10, 0, Math.PI / 2, XYZ.BasisX, XYZ.BasisY)
                : (Curve)Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0));
            var wall = new Wall { Location = new LocationCurve(centre) };
            var info = new CompoundStructureLayerInfo(
                new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId),
                wall.GetLocationCurveCurve(), 0.5, 0.25, true, false);

            var exterior = info.GetExteriorCurve(wall.Orientation);
            var interior = info.GetInteriorCurve(wall.Orientation);

            foreach (var t in new[] { 0, 0.5, 1 })
            {
                // The exterior side at this point, as the wall orientation gives it at the middle.
                var side = XYZ.BasisZ.CrossProduct(centre.ComputeDerivatives(t, true).BasisX).Normalize();
                // At t 0 on the straight line the tangent is BasisX, and BasisZ × BasisX gives
                // BasisY, so the exterior point is (0, 0.25, 0) and the interior point is (0,
                // -0.25, 0).
                Assert.True(exterior.Evaluate(t, true).IsAlmostEqualTo(centre.Evaluate(t, true) + side * 0.25));
                Assert.True(interior.Evaluate(t, true).IsAlmostEqualTo(centre.Evaluate(t, true) - side * 0.25));
            }
            // With no layer, GetExteriorCurve returns null instead of a curve.
            Assert.Null(new CompoundStructureLayerInfo(null, centre, 0.5, 0, true, false).GetExteriorCurve(wall.Orientation));
        }

        [Fact]
        public void CurtainWallStack_WithoutAWall_HoldsTheEightFunctionsInOrderWithOnlyTheStructureInTheCore()
        {
            // With neither a type nor a wall, the stack is built without centre curves.
            var layers = CompoundStructureLayerInfo.GetDummyCurtainWallCompoundStructureLayerInfo(null, null);

            Assert.Equal(new[]
            {
                MaterialFunctionAssignment.Finish2, MaterialFunctionAssignment.Finish1, MaterialFunctionAssignment.Membrane,
                MaterialFunctionAssignment.Substrate, MaterialFunctionAssignment.Insulation, MaterialFunctionAssignment.Structure,
                MaterialFunctionAssignment.Finish1, MaterialFunctionAssignment.Finish2
            }, layers.Select(l => l.Layer.Function).ToArray());
            Assert.Equal(Enumerable.Range(0, 8), layers.Select(l => l.LayerIndexByLayer));
            // Only index 5, the Structure layer, is both inside the core boundary and marked
            // structural there.
            Assert.Equal(new[] { 5 }, Enumerable.Range(0, 8).Where(i => layers[i].IsInCoreBoundary && layers[i].IsStructuralMaterialIndexInCoreBoundary));
            // Seven of the eight layers count as exterior from the core.
            Assert.Equal(7, layers.Count(l => l.IsExteriorFromCore));
            // Each layer gets its own placeholder material: eight distinct ids, all recognised as
            // curtain wall placeholders.
            Assert.Equal(8, layers.Select(l => l.Layer.MaterialId.IntegerValue).Distinct().Count());
            Assert.All(layers, l => Assert.True(CompoundStructureLayerInfo.IsDummyCurtainWallLayerMaterialId(l.Layer.MaterialId)));
            Assert.All(layers, l => Assert.Null(l.CenterCurve));
        }

        [Theory]
        [InlineData(false, 3)]
        [InlineData(true, 5)]
        public void CurtainWallStack_OnAWall_LaysTheLayersSideBySideAroundTheCentredOne(bool centreThroughCore, int centred)
        {
            // The width of each layer, by its placeholder material.
            var widths = new Dictionary<int, double>
            {
                { Dummy[4], 0.01 }, { Dummy[3], 0.02 }, { Dummy[6], 0.03 }, { Dummy[0], 0.4 },
                { Dummy[5], 0.05 }, { Dummy[1], 0.06 }, { Dummy[7], 0.07 }, { Dummy[2], 0.08 }
            };
            var wall = WallAlongX();
            // The width callback looks each layer up by material id, and the core callback decides
            // which layer the centre line passes through.
            CompoundStructureLayerInfo.GetLayerWidthForCurtainWallCallback = (w, l) => widths[l.Layer.MaterialId.IntegerValue];
            CompoundStructureLayerInfo.GetCurtainWallCenterLineGoesThroughCoreLayerCallback = t => centreThroughCore;
            try
            {
                var layers = CompoundStructureLayerInfo.GetDummyCurtainWallCompoundStructureLayerInfo(new WallType(), wall);

                var stackWidths = layers.Select(l => widths[l.Layer.MaterialId.IntegerValue]).ToList();
                // The wall runs along X through the origin, so the dot product with Orientation is
                // each layer's centre distance from the wall line.
                var offsets = layers.Select(l => l.CenterCurve.GetEndPoint(0).DotProduct(wall.Orientation)).ToList();
                // The layer at offset 0 is index 3 when the centre line is not through the core,
                // and index 5, the Structure layer, when it is.
                Assert.Equal(0, offsets[centred], 9);
                // Neighbouring layers touch, with offsets falling as the index grows. For example,
                // widths 0.4 and 0.06 would put their centres 0.23 apart.
                for (int i = 0; i < 7; i++)
                    Assert.Equal((stackWidths[i] + stackWidths[i + 1]) / 2, offsets[i] - offsets[i + 1], 9);
                // The membrane keeps no width of its own.
                Assert.Equal(stackWidths.Select((w, i) => i == 2 ? 0 : w), layers.Select(l => l.Layer.Width));
                Assert.Equal(Enumerable.Range(0, 8), layers.Select(l => l.LayerIndexByLayer));
            }
            finally
            {
                // Resetting in finally keeps the replaced callbacks from leaking into other tests
                // when an assertion fails.
                CompoundStructureLayerInfo.GetLayerWidthForCurtainWallCallback = null;
                CompoundStructureLayerInfo.GetCurtainWallCenterLineGoesThroughCoreLayerCallback = null;
            }
        }

        [Fact]
        public void VirtualLayers_AreToldApartByTheirPlaceholderMaterial()
        {
            // External[0] marks an additional external virtual layer and External[1] an internal
            // one; a curtain placeholder id is not virtual at all.
            var external = Info(MaterialFunctionAssignment.Finish1, External[0]);
            var @internal = Info(MaterialFunctionAssignment.Finish1, External[1]);
            var curtain = Info(MaterialFunctionAssignment.Finish1, Dummy[0]);

            Assert.True(external.IsVirtualLayer() && external.IsAdditionalExternalVirtualLayer() && !external.IsAdditionalInternalVirtualLayer());
            Assert.True(@internal.IsVirtualLayer() && @internal.IsAdditionalInternalVirtualLayer() && !@internal.IsAdditionalExternalVirtualLayer());
            Assert.False(curtain.IsVirtualLayer() || curtain.IsAdditionalExternalVirtualLayer() || curtain.IsAdditionalInternalVirtualLayer());
            Assert.False(CompoundStructureLayerInfo.IsDummyCurtainWallLayerMaterialId(null));
            // An external virtual id is not a curtain placeholder, and a null id gives false.
            Assert.False(CompoundStructureLayerInfo.IsDummyCurtainWallLayerMaterialId(new ElementId(External[0])));
        }

        [Fact]
        public void EqualsTo_ComparesFunctionAndVirtualKindButNotWidthOrMaterial()
        {
            var layer = Info(MaterialFunctionAssignment.Insulation, 7, 0.1);

            // Different material (7 and 8) and width (0.1 and 0.3) still compare equal when the
            // function matches.
            Assert.True(layer.EqualsTo(Info(MaterialFunctionAssignment.Insulation, 8, 0.3)));
            Assert.False(layer.EqualsTo(Info(MaterialFunctionAssignment.Structure, 7, 0.1)));
            // Same function but a different virtual kind compares unequal.
            Assert.False(Info(MaterialFunctionAssignment.Finish1, External[0]).EqualsTo(Info(MaterialFunctionAssignment.Finish1, External[1])));
            Assert.False(layer.EqualsTo(null));
            Assert.False(layer.EqualsTo(new CompoundStructureLayerInfo(null, null, 1, 0, false, false)));
        }

        [Fact]
        public void GetMaterialName_IsTheMaterialsName_OrEmptyForAnyOtherElementOrNone()
        {
            var doc = new Document();
            ElementId timber = FramingExtensions4D.FramingElementJobsTests.InTransaction(doc, () => Material.Create(doc, "Timber"));
            var wall = WallAlongX();
            wall.Name = "Basic Wall";
            var wallId = doc.AddElement(wall);

            // Only an id of a Material yields a name. A wall's id, an id with no element, and a
            // layer of null all give an empty string.
            Assert.Equal("Timber", Info(MaterialFunctionAssignment.Structure, timber.IntegerValue).GetMaterialName(doc));
            Assert.Equal("", Info(MaterialFunctionAssignment.Structure, wallId.IntegerValue).GetMaterialName(doc));
            Assert.Equal("", Info(MaterialFunctionAssignment.Structure, 999).GetMaterialName(doc));
            Assert.Equal("", new CompoundStructureLayerInfo(null, null, 1, 0, false, false).GetMaterialName(doc));
        }
    }
}
