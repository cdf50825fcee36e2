/*
 * Decides how the layers of one host object meet a second host object that joins it at a T, using
 * compound-structure layers and per-type framing configuration. Each public entry point loads the
 * lightweight configuration of both host types and looks up the configuration of the given layer
 * before handing off to a worker. Each worker walks one wall's layers in an order set by the sign
 * of a dot product between a wall normal and the direction along the other wall's location curve,
 * starting from its joined end. Walks stop at the first core-boundary layer whose framing type
 * allows a T join without splits. Exceptions inside the workers are swallowed and yield an empty
 * list, null or false.
 */
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

using Config = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Stateless helpers: every member is static and works only on its arguments.
    /// </summary>
    public static class LayerJoinUtilities
    {
        #region Tjoins for layer with and without splits
        /// <summary>
        /// Returns true if Tjoin is allowed between layers without using split joins to stop it.
        /// </summary>
        public static bool IsTJoinAllowedWithoutSplits(this Config.ConfigurationType ct)
        {
            // Only Wood and WoodLog configurations give true; any other value gives false.
            return ct == DataClasses.DefaultConfig.Config.ConfigurationType.Wood || ct == DataClasses.DefaultConfig.Config.ConfigurationType.WoodLog;
        }

        /// <summary>
        /// Returns true if Tjoin is allowed between layers without using split joins to stop it.
        /// </summary>
        public static bool IsTJoinAllowedWithoutSplits(FrameLayerType layerType)
        {
            // This is the layer-type test the walks below use to find a stopping core layer: only
            // Frame and WoodLog qualify.
            return layerType == FrameLayerType.Frame || layerType == FrameLayerType.WoodLog;
        }

        #endregion

        /// <summary>
        /// Gap entry point: resolves both type configurations and the current layer's
        /// configuration, then delegates to IsGapNeeded. Unlike the worker, these lookups sit
        /// outside any try block, so a failure here reaches the caller.
        /// </summary>
        public static List<LayerGap> GetGapFromTConnectingWall(HostObject currentWall, HostObject tConnectingWall, CompoundStructureLayerInfo currentWallsLayer, WallAndInteger wai,
            XYZ bottomToTop)
        {
            #region Init
            Document doc = currentWall.Document;

            HostObjectAttrbutesAndLayerInfo tWallTypeConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(tConnectingWall.GetHostObjectType());
            HostObjectAttrbutesAndLayerInfo currentWallTypeConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(currentWall.GetHostObjectType());

            HostObjectLayerConfigVM currentWallLayerConfig = currentWallTypeConfig.FindInConfig(doc, currentWallsLayer);
            #endregion

            var gaps = IsGapNeeded(currentWallsLayer, currentWallTypeConfig, currentWallLayerConfig, currentWall, tConnectingWall, tWallTypeConfig, wai, bottomToTop);

            return gaps;
        }

        /// <summary>
        /// Returns the layer of tConnectingWall whose framing layer type equals that of
        /// currentWallsLayer, searching from the face met first. Falls back to the first
        /// non-virtual layer, or null on any exception.
        /// </summary>
        public static CompoundStructureLayerInfo GetLayerFromWallByLayerOfOtherWall(CompoundStructureLayerInfo currentWallsLayer, HostObject currentWall, HostObject tConnectingWall,
            int joinerWallEnd)
        {
            try
            {
                #region Init
                Document doc = tConnectingWall.Document;

                // tWallTypeConfig is built from currentWall's type and currentWallTypeConfig from
                // tConnectingWall's type, so each layer below is looked up in its own wall's type
                // configuration.
                HostObjectAttrbutesAndLayerInfo tWallTypeConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(currentWall.GetHostObjectType());
                HostObjectAttrbutesAndLayerInfo currentWallTypeConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(tConnectingWall.GetHostObjectType());

                HostObjectLayerConfigVM currentWallLayerConfig = tWallTypeConfig.FindInConfig(doc, currentWallsLayer);
                #endregion

                var currentWallCurve = currentWall.GetLocationCurveCurve();
                var tWallNormal = tConnectingWall.GetHostObjectNormal();

                // (joinerWallEnd + 1) % 2 picks the opposite end (0 gives 1, 1 gives 0), so
                // flowWay runs from the joined end of currentWall toward its far end.
                var flowWay = VectorUtils.GetVector(CurveUtils.GetEndPoint(currentWallCurve, joinerWallEnd), CurveUtils.GetEndPoint(currentWallCurve, (joinerWallEnd + 1) % 2));

                bool reverseLayers = false;
                // A positive dot means the T wall's normal faces the way currentWall runs away
                // from the joint. For example, normal (1,0,0) with flowWay (5,0,0) gives 5 > 0,
                // and the layer list keeps its GetAllLayers order.
                if (tWallNormal.DotProduct(flowWay) > 0)
                {
                    reverseLayers = true;
                    //flip wall
                }

                List<CompoundStructureLayerInfo> tWallsLayers = tConnectingWall.GetAllLayers();

                // Otherwise the list is walked from its last layer, so the layers on the side
                // facing currentWall are checked first.
                if (!reverseLayers)
                    tWallsLayers.Reverse();

                #region Find layer that is equal to the layer in current wall
                
                bool layerFound = false;
                for (int j = 0; j < tWallsLayers.Count; j++)
                {
                    CompoundStructureLayerInfo tWallLayer = tWallsLayers[j];

                    var tWallLayerConfig = currentWallTypeConfig.FindInConfig(doc, tWallLayer);

                    var isLayerEqual = tWallLayerConfig.FramingLayerType == currentWallLayerConfig.FramingLayerType;
                    
                    // The first layer with the same framing type wins, even if a later one would
                    // also match.
                    if (isLayerEqual)
                        return tWallLayer;

                    // A core-boundary Frame or WoodLog layer ends the search; layers beyond it are
                    // never compared.
                    layerFound = tWallLayerConfig.IsInCoreBoundary && IsTJoinAllowedWithoutSplits(tWallLayerConfig.FramingLayerType);

                    if (layerFound)
                        break;
                }
                #endregion

                // Reached both when the loop runs out and when it stops at a core layer. Yields
                // null if the list is empty or every layer is virtual.
                return tWallsLayers.FirstOrDefault(x => !x.IsVirtualLayer());
            }
            catch { }

            return null;
        }

        #region Tjoin with gap
        /// <summary>
        /// Walks currentWall's layers from the side met first until it reaches currentWallsLayer.
        /// For that base layer, it then finds each T-wall layer whose framing type recurs in
        /// currentWall deeper than the base layer. A gap is placed where the two layers' projected
        /// center lines cross.
        /// </summary>
        public static List<LayerGap> IsGapNeeded(CompoundStructureLayerInfo currentWallsLayer, HostObjectAttrbutesAndLayerInfo currentWallTypeConfig, HostObjectLayerConfigVM currentWallLayerConfig,
            HostObject currentWall, HostObject tConnectingWall, HostObjectAttrbutesAndLayerInfo tConnectingWallTypeConfig, WallAndInteger wai,
            XYZ bottomToTop)
        {
            List<LayerGap> gaps = new List<LayerGap>();

            bool layerFound = false;

            try
            {
                #region Init
                Document doc = tConnectingWall.Document;
                var tCurve = tConnectingWall.GetLocationCurveCurve();
                #endregion

                var cWallNormal = currentWall.GetHostObjectNormal();

                // Flow direction along the T wall, from the end given by wai._wall0End to its
                // opposite end ((end + 1) % 2).
                var tWallsFlowWay = VectorUtils.GetVector(CurveUtils.GetEndPoint(tCurve, wai._wall0End), CurveUtils.GetEndPoint(tCurve, (wai._wall0End + 1) % 2));

                bool reverseLayers = false;
                // A positive dot keeps GetAllLayers order; otherwise the list is reversed, so
                // index 0 is always the layer nearest the T wall's flow side.
                if (cWallNormal.DotProduct(tWallsFlowWay) > 0)
                {
                    reverseLayers = true;
                    //flip wall
                }

                #region Get tWall layers and flip it if it is flipped relative to base wall
                List<CompoundStructureLayerInfo> cWallslayers = currentWall.GetAllLayers();

                if (!reverseLayers)
                    cWallslayers.Reverse();
                #endregion

                #region Find layer that is equal to the layer in current wall

                for (int i = 0; i < cWallslayers.Count; i++)
                {
                    CompoundStructureLayerInfo cWallCandidateLayer = cWallslayers[i];

                    bool foundBaseLayer = LayerComparer.IsEqual(doc, cWallCandidateLayer, currentWallsLayer);


                    var cWallCandidateLayerConfig = currentWallTypeConfig.FindInConfig(doc, cWallCandidateLayer);
                    // The core-stop check runs before the base-layer check. If a core Frame or
                    // WoodLog layer lies before the base layer, or is the base layer itself, the
                    // loop ends with no gaps.
                    layerFound = cWallCandidateLayerConfig.IsInCoreBoundary && IsTJoinAllowedWithoutSplits(cWallCandidateLayerConfig.FramingLayerType);
                    if (layerFound)
                        break;

                    if (foundBaseLayer)
                    {
                        #region Init
                        List<CompoundStructureLayerInfo> tWallsLayers = tConnectingWall.GetAllLayers();
                        #endregion

                        #region Check whether all other layers on top of profile need split joins between them
                        // Every T-wall layer is tested against currentWall's layers in walk order.
                        // Each T-wall layer adds at most one gap.
                        for (int j = 0; j < tWallsLayers.Count; j++)
                        {
                            CompoundStructureLayerInfo tWallCandidateLayer = tWallsLayers[j];

                            var tCWallCandidateLayerConfig = tConnectingWallTypeConfig.FindInConfig(doc, tWallCandidateLayer);

                            bool foundTargetLayerIndex = false;
                            for (int k = 0; k < cWallslayers.Count; k++)
                            {
                                CompoundStructureLayerInfo cWallCandidateLayer2 = cWallslayers[k];

                                var cWallCandidateLayerConfig2 = currentWallTypeConfig.FindInConfig(doc, cWallCandidateLayer2);

                                layerFound = cWallCandidateLayerConfig.IsInCoreBoundary && IsTJoinAllowedWithoutSplits(cWallCandidateLayerConfig.FramingLayerType);
                                if (layerFound)
                                    break;

                                bool foundTargetLayer = tCWallCandidateLayerConfig.FramingLayerType == cWallCandidateLayerConfig2.FramingLayerType;
                                if (foundTargetLayer)
                                {
                                    // A match at or before the base layer's index i (k <= i) lies
                                    // on the near side and produces no gap. Only a match deeper
                                    // than the base layer sets foundTargetLayerIndex.
                                    if (k <= i)
                                        break;

                                    foundTargetLayerIndex = true;
                                    break;
                                }
                                //layers in core boundary should be ignored and layers not in core boundary should be only looked at if layer is found... 
                                layerFound = cWallCandidateLayerConfig2.IsInCoreBoundary && IsTJoinAllowedWithoutSplits(cWallCandidateLayerConfig2.FramingLayerType);
                                if (layerFound)
                                    break;
                            }

                            if (foundTargetLayerIndex)
                            {
                                // Both center lines are projected onto one plane, built from
                                // bottomToTop and the base layer's start point, so that their
                                // heights no longer matter.
                                var pl = PlaneUtils.NewPlane(bottomToTop, CurveUtils.GetEndPoint(cWallCandidateLayer.CenterCurve, 0));

                                var line1 = ProjectionUtils.LineProjectationOnPlane(pl, cWallCandidateLayer.CenterCurve as Line);
                                var line2 = ProjectionUtils.LineProjectationOnPlane(pl, tWallCandidateLayer.CenterCurve as Line);

                                // Extending both lines by 100 at each end lets them intersect even
                                // when the segments stop short of each other.
                                line1 = line1.LengthenLine(100, 100);
                                line2 = line2.LengthenLine(100, 100);

                                var midP = IntersectionUtils.GetCurvesIntersectionPoint(line1, line2);

                                // Lines with no intersection, such as parallel ones, add no gap.
                                // The gap width is the T-wall layer's width.
                                if (midP != null)
                                    gaps.Add(new LayerGap() { MidPoint = midP, Width = tWallCandidateLayer.Layer.Width });
                            }
                        }

                        #endregion

                        // Only the first base-layer match is processed; later layers are not
                        // examined.
                        break;
                    }
                }
                #endregion
            }
            catch { }

            // If an exception occurred, the gaps collected before it are still returned.
            return gaps;
        }

        /// <summary>
        /// Same configuration lookups as GetGapFromTConnectingWall, outside any try block, followed
        /// by a call to the private yes/no worker.
        /// </summary>
        public static bool IsTjoinNeededForTwithGap(HostObject currentWall, HostObject tConnectingWall, CompoundStructureLayerInfo currentWallsLayer, WallAndInteger wai, XYZ bottomToTop)
        {
            #region Init
            Document doc = currentWall.Document;

            HostObjectAttrbutesAndLayerInfo tWallTypeConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(tConnectingWall.GetHostObjectType());
            HostObjectAttrbutesAndLayerInfo currentWallTypeConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(currentWall.GetHostObjectType());

            HostObjectLayerConfigVM currentWallLayerConfig = currentWallTypeConfig.FindInConfig(doc, currentWallsLayer);
            #endregion

            return IsTjoinNeededForTwithGap(currentWallsLayer, currentWallTypeConfig, currentWallLayerConfig, currentWall, tConnectingWall, tWallTypeConfig, wai, bottomToTop);
        }

        /// <summary>
        /// Checks whether all other layers on top of profile need split joins between them. if profile layer is found then always false is retuned even if split is found.
        /// </summary>
        static bool IsTjoinNeededForTwithGap(CompoundStructureLayerInfo currentWallsLayer, HostObjectAttrbutesAndLayerInfo currentWallTypeConfig, HostObjectLayerConfigVM currentWallLayerConfig,
            HostObject currentWall, HostObject tConnectingWall, HostObjectAttrbutesAndLayerInfo tConnectingWallTypeConfig, WallAndInteger wai, XYZ bottomToTop)
        {
            bool layerFound = false;

            try
            {
                #region Init
                Document doc = tConnectingWall.Document;
                var tCurve = tConnectingWall.GetLocationCurveCurve();
                #endregion

                var cWallNormal = currentWall.GetHostObjectNormal();

                // Same walk order as IsGapNeeded: flow along the T wall from wai._wall0End, with
                // the list reversed when the dot with currentWall's normal is not positive.
                var tWallsFlowWay = VectorUtils.GetVector(CurveUtils.GetEndPoint(tCurve, wai._wall0End), CurveUtils.GetEndPoint(tCurve, (wai._wall0End + 1) % 2));

                bool reverseLayers = false;
                if (cWallNormal.DotProduct(tWallsFlowWay) > 0)
                {
                    reverseLayers = true;
                    //flip wall
                }

                #region Get tWall layers and flip it if it is flipped relative to base wall
                List<CompoundStructureLayerInfo> cWallslayers = currentWall.GetAllLayers();

                if (!reverseLayers)
                    cWallslayers.Reverse();
                #endregion

                #region Find layer that is equal to the layer in current wall

                for (int i = 0; i < cWallslayers.Count; i++)
                {
                    CompoundStructureLayerInfo cWallCandidateLayer = cWallslayers[i];

                    bool foundBaseLayer = LayerComparer.IsEqual(doc, cWallCandidateLayer, currentWallsLayer);


                    var cWallCandidateLayerConfig = currentWallTypeConfig.FindInConfig(doc, cWallCandidateLayer);
                    // skip is true for any framing type other than sheathing/paneling, siding or
                    // NONE, for example Frame.
                    var skip = !cWallCandidateLayerConfig.FramingLayerType.IsSheathingOrPaneling() &&
                        !cWallCandidateLayerConfig.FramingLayerType.IsSiding() && cWallCandidateLayerConfig.FramingLayerType != FrameLayerType.NONE;
                    layerFound = cWallCandidateLayerConfig.IsInCoreBoundary && IsTJoinAllowedWithoutSplits(cWallCandidateLayerConfig.FramingLayerType);
                    // Before the base layer, any framing-type layer or core Frame/WoodLog layer
                    // ends the walk with false. So true needs every earlier layer to be sheathing,
                    // paneling, siding or NONE.
                    if ((layerFound && !foundBaseLayer) || skip && !foundBaseLayer)
                        break;

                    // A base layer that is itself sheathing, paneling, siding or NONE gives false.
                    if (foundBaseLayer && !skip)
                        return false;

                    // A framing-type base layer gives false unless it is Frame, WoodLog or a
                    // secondary frame.
                    if (foundBaseLayer && !IsTJoinAllowedWithoutSplits(cWallCandidateLayerConfig.FramingLayerType) && !cWallCandidateLayerConfig.FramingLayerType.IsSecomdaryFrame())
                        return false;
                        
                    
                    // Trace: layers [Sheathing, Frame(base)]. Sheathing has skip false and is not
                    // core Frame, so the walk continues. Frame is the base layer with skip true
                    // and is allowed, so the result is true.
                    if(foundBaseLayer && skip)
                        return true;
                }
                #endregion
            }
            catch { }

            // Also reached when the base layer is never found, or after an exception.
            return false;
        }
        #endregion

    }
}
