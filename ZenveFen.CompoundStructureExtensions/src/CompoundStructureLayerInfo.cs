using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenveFen.CompoundStructureExtensions.Classes
{
    public class CompoundStructureLayerInfo
    {
        /// <summary>
        /// Prefers the explicit LayerIndex and falls back to Layer.LayerId only while LayerIndex is
        /// still -1. Any exception thrown while reading the layer is swallowed, so LayerIndex is
        /// returned instead.
        /// </summary>
        [XmlIgnore]
        public int LayerIndexByLayer
        {
            get
            {
                try
                {
                    if (LayerIndex == -1 && Layer != null)
                        return Layer.LayerId;
                }
                catch
                {
                }
                return LayerIndex;
            }
        }
        public static Func<HostObject, CompoundStructureLayerInfo, double> GetLayerWidthForCurtainWallCallback = null;
        public static Func<HostObjAttributes, bool> GetCurtainWallCenterLineGoesThroughCoreLayerCallback = null;
        public string FrameLayerType = "";
        public bool IsInCoreBoundary { get; set; }
        public bool IsExteriorFromCore { get; set; }

        /// <summary>
        /// Get-only, so only the parameterised constructor can set it; after the parameterless
        /// constructor it stays false.
        /// </summary>
        public bool IsStructuralMaterialIndexInCoreBoundary { get; }
        [XmlIgnore]
        public CompoundStructureLayer Layer { get; set; }

        [XmlIgnore]
        public Curve CenterCurve { get; set; }
        /// <summary>
        /// WallThickness and the two distances are filled by the parameterised constructor, which
        /// derives the internal distance instead of taking it as an argument.
        /// </summary>
        public double WallThickness { get; set; }
        public double DistanceFromExternalToCenter { get; set; }
        public double DistanceFromInternalToCenter { get; set; }
        /// <summary>
        /// -1 means no explicit index has been given; LayerIndexByLayer relies on this value.
        /// </summary>
        [XmlIgnore]
        public int LayerIndex = -1;

        public CompoundStructureLayerInfo()
        {
        }

        /// <summary>
        /// The isPreCoreBoundary argument is stored in IsExteriorFromCore.
        /// </summary>
        public CompoundStructureLayerInfo(CompoundStructureLayer layer, Curve centerCurve, double wallWidth,
            double distanceFromExternal, bool isInCoreBoundary, bool isPreCoreBoundary, bool isStructuralMaterialIndexInCoreBoundary = false)
        {
            Layer = layer;
            CenterCurve = centerCurve;
            WallThickness = wallWidth;
            DistanceFromExternalToCenter = distanceFromExternal;
            // The two distances always add up to the wall width. For a 0.3 wide wall with
            // distanceFromExternal 0.1, the internal distance is 0.2.
            DistanceFromInternalToCenter = wallWidth - distanceFromExternal;
            IsInCoreBoundary = isInCoreBoundary;
            IsExteriorFromCore = isPreCoreBoundary;
            IsStructuralMaterialIndexInCoreBoundary = isStructuralMaterialIndexInCoreBoundary;
        }

        /// <summary>
        /// Returns an empty string rather than null in four cases: there is no layer, the material
        /// id is invalid, the element is not a Material, or the lookup throws.
        /// </summary>
        public string GetMaterialName(Document doc)
        {
            try
            {
                if (Layer != null && Layer.MaterialId != ElementId.InvalidElementId)
                {
                    var material = CollectorUtils.GetElement(doc, Layer.MaterialId) as Material;
                    if (material != null)
                        return material.Name;
                }
            }
            catch
            {
            }
            return "";
        }


        public static List<CompoundStructureLayerInfo> GetDummyCurtainWallCompoundStructureLayerInfo(WallType wt, Wall w)
        {
            var layerInfos = new List<CompoundStructureLayerInfo>();

            Curve wallCurve = null;
            Curve layer1Curve = null;
            Curve layer2Curve = null;
            Curve layer3Curve = null;
            Curve layer4Curve = null;
            Curve layer5Curve = null;
            Curve layer6Curve = null;
            Curve layer7Curve = null;
            Curve layer8Curve = null;
            XYZ wallNormal = null;

            const double thinWidth = 0 / 304.8;

            // The wall curve and normal are read only when a wall is given. The later offsetting
            // also requires a wall, so wallCurve and wallNormal are never used while null.
            if (w != null)
            {
                wallCurve = w.GetLocationCurveCurve();
                wallNormal = w.GetHostObjectNormal();
                layer1Curve = wallCurve;
                layer2Curve = wallCurve;
                layer3Curve = wallCurve;
                layer4Curve = wallCurve;
                layer5Curve = wallCurve;
                layer6Curve = wallCurve;
                layer7Curve = wallCurve;
                layer8Curve = wallCurve;
            }

            // First pass builds placeholder layers: zero-width, on the wall curve, with zero
            // distances, outside the core and flagged exterior from core. These are what the width
            // callback receives, and what is returned when the wall or the callback is missing.
            var layer1 = new CompoundStructureLayerInfo(
                new CompoundStructureLayer(
                        thinWidth,
                        MaterialFunctionAssignment.Finish2,
                        new ElementId(DummyLayerMaterialIds[4])),
                    layer1Curve, 0, 0, false, true, false);

            var layer2 = new CompoundStructureLayerInfo(
                new CompoundStructureLayer(
                    thinWidth,
                    MaterialFunctionAssignment.Finish1,
                    new ElementId(DummyLayerMaterialIds[3])),
                layer2Curve, 0, 0, false, true, false);

            var layer3 = new CompoundStructureLayerInfo(
                new CompoundStructureLayer(
                        thinWidth,
                        MaterialFunctionAssignment.Membrane,
                        new ElementId(DummyLayerMaterialIds[6])),
                    layer3Curve, 0, 0, false, true, false);

            var layer4 = new CompoundStructureLayerInfo(
                new CompoundStructureLayer(
                        thinWidth,
                        MaterialFunctionAssignment.Substrate,
                        new ElementId(DummyLayerMaterialIds[0])),
                    layer4Curve, 0, 0, false, true, false);

            var layer5 = new CompoundStructureLayerInfo(
                new CompoundStructureLayer(
                        thinWidth,
                        MaterialFunctionAssignment.Insulation,
                        new ElementId(DummyLayerMaterialIds[5])),
                    layer5Curve, 0, 0, false, true, false);

            // Structure is the only layer marked inside the core boundary and not exterior from
            // core, and the only one with its structural material index in the core.
            var layer6 = new CompoundStructureLayerInfo(
                new CompoundStructureLayer(
                        thinWidth,
                        MaterialFunctionAssignment.Structure,
                        new ElementId(DummyLayerMaterialIds[1])),
                    layer6Curve, 0, 0, true, false, true);
            var layer7 = new CompoundStructureLayerInfo(
                new CompoundStructureLayer(
                        thinWidth,
                        MaterialFunctionAssignment.Finish1,
                        new ElementId(DummyLayerMaterialIds[7])),
                    layer7Curve, 0, 0, false, true, false);
            var layer8 = new CompoundStructureLayerInfo(
                new CompoundStructureLayer(
                        thinWidth,
                        MaterialFunctionAssignment.Finish2,
                        new ElementId(DummyLayerMaterialIds[2])),
                    layer8Curve, 0, 0, false, true, false);

            // The second pass runs only with both a wall and a width callback. It asks for each
            // width, places each layer's centre curve, then rebuilds the layers.
            if (w != null && GetLayerWidthForCurtainWallCallback != null)
            {
                // The callback receives the zero-width placeholder, whose function and material id
                // are the only things that tell the layers apart at this point.
                var layer2Width = GetLayerWidthForCurtainWallCallback(w, layer2);
                var layer1Width = GetLayerWidthForCurtainWallCallback(w, layer1);
                var layer3Width = GetLayerWidthForCurtainWallCallback(w, layer3);
                var layer4Width = GetLayerWidthForCurtainWallCallback(w, layer4);
                var layer5Width = GetLayerWidthForCurtainWallCallback(w, layer5);
                var layer6Width = GetLayerWidthForCurtainWallCallback(w, layer6);
                var layer7Width = GetLayerWidthForCurtainWallCallback(w, layer7);

                var layer8Width = GetLayerWidthForCurtainWallCallback(w, layer8);

                // By default the Substrate layer sits on the wall curve. Layers three to one stack
                // outward along the wall normal, and layers five to eight along its opposite.
                var curtainWallWidth = layer4Width;

                // Each offset is half the centre layer, plus every full layer in between, plus
                // half the layer itself. With Substrate 0.2, layer3 0.01, layer2 0.05 and layer1
                // 0.02, the layer1 curve moves 0.1 + 0.01 + 0.05 + 0.01 = 0.17 along the normal.
                layer1Curve = wallCurve.CreateTransformed(Transform.CreateTranslation(wallNormal *
                    (curtainWallWidth / 2.0 + layer3Width + layer2Width + layer1Width / 2.0)));
                layer2Curve = wallCurve.CreateTransformed(Transform.CreateTranslation(wallNormal *
                    (curtainWallWidth / 2.0 + layer3Width + layer2Width / 2.0)));
                layer3Curve = wallCurve.CreateTransformed(Transform.CreateTranslation(wallNormal *
                    (curtainWallWidth / 2.0 + layer3Width / 2.0)));
                layer4Curve = wallCurve;
                // Uses the same sum on the other side with the normal negated. For example, the
                // Insulation curve moves half the Substrate width plus half its own width.
                layer5Curve = wallCurve.CreateTransformed(Transform.CreateTranslation(wallNormal.Negate() *
                    (curtainWallWidth / 2.0 + layer5Width / 2.0)));
                layer6Curve = wallCurve.CreateTransformed(Transform.CreateTranslation(wallNormal.Negate() *
                    (curtainWallWidth / 2.0 + layer5Width + layer6Width / 2.0)));
                layer7Curve = wallCurve.CreateTransformed(Transform.CreateTranslation(wallNormal.Negate() *
                    (curtainWallWidth / 2.0 + layer5Width + layer6Width + layer7Width / 2.0)));
                layer8Curve = wallCurve.CreateTransformed(Transform.CreateTranslation(wallNormal.Negate() *
                    (curtainWallWidth / 2.0 + layer5Width + layer6Width + layer7Width + layer8Width / 2.0)));

                // When the type's centre line goes through the core, every offset is recomputed
                // around the Structure layer, with layers five to one along the normal and seven
                // and eight opposite. With Structure 0.2 and Insulation 0.1, the layer5 curve
                // moves 0.1 + 0.05 = 0.15.
                if (GetCurtainWallCenterLineGoesThroughCoreLayerCallback != null &&
                    GetCurtainWallCenterLineGoesThroughCoreLayerCallback(wt))
                {
                    curtainWallWidth = layer6Width;

                    layer1Curve = wallCurve.CreateTransformed(Transform.CreateTranslation(wallNormal *
                        (layer6Width / 2.0 + layer5Width + layer4Width + layer3Width + layer2Width + layer1Width / 2.0)));
                    layer2Curve = wallCurve.CreateTransformed(Transform.CreateTranslation(wallNormal *
                        (layer6Width / 2.0 + layer5Width + layer4Width + layer3Width + layer2Width / 2.0)));
                    layer3Curve = wallCurve.CreateTransformed(Transform.CreateTranslation(wallNormal *
                        (layer6Width / 2.0 + layer5Width + layer4Width + layer3Width / 2.0)));
                    layer4Curve = wallCurve.CreateTransformed(Transform.CreateTranslation(wallNormal *
                        (layer6Width / 2.0 + layer5Width + layer4Width / 2.0)));
                    layer5Curve = wallCurve.CreateTransformed(Transform.CreateTranslation(wallNormal *
                        (layer6Width / 2.0 + layer5Width / 2.0)));
                    layer6Curve = wallCurve;
                    layer7Curve = wallCurve.CreateTransformed(Transform.CreateTranslation(wallNormal.Negate() *
                        (layer6Width / 2.0 + layer7Width / 2.0)));
                    layer8Curve = wallCurve.CreateTransformed(Transform.CreateTranslation(wallNormal.Negate() *
                        (layer6Width / 2.0 + layer7Width + layer8Width / 2.0)));
                }

                // Replaces the placeholders with layers built on the final curves. The flags match
                // the first pass, and the distance arguments stay zero.
                layer1 = new CompoundStructureLayerInfo(
                        new CompoundStructureLayer(layer1Width, MaterialFunctionAssignment.Finish2,
                            new ElementId(DummyLayerMaterialIds[4])),
                        layer1Curve, 0, 0, false, true, false);
                layer2 = new CompoundStructureLayerInfo(
                    new CompoundStructureLayer(layer2Width, MaterialFunctionAssignment.Finish1,
                        new ElementId(DummyLayerMaterialIds[3])),
                    layer2Curve, 0, 0, false, true, false);

                layer3 = new CompoundStructureLayerInfo(
                    new CompoundStructureLayer(thinWidth, MaterialFunctionAssignment.Membrane,
                        new ElementId(DummyLayerMaterialIds[6])),
                    layer3Curve, 0, 0, false, true, false);

                layer4 = new CompoundStructureLayerInfo(
                    new CompoundStructureLayer(layer4Width, MaterialFunctionAssignment.Substrate,
                        new ElementId(DummyLayerMaterialIds[0])),
                    layer4Curve, 0, 0, false, true, false);

                layer5 = new CompoundStructureLayerInfo(
                    new CompoundStructureLayer(layer5Width, MaterialFunctionAssignment.Insulation,
                        new ElementId(DummyLayerMaterialIds[5])),
                    layer5Curve, 0, 0, false, true, false);

                layer6 = new CompoundStructureLayerInfo(
                    new CompoundStructureLayer(layer6Width, MaterialFunctionAssignment.Structure,
                        new ElementId(DummyLayerMaterialIds[1])),
                    layer6Curve, 0, 0, true, false, true);

                layer7 = new CompoundStructureLayerInfo(
                    new CompoundStructureLayer(layer7Width, MaterialFunctionAssignment.Finish1,
                        new ElementId(DummyLayerMaterialIds[7])),
                    layer7Curve, 0, 0, false, true, false);

                layer8 = new CompoundStructureLayerInfo(
                    new CompoundStructureLayer(layer8Width, MaterialFunctionAssignment.Finish2,
                        new ElementId(DummyLayerMaterialIds[2])),
                    layer8Curve, 0, 0, false, true, false);
            }

            // Indices are set after any rebuild, because the rebuilt objects start again at -1.
            // These values are what LayerIndexByLayer returns.
            layer1.LayerIndex = 0;
            layer2.LayerIndex = 1;
            layer3.LayerIndex = 2;
            layer4.LayerIndex = 3;
            layer5.LayerIndex = 4;
            layer6.LayerIndex = 5;
            layer7.LayerIndex = 6;
            layer8.LayerIndex = 7;

            // List order matches index order, so layerInfos[i].LayerIndex equals i.
            layerInfos.Add(layer1);
            layerInfos.Add(layer2);
            layerInfos.Add(layer3);
            layerInfos.Add(layer4);
            layerInfos.Add(layer5);
            layerInfos.Add(layer6);
            layerInfos.Add(layer7);
            layerInfos.Add(layer8);

            return layerInfos;
        }


        public static List<int> DummyLayerMaterialIds = new List<int>
        {
            -99887755,
            -99887766,
            -99887777,
            -99887788,
            -99887799,
            -99887700,
            -99887711,
            -99887722,
        };

        /// <summary>
        /// Entry 0 marks the additional external virtual layer and entry 1 the additional internal
        /// one; IsVirtualLayer accepts either.
        /// </summary>
        public static List<int> DummyExternalLayersMaterialIds = new List<int>
        {
            -18181818,
            -19191919,
        };

        /// <summary>
        /// Tests the id's integer value for membership in the list and returns false for a null id.
        /// </summary>
        public static bool IsDummyCurtainWallLayerMaterialId(ElementId id)
        {
            return id != null && DummyLayerMaterialIds.Contains(id.IntegerValue);
        }

        public static bool IsDummyExternalLayersMaterialId(ElementId id)
        {
            return id != null && DummyExternalLayersMaterialIds.Contains(id.IntegerValue);
        }

        /// <summary>
        ///     Layer's external edge copy of center line curve
        /// </summary>
        /// <returns></returns>
        public Curve GetExteriorCurve(XYZ wallOrientation)
        {
            // Returns null unless the centre curve, the orientation and the layer are all present.
            if (CenterCurve != null && wallOrientation != null && Layer != null)
            {
                // A line is moved as a whole by half the layer width along the orientation; for
                // example, a 0.2 wide layer moves 0.1.
                if (CenterCurve is Line)
                {
                    var tf = Transform.CreateTranslation(wallOrientation*Layer.Width/2);

                    return CenterCurve.CreateTransformed(tf); //External curve
                }

                // Any other curve is offset by half the width. The normalised cross product of the
                // orientation and the curve's vector is passed to CreateOffset as the reference
                // vector.
                var v = CenterCurve.GetVectorOfCurve();
                var v1 = wallOrientation.GetCrossProduct(v).Normalize(); //According to right-hand rule

                return CenterCurve.CreateOffset(Layer.Width/2, v1);
            }
            return null;
        }

        /// <summary>
        ///     Layer's internal edge copy of center line curve
        /// </summary>
        /// <returns></returns>
        public Curve GetInteriorCurve(XYZ wallOrientation)
        {
            // Mirrors GetExteriorCurve, with the same checks and a null result when any input is
            // missing.
            if (CenterCurve != null && wallOrientation != null && Layer != null)
            {
                if (CenterCurve is Line)
                {
                    var tf = Transform.CreateTranslation(wallOrientation.Negate()*Layer.Width/2);

                    return CenterCurve.CreateTransformed(tf); //Internal curve
                }

                var v = CenterCurve.GetVectorOfCurve();
                // Negating the orientation flips the cross product, so CreateOffset places the
                // curve on the side opposite to GetExteriorCurve.
                var v1 = wallOrientation.Negate().GetCrossProduct(v).Normalize(); //According to right-hand rule

                return CenterCurve.CreateOffset(Layer.Width/2, v1);
            }
            return null;
        }

        public bool IsVirtualLayer()
        {
            return Layer != null && IsDummyExternalLayersMaterialId(Layer.MaterialId);
        }

        /// <summary>
        /// Compares the layer's material id against entry 1 of DummyExternalLayersMaterialIds.
        /// </summary>
        public bool IsAdditionalInternalVirtualLayer()
        {
            return Layer != null && DummyExternalLayersMaterialIds[1] == Layer.MaterialId.IntegerValue;
        }

        public bool IsAdditionalExternalVirtualLayer()
        {
            return Layer != null && DummyExternalLayersMaterialIds[0] == Layer.MaterialId.IntegerValue;
        }

        /// <summary>
        /// Compares only layer id, function and virtual-layer kind; width, material, curve and
        /// index are ignored. A missing Layer on either side makes the result false.
        /// </summary>
        public bool EqualsTo(CompoundStructureLayerInfo other)
        {
            return other != null && Layer != null && other.Layer != null &&
                   Layer.LayerId == other.Layer.LayerId &&
                   Layer.Function == other.Layer.Function &&
                   IsAdditionalExternalVirtualLayer() == other.IsAdditionalExternalVirtualLayer() &&
                   IsAdditionalInternalVirtualLayer() == other.IsAdditionalInternalVirtualLayer();
        }
    }
}
