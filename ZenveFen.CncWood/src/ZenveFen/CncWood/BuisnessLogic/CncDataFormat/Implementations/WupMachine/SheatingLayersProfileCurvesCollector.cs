/*
 * Builds, for each paneling layer of a framed host, the curves a CNC trim needs, and caches them
 * by requested layer type and host. CollectTrimCurvesForAllLAyers walks the host's layers and
 * keeps only those whose parsed layer is a ParsedLayerPaneling. For each one it fills a
 * SheetLayerTrimmingCurve from the layer's analyzed main contour or, when there is none, from
 * corner points where the frame planes meet the layer plane. The four outer sides go through
 * OrderContourCurves, which orders the whole side and then keeps only the curves that lie outside
 * inner contour loops. The cache lasts as long as the collector instance, so each instance reuses
 * the first non-empty result it computes for a host and layer type.
 */
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    public class SheatingLayersProfileCurvesCollector
    {
        private DocumentContainer _docH;
        /// <summary>
        /// The constructor overwrites this with the application's ShortCurveTolerance, so this
        /// initial value is never seen by the methods below.
        /// </summary>
        private double _tolerance = 0.0001;
        /// <summary>
        /// Keyed first by the layerType argument and then by the host element's UniqueId. Entries
        /// are never removed, and callers receive the stored list itself, so changing a returned
        /// list changes what later calls get back.
        /// </summary>
        private Dictionary<LayerType, Dictionary<string, List<SheetLayerTrimmingCurve>>> _cachedCurvesByFrameHost
            = new Dictionary<LayerType, Dictionary<string, List<SheetLayerTrimmingCurve>>>();


        #region constructors

        /// <summary>
        /// Reads ShortCurveTolerance through docH.Doc.Application, so docH and its document must be
        /// set before construction.
        /// </summary>
        public SheatingLayersProfileCurvesCollector(DocumentContainer docH)
        {
            _docH = docH;
            _tolerance = _docH.Doc.Application.ShortCurveTolerance;
        }

        #endregion constructors

        /// <summary>
        /// Returns one SheetLayerTrimmingCurve per paneling layer, in the order of layers. Each
        /// category is filled inside its own try block, so a failure in one side or loop set leaves
        /// only that category empty. An exception outside those blocks stops the loop, and the
        /// layers finished so far are still cached and returned.
        /// </summary>
        public List<SheetLayerTrimmingCurve> CollectTrimCurvesForAllLAyers(
            FrameAnalyzerConfiguration frameAnalyzerConfig,
            IParsedHost frame,
            List<HostLayer> layers,
            LayerType layerType)
        {
            List < SheetLayerTrimmingCurve > resultCurvesForLayers = new List<SheetLayerTrimmingCurve>();

            try
            {
                // On a cache hit the layers argument is ignored entirely, because the host is
                // identified only by its UniqueId and the requested layer type.
                if (_cachedCurvesByFrameHost.ContainsKey(layerType)
                    && _cachedCurvesByFrameHost[layerType].ContainsKey(frame.Frame.HostElement.UniqueId))
                {
                    return _cachedCurvesByFrameHost[layerType][frame.Frame.HostElement.UniqueId];
                }

                foreach (HostLayer layer in
                    layers)
                {
                    ParsedLayerPaneling panelingLayer = layer.ParsedLayer as ParsedLayerPaneling;

                    if (panelingLayer != null)
                    {
                        //Get specific configuration for section layer
                        var layerCnfg = frameAnalyzerConfig.GetConfigForLayer(panelingLayer);

                        layerCnfg.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.ProfilePointTrim);


                        // The first sub-layer's plane is used for the whole paneling layer, and
                        // the corner-point fallback intersects the frame planes with it. An empty
                        // Layers list throws here, which ends the loop through the outer catch.
                        Plane layerPlane = panelingLayer.Layers[0].PI;

                        // LayerType is taken from the layer's own position relative to the core,
                        // not from the layerType argument used as the cache key. One cached list
                        // can therefore hold both Sheathing and Cladding entries.
                        SheetLayerTrimmingCurve result = new SheetLayerTrimmingCurve()
                        {
                            PanelingLayer = panelingLayer,
                            Layer = layer,
                            LayerPlane = layerPlane,
                            LayerConfiguration = layerCnfg,
                            LayerType = layer.IsExteriorFromCore ? LayerType.Sheathing : LayerType.Cladding
                        };

                        

                        if (panelingLayer.LayerMainContour != null)
                        {
                            ContourAnalyzerByVectors analyzedContour =
                                panelingLayer.LayerMainContour;

                            #region main

                            //global WUP logic
                            try
                            {
                                // Bottom and top sides are ordered along the frame's left-to-right
                                // vector, and the result is appended to the single pre-seeded list
                                // at index 0.
                                if (!analyzedContour.BottomSideWithoutInnerCotourLoops.IsNullOrEmptyIList())
                                {
                                    var bottomSideWithoutInnerCotourLoops = OrderContourCurves(
                                        analyzedContour.BottomSideWithoutInnerCotourLoops,
                                        analyzedContour.BottomSide,
                                        frame.FrameVectors.LeftToRight);


                                    result.ContourCurves[TrimCategoryEnum.Bottom][0].AddRange(bottomSideWithoutInnerCotourLoops);
                                }
                            }
                            catch { }
                            try
                            {
                                if (!analyzedContour.TopSideWithoutInnerCotourLoops.IsNullOrEmptyIList())
                                {
                                    var topSideWithoutInnerCotourLoops = OrderContourCurves(
                                        analyzedContour.TopSideWithoutInnerCotourLoops,
                                        analyzedContour.TopSide,
                                        frame.FrameVectors.LeftToRight);


                                    result.ContourCurves[TrimCategoryEnum.Top][0].AddRange(topSideWithoutInnerCotourLoops);
                                }
                            }
                            catch { }
                            try
                            {
                                // Left and right sides are ordered along the bottom-to-top vector
                                // instead.
                                if (!analyzedContour.LeftSideWithoutInnerCotourLoops.IsNullOrEmptyIList())
                                {
                                    var leftSideWithoutInnerCotourLoops = OrderContourCurves(
                                        analyzedContour.LeftSideWithoutInnerCotourLoops,
                                        analyzedContour.LeftSide,
                                        frame.FrameVectors.BottomToTop);


                                    result.ContourCurves[TrimCategoryEnum.Left][0].AddRange(leftSideWithoutInnerCotourLoops);
                                }
                            }
                            catch { }
                            try
                            {
                                if (!analyzedContour.RightSideWithoutInnerCotourLoops.IsNullOrEmptyIList())
                                {
                                    var rightSideWithoutInnerCotourLoops = OrderContourCurves(
                                        analyzedContour.RightSideWithoutInnerCotourLoops,
                                        analyzedContour.RightSide,
                                        frame.FrameVectors.BottomToTop);

                                    result.ContourCurves[TrimCategoryEnum.Right][0].AddRange(rightSideWithoutInnerCotourLoops);
                                }
                            }
                            catch { }

                            try
                            {
                                if (!analyzedContour.InnerContourCurves.IsNullOrEmptyIList())
                                {
                                    // Each inner contour loop is stored as its own list in
                                    // InnerSideLoop.
                                    foreach (var loopCurves in analyzedContour.InnerContourCurves)
                                    {
                                        var loopSourceCurvesConnected = CurveArrayUtils.ConnectecConnectedParallelCurves(loopCurves);
                                        if (!loopSourceCurvesConnected.IsNullOrEmptyIList())
                                        {
                                            var connectedGoClockwise = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(
                                                    _docH.Doc,
                                                    loopSourceCurvesConnected,
                                                    frame.FrameVectors.LeftToRight,
                                                    frame.FrameVectors.BottomToTop,
                                                    _tolerance);

                                            // A different count means the plain clockwise ordering
                                            // could not place every curve of the loop, so the
                                            // gap-tolerant variant gets a second try.
                                            if (connectedGoClockwise.Count != loopSourceCurvesConnected.Count)
                                            {
                                                connectedGoClockwise = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPointIncludingGap(
                                                    _docH.Doc,
                                                    loopSourceCurvesConnected,
                                                    frame.FrameVectors.LeftToRight,
                                                    frame.FrameVectors.BottomToTop,
                                                    _tolerance);
                                            }

                                            // A loop is kept only when the final ordering returns
                                            // as many curves as went in. A loop that still cannot
                                            // be closed is dropped without an error.
                                            if (connectedGoClockwise.Count == loopSourceCurvesConnected.Count)
                                            {
                                                result.ContourCurves[TrimCategoryEnum.InnerSideLoop].Add(connectedGoClockwise);
                                            }
                                        }
                                    }
                                }
                            }
                            catch { }
                            try
                            {
                                if (!analyzedContour.RoundLoops.IsNullOrEmptyIList())
                                {
                                    foreach (var drillLoop in analyzedContour.RoundLoops)
                                    {
                                        if (!drillLoop.IsNullOrEmptyIList())
                                        {
                                            // Only loops made of exactly two arcs count here. A
                                            // loop that AreEqual matches to one already stored is
                                            // skipped, so the same circle reported twice gives a
                                            // single entry.
                                            if (drillLoop.Count == 2)
                                            {
                                                if (drillLoop.All(x => x is Arc))
                                                {
                                                    if (!result.ContourCurves[TrimCategoryEnum.RoundLoop].Any(loop => loop.AreEqual(drillLoop)))
                                                        result.ContourCurves[TrimCategoryEnum.RoundLoop].Add(drillLoop);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch { }
                            try
                            {
                                if (!analyzedContour.InnerLoops.IsNullOrEmptyIList())
                                {
                                    foreach (var loopCurves in analyzedContour.InnerLoops)
                                    {
                                        var loopSourceCurvesConnected = CurveArrayUtils.ConnectecConnectedParallelCurves(loopCurves);

                                        if (!loopSourceCurvesConnected.IsNullOrEmptyIList())
                                        {
                                            // Unlike the inner contour loops, these loops get no
                                            // gap-tolerant retry. A loop whose count changes is
                                            // dropped.
                                            var connectedGoClockwise = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(
                                                _docH.Doc,
                                                loopSourceCurvesConnected,
                                                frame.FrameVectors.LeftToRight,
                                                frame.FrameVectors.BottomToTop,
                                                _tolerance, false);

                                            if (connectedGoClockwise.Count == loopSourceCurvesConnected.Count)
                                            {
                                                // A loop made only of arcs joins the two-arc loops
                                                // in RoundLoop, without the duplicate check used
                                                // above. Any loop that holds another curve type goes
                                                // to InnerLoop.
                                                if (connectedGoClockwise.All(c => c is Arc))
                                                {
                                                    result.ContourCurves[TrimCategoryEnum.RoundLoop].Add(connectedGoClockwise);
                                                }
                                                else
                                                {
                                                    result.ContourCurves[TrimCategoryEnum.InnerLoop].Add(connectedGoClockwise);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch { }

                            try
                            {
                                if (!analyzedContour.AdditionalCurves.IsNullOrEmptyIList())
                                {
                                    // All additional curves are connected as one set and land in
                                    // the single list at index 0, not one list per loop.
                                    var connectedCurves = CurveArrayUtils.ConnectecConnectedParallelCurves(analyzedContour.AdditionalCurves);
                                    result.ContourCurves[TrimCategoryEnum.InternalPartCurves][0].AddRange(connectedCurves);
                                }
                            }
                            catch { }

                            #endregion main
                        }
                        else
                        {
                            // Fallback when there is no analyzed contour. If no corner points come
                            // back, the layer is still returned with every category empty, so its
                            // IsEmpty is true.
                            var panelCornerPoints = frame.BP.GetCornerPointsOfPlanesIntersectingPlane(layerPlane);

                            if (!panelCornerPoints.IsNullOrEmptyIList())
                            {
                                // The corners come bottom-left, top-left, top-right,
                                // bottom-right, whatever the names below say.
                                XYZ leftDown = panelCornerPoints[0];
                                XYZ rightDown = panelCornerPoints[1];
                                XYZ rigthUp = panelCornerPoints[2];
                                XYZ leftUp = panelCornerPoints[3];

                                // So the bottom edge is stored under Bottom and the top edge under
                                // Top, and Left and Right stay empty in this fallback.
                                result.ContourCurves[TrimCategoryEnum.Bottom][0].Add(leftDown.NewLine(leftUp, bound: true));
                                result.ContourCurves[TrimCategoryEnum.Top][0].Add(rightDown.NewLine(rigthUp, bound: true));

                            }
                        }
                        // The layer is added even when no category received curves.
                        resultCurvesForLayers.Add(result);
                    }

                }
            }
            catch (Exception)
            {
            }

            try
            {
                // Only a non-empty result is cached. A run where no layer was a paneling layer, or
                // where the first one failed, leaves the cache untouched and is computed again
                // next time.
                if (!resultCurvesForLayers.IsNullOrEmptyIList())
                {
                    // The branches either create the inner dictionary on first use of a layer
                    // type, add a new host, or replace an existing host entry.
                    if (! _cachedCurvesByFrameHost.ContainsKey(layerType))
                    {
                        _cachedCurvesByFrameHost.Add(layerType, new Dictionary<string, List<SheetLayerTrimmingCurve>>());
                        _cachedCurvesByFrameHost[layerType].Add(frame.Frame.HostElement.UniqueId, resultCurvesForLayers);
                    }
                    else if(!_cachedCurvesByFrameHost[layerType].ContainsKey(frame.Frame.HostElement.UniqueId))
                    {
                       _cachedCurvesByFrameHost[layerType].Add(frame.Frame.HostElement.UniqueId, resultCurvesForLayers);
                    }
                    else
                    {
                        _cachedCurvesByFrameHost[layerType][frame.Frame.HostElement.UniqueId] = resultCurvesForLayers;
                    }
                }
            }
            catch { }

            return resultCurvesForLayers;
        }

        /// <summary>
        /// Returns the curves of sideWithoutInnerCotourLoops in the order they take along the full
        /// side. Example: a bottom side of four curves, one of which lies on an inner contour loop,
        /// is chained as four curves, filtered to three, and then connected.
        /// </summary>
        private List<Curve> OrderContourCurves(List<Curve> sideWithoutInnerCotourLoops, List<Curve> allSide, XYZ orderDir)
        {
            // Works on clones so the analyzer's own curves are not redirected. An empty allSide
            // makes result[0] below throw, and the caller's try block then leaves that side empty.
            List<Curve> result = allSide.Select(x => x.Clone()).ToList();

            var inintialCount = result.Count;

            result = CurveArrayUtils.OrderCurvesByDirection(result, orderDir, false);

            // The chain starts from the first curve after sorting along orderDir. A count change
            // means the chain did not cover the whole side.
            result = result[0].FindContourLoopAndMakeCurvesDirectionalByStartPoints(result, _tolerance);
            if (inintialCount != result.Count)
            {
                // The retry starts from the last curve of a fresh clone that has not been sorted.
                result = allSide.Select(x => x.Clone()).ToList();

                result = result.Last().FindContourLoopAndMakeCurvesDirectionalByStartPoints(result, _tolerance);
            }

            if (inintialCount != result.Count)
            {
                // If both chains fail, the side-only curves are connected in the order they were
                // given, without any ordering along the side.
                result = CurveArrayUtils.ConnectecConnectedParallelCurves(sideWithoutInnerCotourLoops);
            }
            else
            {
                // Keeps the chained order but drops every curve that AreEqual matches to none of
                // the side-only curves.
                result.RemoveAll(x => !sideWithoutInnerCotourLoops.Any(c => c.AreEqual(x)));

                result = CurveArrayUtils.ConnectecConnectedParallelCurves(result);
            }
            return result;
        }


    }
}
