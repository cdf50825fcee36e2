/*
 * Produces CNC nailing curves for one sheathing layer by following the outline of each sheet part.
 * Provide checks its arguments, calls CalculateLayerPartsNailingInfo, drops the parts the
 * configured filter matches, and joins each remaining part's curves into one result in the order
 * the helper sorted them. The helper unions each part's solids, projects every profile edge onto
 * the part's front-face plane, clips it to the solid, and passes each piece that is long enough to
 * CalculateInitialLine. That method moves the piece inward by an offset that depends on the edge
 * and trims its ends. Extra lines come from the sheet's two center lines when their offsets are
 * set, and failures return null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Common.Filtering.Implementations.Filters;
using ZenveFen.CompoundStructureExtensions.Classes;

using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities;


using Application = Autodesk.Revit.ApplicationServices.Application;
using Curve = Autodesk.Revit.DB.Curve;
using Document = Autodesk.Revit.DB.Document;
using Face = Autodesk.Revit.DB.Face;
using Wall = Autodesk.Revit.DB.Wall;
using Solid = Autodesk.Revit.DB.Solid;



namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines
{
    /// <summary>
    /// NailerProvider returns this provider when the configured OffsetFromLayer value for the layer
    /// is not 1.
    /// </summary>
    public class NailingBySheatsContourProvider : INailingLinesProvider
    {
        private DocumentContainer _docH;

        public NailingBySheatsContourProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Returns null, not an empty result, in these cases: Host, Layer, Config or
        /// CurrentLayerConfig is null; the host has no sheathing layers; no part yields a curve;
        /// the filter removes every part; or anything throws. Only the first entry of
        /// item.Layer.Layers supplies the compound layer used for the analysis.
        /// </summary>
        public NailingLinesProviderResult Provide(NailingLinesProviderArgs item)
        {
            try
            {
                if (item?.Host != null)
                {
                    if (item?.Layer != null)
                    {
                        if (item?.Config != null)
                        {
                            if (item?.CurrentLayerConfig != null)
                            {
                                var currentLayerConfig = item.CurrentLayerConfig;

                                // The FramingHost wraps the frame's host element, and the helper
                                // later reads its Document, its frame vectors and its sheathing
                                // layers.
                                var frameHost = new FramingHost(item.Host.Frame.HostElement);
                                var layerToCalculate = item.Layer.Layers[0].CompoundLayerStructureInfo;

                                // A host without sheathing layers stops here with null, before any
                                // part analysis runs.
                                if (frameHost.GetSheathingLayers().Any())
                                {
                                    var partsAndStudsInfo = new List<PartNailingInfo>();

                                    try
                                    {
                                        // The helper returns null when nothing qualifies. The
                                        // emptiness check below is what rejects that value,
                                        // because this catch only handles exceptions.
                                        partsAndStudsInfo = CalculateLayerPartsNailingInfo(item.Layer, currentLayerConfig, frameHost, layerToCalculate);
                                    }
                                    catch
                                    {

                                    }

                                    if (!partsAndStudsInfo.IsNullOrEmptyIList())
                                    {
                                        if (item.Config?.NailingPartsFiltering != null)
                                        {
                                            if (!(item.Config.NailingPartsFiltering is EmptyFilter<Element>))
                                            {
                                                // Parts for which Belongs is true are removed, not
                                                // kept. An EmptyFilter is skipped before any Belongs
                                                // call.
                                                partsAndStudsInfo.RemoveAll(x => item.Config.NailingPartsFiltering.Belongs(x.PartInfo.Part));
                                            }
                                        }

                                        // Checked again because the filter may have removed every
                                        // part.
                                        if (!partsAndStudsInfo.IsNullOrEmptyIList())
                                        {
                                            var nailingLines = new List<NailingCurve>();
                                            foreach (var item1 in partsAndStudsInfo)
                                            {
                                                // Each part appends its own sorted curves in the
                                                // part order the helper produced, so the output
                                                // stays grouped by part.
                                                nailingLines.AddRange(item1.GetNailingCurvesSorted(frameHost));
                                            }

                                            return new NailingLinesProviderResult
                                            {
                                                AppliedConfig = currentLayerConfig,
                                                NailCurves = nailingLines
                                            };
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }





            return null;
        }

        /// <summary>
        /// Builds nailing sources for every part of the frame, sorted by each part's bottom-left
        /// point. Returns null, not an empty list, when nothing qualifies or the setup throws;
        /// a part that throws is skipped.
        /// </summary>
        private List<PartNailingInfo> CalculateLayerPartsNailingInfo(ParsedLayerPaneling layer,
                                                             CurrentCncNailingConfiguration currentLayerConfig,
                                                             FramingHost frameHost, CompoundStructureLayerInfo layerToCalculate)
        {
            // Collects one PartNailingInfo for each part that yields at least one nailing source.
            var partsNailingInfos = new List<PartNailingInfo>();




            try
            {
                #region InitializeTempleteData

                #region FindTempleteParameters

                #region InitData

                TotalFrame facesAndPartsInFramingData;
                List<Part> facesAndPartsInFraming;
                List<FamilyInstance> shafts;
                double sheathingLayerThk;
                // InitData returns the direction from the frame toward the sheathing and fills the
                // framing data and part list through out parameters. That direction decides which
                // faces count as nailing faces and which face is the front.
                var directionFromFrameToSheathing = NailingAnalysis.InitData(frameHost, layerToCalculate, out facesAndPartsInFramingData,
                    out facesAndPartsInFraming, out shafts, out sheathingLayerThk);

                #endregion InitData



                #endregion FindTempleteParameters

                new NailingFilterForFraming(facesAndPartsInFramingData,
                    frameHost.Document);



                // Part infos are built from the framing parts and that direction. Analyse is
                // called on the whole list before the loop reads any part's face plane, front face
                // or profile models.
                var partInfos = NailingAnalysisEngine.GetPartInfos(facesAndPartsInFraming, frameHost, directionFromFrameToSheathing);

                NailingAnalysisEngine.Analyse(partInfos);

                foreach (var partInfo in partInfos)
                {
                    try
                    {
                    // All visible solids of the part are unioned into one solid, so clipping a
                    // curve against it sees a single body. With three solids, two Union operations
                    // run, and the first result feeds the second.
                    var allPartSolids = partInfo.Part.GetVisibleSolids(Transform.Identity);
                    if (!allPartSolids.IsNullOrEmptyIList())
                    {

                        Solid fullSolid = allPartSolids[0];
                        for (int i = 1; i < allPartSolids.Count; i++)
                        {
                            fullSolid = BooleanOperationsUtils.ExecuteBooleanOperation(fullSolid, allPartSolids[i], BooleanOperationsType.Union);
                        }




                        var partFaces = fullSolid.GetSolidFaces();
                        if (!partFaces.IsNullOrEmptyIList())
                        {
                            // Only planar faces whose normal matches the frame-to-sheathing
                            // direction are kept. Cylindrical faces and faces pointing any other
                            // way are dropped, and a part with no remaining face yields nothing.
                            partFaces.RemoveAll(x => x is CylindricalFace || !x.GetNormal().IsVectorsEqual(directionFromFrameToSheathing));

                            if (!partFaces.IsNullOrEmptyIList())
                            {

                                // Two planes are used. Edges are clipped and offset on the
                                // front-face plane, which is found with the reversed direction,
                                // and the finished lines are projected onto the face plane taken
                                // from the part info.
                                var facePlane = partInfo.GetFacePlane();
                                var partFrontFace = PartUtilities.GetPartFrontFace(directionFromFrameToSheathing.Negate(), partInfo.Part);
                                var partFrontFacePlane = PlaneUtils.NewPlane(partFrontFace.FaceNormal, partFrontFace.Origin);
                                // The minimum distance between lines also works here as the
                                // minimum length a clipped segment needs before it is considered;
                                // shorter pieces are ignored.
                                var offsetLimit = currentLayerConfig.GetOffset(NailingLineOffsetType.MinimumDistanceBetweenLines);






                                var nailingGeometryPartSources = new List<PartNailingSource>();
                                // Every edge of both the outer and the inner profile models is a
                                // candidate, and each is handled the same way.
                                foreach (var profileModel in partInfo.GetOutterAndInnerModels())
                                {
                                    foreach (var partEdge in profileModel.GetAllEdges())
                                    {
                                        // An exception on one edge is caught below and skips only
                                        // that edge.
                                        try
                                        {
                                            Curve nonModelCurveInfoPlaneProject = partEdge.EdgeCurve.ProjectionOnPlane(partFrontFacePlane); //nail plate is projecting against the beams.. not againt the wall
                                            if (nonModelCurveInfoPlaneProject != null)
                                            {
                                                var op = new SolidCurveIntersectionOptions();
                                                // CurveSegmentsInside returns only the stretches of
                                                // the projected edge that lie inside the unioned
                                                // solid, so parts of the edge beyond the material
                                                // are cut off.
                                                op.ResultType = SolidCurveIntersectionMode.CurveSegmentsInside;

                                                var curveIntersectionSource = fullSolid.IntersectWithCurve(nonModelCurveInfoPlaneProject, op).ToList();


                                                // Touching parallel pieces are merged, so one
                                                // straight run that the intersection split counts as
                                                // a single segment. If the merge returns null, the
                                                // list becomes null and the check below stops this
                                                // edge.
                                                curveIntersectionSource = curveIntersectionSource.ConnectConnectedParallelCurves()?.ToList();
                                                if (!curveIntersectionSource.IsNullOrEmptyIList())
                                                {
                                                    // Example: with offsetLimit 1.0 and segments of 0.5
                                                    // and 3.0, exactly one segment exceeds the limit, so
                                                    // the flag is true. With segments of 2.0 and 3.0 the
                                                    // flag is false, and each segment is offset on its
                                                    // own.
                                                    var singleLongSegment = curveIntersectionSource.Count(x => x.ApproximateLength > offsetLimit) == 1;
                                                    foreach (var edgeOnBack in curveIntersectionSource)
                                                    {
                                                        if (edgeOnBack.ApproximateLength > offsetLimit)
                                                        {
                                                            // With a single segment the full projected edge is tried
                                                            // first; only if it gives no line, or several segments are
                                                            // longer than the limit, is the clipped segment inside the solid used.
                                                            var initLineSource = singleLongSegment
                                                                ? CalculateInitialLine(currentLayerConfig, partFaces, partEdge, nonModelCurveInfoPlaneProject,
                                                                    partInfo, profileModel, frameHost, frameHost.Document.Application.ShortCurveTolerance)
                                                                : null;

                                                            PartNailingSource nailingPartSource = null;

                                                            // A non-null result from the full-edge attempt wins,
                                                            // and the clipped segment is tried only when that
                                                            // result is null. So each segment gives at most one
                                                            // source.
                                                            if (initLineSource != null)
                                                            {
                                                                nailingPartSource = new PartNailingSource
                                                                {
                                                                    NailingCurves = new List<Curve>() { initLineSource.ProjectionOnPlane(facePlane) }
                                                                };
                                                            }
                                                            else
                                                            {
                                                                // The clipped segment is passed as edgeOnBack, but
                                                                // the inward direction is still worked out from the
                                                                // full edge curve.
                                                                var initLine = CalculateInitialLine(currentLayerConfig, partFaces, partEdge, edgeOnBack,
                                                                    partInfo, profileModel, frameHost, frameHost.Document.Application.ShortCurveTolerance);

                                                                if (initLine != null)
                                                                {
                                                                    nailingPartSource = new PartNailingSource
                                                                    {
                                                                        NailingCurves = new List<Curve>() { initLine.ProjectionOnPlane(facePlane) }
                                                                    };
                                                                }
                                                            }







                                                            if (nailingPartSource != null)
                                                            {
                                                                // This writes to the edge object that belongs to the
                                                                // profile model and marks it Internal for any later
                                                                // reader; the same object is then attached to the
                                                                // source.
                                                                partEdge.EdgePositionByProfile = PartEdgePosition.Internal;
                                                                nailingPartSource.EdgeInfo = partEdge;
                                                                nailingGeometryPartSources.Add(nailingPartSource);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception exception)
                                        {

                                        }

                                    }
                                }


                                try
                                {
                                    // The sheet whose UniqueId matches this part supplies the two
                                    // center lines. A part with no matching sheet keeps only the
                                    // sources from its edges.
                                    var sheet = layer.Sheets.Find(ps => ps.E.UniqueId == partInfo.Part.UniqueId);

                                    if (sheet != null)
                                    {

                                        // Tail and heel lines are optional. An offset of zero
                                        // disables each one, and a center line shorter than its
                                        // offset is skipped; for example, with a tail offset of
                                        // 2.0, a center line of 1.5 gives no tail line.
                                        var tailNailOffset = currentLayerConfig.GetOffset(NailingLineOffsetType.TopCrossElementDistance);

                                        if (!tailNailOffset.IsDoublesEqual(0d))
                                        {
                                            if (sheet.BP.CenterL.ApproximateLength.IsMoreOrEqual(tailNailOffset))
                                            {

                                                //for Tail
                                                var partEdge = new PartEdgeInfo(sheet.BP.CenterL, EdgePosition.TopCross);
                                                // A new PartEdgeInfo wraps the center line so
                                                // CalculateInitialLine can take the inward direction
                                                // from it. Unlike the edge sources, the sources
                                                // built here get no EdgeInfo.
                                                var nonModelCurveInfoPlaneProject =
                                                    sheet.BP.CenterL.ProjectionOnPlane(partFrontFacePlane); //nail plate is projecting against the beams.. not against the wall


                                                var op = new SolidCurveIntersectionOptions();
                                                op.ResultType = SolidCurveIntersectionMode.CurveSegmentsInside;



                                                // The center line is clipped against the same
                                                // unioned solid as the profile edges.
                                                var curveIntersectionSource =
                                                    fullSolid.IntersectWithCurve(nonModelCurveInfoPlaneProject, op).ToList();


                                                curveIntersectionSource = curveIntersectionSource.ConnectConnectedParallelCurves()?.ToList();
                                                if (!curveIntersectionSource.IsNullOrEmptyIList())
                                                {
                                                    foreach (var edgeOnBack in curveIntersectionSource)
                                                    {
                                                        if (edgeOnBack.ApproximateLength > offsetLimit)
                                                        {
                                                            // Every clipped segment longer than the limit is
                                                            // processed. There is no first attempt with the full
                                                            // curve as there is for profile edges, and
                                                            // partInfo.ProfileModel is used instead of a loop
                                                            // model.
                                                            var initialLineSource =
                                                                CalculateInitialLine(currentLayerConfig, partFaces, partEdge, edgeOnBack, partInfo,
                                                                    partInfo.ProfileModel,
                                                                    frameHost, frameHost.Document.Application.ShortCurveTolerance);



                                                            if (initialLineSource != null)
                                                            {
                                                                nailingGeometryPartSources.Add(new PartNailingSource
                                                                {
                                                                    NailingCurves = new List<Curve>() { initialLineSource.ProjectionOnPlane(facePlane) }
                                                                });
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }





                                        // The heel line goes through the same steps as the tail
                                        // line, using the other center line and the bottom cross
                                        // element distance.
                                        var heelNailOffset = currentLayerConfig.GetOffset(NailingLineOffsetType.BottomCrossElementDistance);

                                        if (!heelNailOffset.IsDoublesEqual(0d))
                                        {
                                            if (sheet.BP.CenterH.ApproximateLength.IsMoreOrEqual(heelNailOffset))
                                            {

                                                //for Heel
                                                var partEdge = new PartEdgeInfo(sheet.BP.CenterH, EdgePosition.TopCross);
                                                var nonModelCurveInfoPlaneProject = sheet.BP.CenterH.ProjectionOnPlane(partFrontFacePlane); //nail plate is projecting against the beams.. not against the wall


                                                var op = new SolidCurveIntersectionOptions();
                                                op.ResultType = SolidCurveIntersectionMode.CurveSegmentsInside;



                                                var curveIntersectionSource =
                                                    fullSolid.IntersectWithCurve(nonModelCurveInfoPlaneProject, op).ToList();


                                                curveIntersectionSource = curveIntersectionSource.ConnectConnectedParallelCurves()?.ToList();
                                                if (!curveIntersectionSource.IsNullOrEmptyIList())
                                                {
                                                    foreach (var edgeOnBack in curveIntersectionSource)
                                                    {
                                                        if (edgeOnBack.ApproximateLength > offsetLimit)
                                                        {
                                                            var initialLineSource =
                                                                CalculateInitialLine(currentLayerConfig, partFaces, partEdge, edgeOnBack, partInfo,
                                                                    partInfo.ProfileModel,
                                                                    frameHost, frameHost.Document.Application.ShortCurveTolerance);



                                                            if (initialLineSource != null)
                                                            {
                                                                nailingGeometryPartSources.Add(new PartNailingSource
                                                                {
                                                                    NailingCurves = new List<Curve>() { initialLineSource.ProjectionOnPlane(facePlane) }
                                                                });
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                                catch
                                {

                                }



                                // Parts that yield no source add nothing, so the result can hold
                                // fewer entries than partInfos.
                                if (!nailingGeometryPartSources.IsNullOrEmptyIList())
                                {
                                    nailingGeometryPartSources = CalculateFinalNailingCurves(nailingGeometryPartSources);

                                    partsNailingInfos.Add(new PartNailingInfo(partInfo, nailingGeometryPartSources));
                                }

                            }
                        }
                    }
                    }
                    catch
                    {
                    }
                }

                #endregion InitializeTempleteData



                #region CncDataFormatSet

                // Only a non-empty list is sorted and returned; otherwise control falls through to
                // the null return.
                if (!partsNailingInfos.IsNullOrEmptyIList())
                {
                    return NailingAnalysisEngine.SortByPartBottomLeftPoint(frameHost, partsNailingInfos);
                }



                #endregion CncDataFormatSet
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Turns one clipped segment into a nailing line, or returns null. It moves the segment
        /// inward from its edge, then rejects it unless its length minus twice the overlap exceeds
        /// both the short-curve tolerance and the minimum line distance. Example: a length of 10
        /// with an overlap of 1 and a minimum distance of 3 gives 8, which passes.
        /// </summary>
        private Curve CalculateInitialLine(CurrentCncNailingConfiguration currentLayerConfig, List<Face> frameNailingFaces,
                                          PartEdgeInfo partEdge, Curve edgeOnBack, PartAnalysisInfo partInfo,
                                          PartProfileModel profileModel, FramingHost frameHost, double shortCurveTolerance)
        {
            try
            {
                var overlaping = currentLayerConfig.GetOffset(NailingLineOffsetType.OppositeBladeOverlappingTopAndBottom);
                var minDistanceBetweenNailingLines = currentLayerConfig.GetOffset(NailingLineOffsetType.MinimumDistanceBetweenLines);
                var minLength = currentLayerConfig.GetOffset(NailingLineOffsetType.MinimumLineLength);


                // The direction comes from the full edge curve and the part's front face, not from
                // the clipped segment, so all segments of one edge move the same way.
                var vectorFromCurveToFace = VectorFrompartEdgeToInsidePart(shortCurveTolerance,
                    profileModel, partEdge,
                    partEdge.EdgeCurve, partInfo.PartFrontFace);


                var offsetFromEdge = GetOffsetFromEdge(partEdge, currentLayerConfig);
                // The segment is translated along the inward vector by offsetFromEdge, and its
                // length does not change at this step.
                var curveOnSpecificDistance = edgeOnBack.CreateTransformed(Transform.CreateTranslation(vectorFromCurveToFace * offsetFromEdge));





                if (curveOnSpecificDistance.ApproximateLength - overlaping * 2 > shortCurveTolerance && (curveOnSpecificDistance.ApproximateLength - overlaping * 2 > minDistanceBetweenNailingLines))
                {
                    // Lines parallel to the frame's bottom-to-top vector, in either direction
                    // within 0.0001, are cut at each end by the minimum line length; all other
                    // lines are cut by the overlap. Both calls pass negative amounts to
                    // LenthenCurve.
                    if (frameHost.Fv.BottomToTop.AreEqualInAnyDirection(curveOnSpecificDistance.Direction(), 0.0001))
                    {
                        curveOnSpecificDistance = curveOnSpecificDistance.LenthenCurve(-minLength, -minLength);
                    }
                    else
                    {
                        curveOnSpecificDistance = curveOnSpecificDistance.LenthenCurve(-overlaping, -overlaping);
                    }

                    // The returned curve still lies on the front-face plane, and the caller
                    // projects it onto the face plane.
                    return curveOnSpecificDistance;
                }
            }
            catch
            {
            }

            return null;
        }


        private List<PartNailingSource> CalculateFinalNailingCurves(List<PartNailingSource> nailingCurves)
        {
            return nailingCurves;
        }

        /// <summary>
        /// Starts from the engine's edge-to-inside vector. It steps from the edge midpoint
        /// (normalized parameter 0.5) by the short-curve tolerance along that vector and checks
        /// whether the new point lies on backFace within 0.0001. If the point is off the face, the
        /// vector pointed away from the face and is negated; otherwise it is kept as it is.
        /// </summary>
        public static XYZ VectorFrompartEdgeToInsidePart(double shortCurveTolerance, PartProfileModel profileModel, PartEdgeInfo partEdge, Curve edgeOnBack,
                                                         Face backFace)
        {
            var vectorFromCurveToFace = NailingAnalysisEngine.VectorFrompartEdgeToInsidePart(profileModel, partEdge, backFace, null);
            var backPoint = edgeOnBack.Evaluate(0.5, true) + vectorFromCurveToFace * shortCurveTolerance;

            if (!backFace.IsPointOnFace(backPoint, 0.0001))
            {
                vectorFromCurveToFace = vectorFromCurveToFace.Negate();
            }

            return vectorFromCurveToFace;
        }

        /// <summary>
        /// Returns the opposite-blade overlap for TopCross edges and the distance from the solid
        /// edge for every other edge type. CalculateInitialLine multiplies the inward vector by
        /// this value.
        /// </summary>
        public double GetOffsetFromEdge(PartEdgeInfo partEdge, CurrentCncNailingConfiguration currentLayerConfig)
        {
            if (partEdge.EdgeType == PartEdgeType.TopCross)
            {
                return currentLayerConfig.GetOffset(NailingLineOffsetType.OppositeBladeOverlappingTopAndBottom);
            }


            #region SetOffsetLayerNailingProp

            return currentLayerConfig.GetOffset(NailingLineOffsetType.DistanceFromSolidEdge);
            #endregion
        }
    }
}
