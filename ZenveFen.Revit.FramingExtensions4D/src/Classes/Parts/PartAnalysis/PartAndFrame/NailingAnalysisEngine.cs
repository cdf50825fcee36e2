/*
 * Computes nailing lines for sheathing parts laid over framing beams. Export first builds a
 * PartAnalysisInfo from each part's front face and compares the parts pairwise. For each part it
 * then extrudes the part profile toward the frame to find the beams under it, and clips each
 * beam's curve to the part and to the beam's own inflated face solid. The resulting
 * PartNailingSource objects are mutated in place by a fixed sequence of static steps:
 * InitNailingCurves, CalculateNailingAlongPartEdges, CalculateFinalNailingCurves and
 * ProjectOnPartFrontFace. The results are sorted by each part's bottom-left point. Most failures
 * are caught and only drop the part, source or edge concerned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.Comparers;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using ZenveFen.Geometry;
using ZenveFen.Utilities;
using ZenveFen.Geometry.Extensions;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    /// <summary>
    /// Holds the offset configuration and the beam filter used by Export. All geometric steps are
    /// static and work only on the objects passed to them.
    /// </summary>
    public class NailingAnalysisEngine
    {
        /// <summary>
        /// Source of every offset distance, read through GetOffset when Export passes it to
        /// CalculateNailingAlongPartEdges and CalculateFinalNailingCurves.
        /// </summary>
        private CurrentCncNailingConfiguration _currentConfig;
        /// <summary>
        /// Narrows the beams found under a part before nailing sources are built for them. It is
        /// never null after construction.
        /// </summary>
        private Func<List<FamilyInstance>, List<FamilyInstance>> _validBeamsUnderPartFilter;

        public NailingAnalysisEngine(CurrentCncNailingConfiguration currentConfig, Func<List<FamilyInstance>, List<FamilyInstance>> validBeamsUnderPartFilter = null)
        {
            _currentConfig = currentConfig;

            _validBeamsUnderPartFilter = validBeamsUnderPartFilter;
            // A missing filter is replaced by the identity function, so Export can call it without
            // a null check and keeps every intersecting beam.
            if (_validBeamsUnderPartFilter == null)
            {
                _validBeamsUnderPartFilter = x => x;
            }
        }

        /// <summary>
        /// Returns one PartNailingInfo per part that has a profile and at least one beam whose
        /// curve survives clipping. The list may be empty. If an exception escapes the per-part
        /// handling, the infos gathered so far are still sorted and returned.
        /// </summary>
        public List<PartNailingInfo> Export
            (
                FramingHost frameHost,
                List<Part> layerParts,
                List<FamilyInstance> allBeams,
                double distanceFromPartOuterFaceToFramingLayerOuterFace,

                XYZ directionFromFrameToSheathing
            )
        {
            var partNailingInfos = new List<PartNailingInfo>();
            try
            {
                // The sheathing direction serves as the normal for picking each part's front face,
                // so the face looking away from the frame is analysed.
                List<PartAnalysisInfo> partInfos = GetPartInfos(layerParts, frameHost, directionFromFrameToSheathing);
                // Every pair of parts is compared once, and this happens before the loop below
                // reads any part info.
                Analyse(partInfos);


                // Thin extrusion depth used for the solid that clips beam curves. The deeper solid
                // built with distanceFromPartOuterFaceToFramingLayerOuterFace is used only to
                // select beams.
                Int32 extrusionDepth = 1;
                // Extrusion points from the sheathing back toward the framing, where the beams
                // are.
                var extrusionDir = directionFromFrameToSheathing.Negate();

                foreach (var partInfo in partInfos)
                {
                    // A part whose profile model could not be built gets no nailing and is left
                    // out of the result.
                    if (partInfo.ProfileModel == null)
                    {
                        continue;
                    }

                    // An exception here discards only the current part; the loop continues with
                    // the next one.
                    try
                    {
                        // This solid reaches from the part to the outer face of the framing layer,
                        // so beams behind the part intersect it.
                        Solid inflatedPartSolid = GetInflatedSolid(partInfo.ProfileModel, extrusionDir, distanceFromPartOuterFaceToFramingLayerOuterFace);

                        if (inflatedPartSolid != null)
                        {
                            var elementIntersectsSolidFilter = new ElementIntersectsSolidFilter(inflatedPartSolid);

                            // Revit's ElementIntersectsSolidFilter is evaluated element by element
                            // on the given beam list instead of through a collector.
                            List<FamilyInstance> elementsUnderPart = allBeams.Where(x => elementIntersectsSolidFilter.PassesFilter(x)).ToList();
                            elementsUnderPart = _validBeamsUnderPartFilter(elementsUnderPart);

                            // The selection solid is replaced by the depth-1 solid. From here on,
                            // the clipping in ClipToPartAndBeamSolid uses only this thinner solid.
                            inflatedPartSolid = GetInflatedSolid(partInfo.ProfileModel, extrusionDir, extrusionDepth);

                            var nailingSources = new List<PartNailingSource>();

                            foreach (var beamUnderPart in elementsUnderPart)
                            {
                                var nailingSource = new PartNailingSource(beamUnderPart);
                                // A beam with no usable curve cannot produce a nailing line, so no
                                // source is kept for it.
                                if (nailingSource.ElementCurve != null)
                                {
                                    ClipToPartAndBeamSolid(frameHost, nailingSource, inflatedPartSolid, directionFromFrameToSheathing, extrusionDir, extrusionDepth, partInfo);
                                    nailingSources.Add(nailingSource);
                                }
                            }


                            // Sources whose curve found no segment inside both the part and the
                            // beam solid are dropped, so the later steps only see sources with at
                            // least one segment.
                            nailingSources.RemoveAll(x => x.ElementCurvesClipedToPartAndElementSolid.Count == 0);
                            if (!nailingSources.IsNullOrEmptyIList())
                            {
                                // The order matters. InitNailingCurves creates NailingCurves and
                                // the index-aligned NailingCurvesOriginal. The edge step then
                                // moves and clips those curves. The final step shortens the free
                                // ends, and projection onto the face comes last.
                                InitNailingCurves(nailingSources);
                                CalculateNailingAlongPartEdges(frameHost, nailingSources, partInfo, _currentConfig);
                                CalculateFinalNailingCurves(nailingSources, _currentConfig);
                                ProjectOnPartFrontFace(nailingSources, partInfo);

                                partNailingInfos.Add(new PartNailingInfo(partInfo, nailingSources));
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }

            // Sorting happens even when the list is empty or when an error stopped the loop early.
            return SortByPartBottomLeftPoint(frameHost, partNailingInfos);
        }

        /// <summary>
        /// Orders the infos with a comparer built from the frame's left-to-right and bottom-to-top
        /// directions, applied to each profile's BottomLeftPoint. If the comparer or a key access
        /// throws, the list is returned in its original order.
        /// </summary>
        public static List<PartNailingInfo> SortByPartBottomLeftPoint(FramingHost frameHost, List<PartNailingInfo> partNailingInfos)
        {
            try
            {
                var xYZ_ByMultipleDirectionComparer = new XYZ_ByMultipleDirectionComparer(frameHost.Fv.LeftToRight, frameHost.Fv.BottomToTop);
                partNailingInfos = partNailingInfos.OrderBy(x => x.PartInfo.ProfileModel.BottomLeftPoint, xYZ_ByMultipleDirectionComparer).ToList();
            }
            catch
            {
            }

            return partNailingInfos;
        }

        /// <summary>
        /// Fills the source's curve-to-part segments and its inflated beam solid, then lets the
        /// source intersect each part segment with the beam solid. When the beam solid cannot be
        /// built, ElementCurvesClipedToPart is still set but no segment is passed to
        /// InitIntersectWithBeamSolid.
        /// </summary>
        public static void ClipToPartAndBeamSolid(FramingHost frameHost, PartNailingSource nailingSource, Solid inflatedPartSolid, XYZ directionFromFrameToSheathing, XYZ extrusionDir, Int32 extrusionDepth, PartAnalysisInfo partInfo)
        {
            var opt = new SolidCurveIntersectionOptions();
            // CurveSegmentsInside makes IntersectWithCurve return only the portions of the curve
            // that lie inside the solid.
            opt.ResultType = SolidCurveIntersectionMode.CurveSegmentsInside;

            nailingSource.InfatedPartSolid = inflatedPartSolid;

            // The beam curve is extended by 3 at both ends before clipping, so a curve ending on
            // or just short of the part boundary still crosses the whole part solid.
            Int32 legthenCurve = 3;

            nailingSource.ElementCurvesClipedToPart = ToList(inflatedPartSolid.IntersectWithCurve(LegthenCurve(nailingSource.ElementCurve, legthenCurve, legthenCurve), opt));

            // Besides returning the solid, GetInflatedBeamSolids sets ElementFaceCurveModel on the
            // source. The fallback below reads that model to measure the beam.
            nailingSource.InfatedBeamSolid = GetInflatedBeamSolids(frameHost, nailingSource.Element, directionFromFrameToSheathing, nailingSource, extrusionDir, extrusionDepth);

            if (nailingSource.InfatedBeamSolid != null)
            {
                // The beam's axis may miss the part even though the beam itself lies under it, for
                // example at a part edge. The curve is then retried shifted by half the beam width
                // to one side, and then to the other. For a beam 0.15 wide, each shift is 0.075.
                if (nailingSource.ElementCurvesClipedToPart.Count == 0)
                {
                    // The in-plane direction across the beam is the beam direction crossed with
                    // the part normal. The beam width is measured along it.
                    XYZ normal = nailingSource.ElementLcCurve.GetVectorOfCurve().CrossProduct(partInfo.ProfileModel.Normal);
                    Double beamSectionSizeByNormal = GetBeamSizeByDirection(frameHost.Document, nailingSource.ElementFaceCurveModel.AllCurves, normal);
                    nailingSource.Width = beamSectionSizeByNormal;
                    nailingSource.ElementCurve = LineUtils.MoveLine(nailingSource.ElementLcCurve as Line, normal * beamSectionSizeByNormal / 2);

                    nailingSource.ElementCurvesClipedToPart = ToList(inflatedPartSolid.IntersectWithCurve(LegthenCurve(nailingSource.ElementCurve, legthenCurve, legthenCurve), opt));
                    if (nailingSource.ElementCurvesClipedToPart.Count == 0)
                    {
                        // This second try starts again from ElementLcCurve, not from the first
                        // shifted curve, so it lands half a width on the opposite side of the
                        // axis.
                        nailingSource.ElementCurve = LineUtils.MoveLine(nailingSource.ElementLcCurve as Line, normal.Negate() * beamSectionSizeByNormal / 2);
                        nailingSource.ElementCurvesClipedToPart = ToList(inflatedPartSolid.IntersectWithCurve(LegthenCurve(nailingSource.ElementCurve, legthenCurve, legthenCurve), opt));
                    }
                }

                // Each part segment is handed to the source separately. Export later drops the
                // source if ElementCurvesClipedToPartAndElementSolid is empty.
                foreach (var curveClipedToPart in nailingSource.ElementCurvesClipedToPart)
                {
                    nailingSource.InitIntersectWithBeamSolid(curveClipedToPart);
                }
            }
        }

        /// <summary>
        /// Flattens every nailing curve onto the plane of the part's front face. It runs after all
        /// offsets, so the moves and shortenings are computed on the unprojected curves.
        /// </summary>
        public static void ProjectOnPartFrontFace(List<PartNailingSource> partNailingSources, PartAnalysisInfo partInfo)
        {
            for (Int32 i = 0; i < partNailingSources.Count; i++)
            {
                for (Int32 j = 0; j < partNailingSources[i].NailingCurves.Count; j++)
                {
                    partNailingSources[i].NailingCurves[j] = partNailingSources[i].NailingCurves[j].CurveProjectionOnPlane(partInfo.GetFacePlane());
                }
            }
        }

        /// <summary>
        /// Builds a solid from the beam face lying on its biggest face plane in the sheathing
        /// direction. When there is exactly one such face, every edge loop of it is inflated.
        /// Otherwise only the longest loop of each face is used. The loop solids are unioned, and
        /// the source's ElementFaceCurveModel is built from all of the transformed edges. The
        /// method returns null when no solid is produced or an exception occurs.
        /// </summary>
        private static Solid GetInflatedBeamSolids(FramingHost frameHost, Element el, XYZ directionFromFrameToSheathing, PartNailingSource nailingSource, XYZ extrusionDir, Int32 extrusionDepth)
        {
            try
            {
                List<FaceAndTransfom> faces = el.GetFacesOnBiggestFacePlaneAndTransformByDirection(directionFromFrameToSheathing);
                if (faces.Count == 1)
                {
                    FaceAndTransfom beamFaceParallelToSheathing = el.GetBiggestFaceAndTransformByDirection(directionFromFrameToSheathing);

                    List<Curve> allBeamCurves = new List<Curve>();
                    List<Solid> infaltedCurveSolids = new List<Solid>();

                    foreach (EdgeArray edgeLoop in beamFaceParallelToSheathing.Face.EdgeLoops)
                    {
                        var beamsFaceEdges = edgeLoop.GetEdgesAsCurves();
                        // Face edges are in the face's local coordinates, and applying T brings
                        // them into model coordinates to match the part geometry.
                        beamsFaceEdges = beamsFaceEdges.Select(x => x.CreateTransformed(beamFaceParallelToSheathing.T)).ToList();

                        Solid inflatedSolid = GetInflatedSolid(beamsFaceEdges, extrusionDir, extrusionDepth);
                        // In this branch, a loop whose solid fails is skipped, and its edges are
                        // also left out of the face model.
                        if (inflatedSolid != null)
                        {
                            infaltedCurveSolids.Add(inflatedSolid);
                            allBeamCurves.AddRange(beamsFaceEdges);
                        }
                    }

                    if (!infaltedCurveSolids.IsNullOrEmptyIList())
                    {
                        nailingSource.ElementFaceCurveModel = ProfileCurveUtils.GetFaceProfileModel(allBeamCurves.ConvertToArray(), frameHost.Fv.LeftToRight, frameHost.Fv.BottomToTop);

                        // The loop solids are folded into one by successive unions, starting from
                        // the first.
                        Solid resultOfBooleanOperations = infaltedCurveSolids.First();
                        for (int i = 1; i < infaltedCurveSolids.Count; i++)
                        {
                            Solid infaltedCurveSolid = infaltedCurveSolids[i];
                            resultOfBooleanOperations = BooleanOperationsUtils.ExecuteBooleanOperation(resultOfBooleanOperations, infaltedCurveSolid, BooleanOperationsType.Union);
                        }

                        return resultOfBooleanOperations;
                    }
                }
                else
                {
                    try
                    {
                        List<Curve> allBeamCurves = new List<Curve>();
                        List<Solid> infaltedCurveSolids = new List<Solid>();

                        foreach (var multiFace in faces)
                        {
                            // For each face, only the longest loop is kept, so inner loops such as
                            // holes are not inflated here.
                            var beamsFaceEdges = multiFace.Face.EdgeLoops.GetLongestEdgeLoop().GetEdgesAsCurves();
                            beamsFaceEdges = beamsFaceEdges.Select(x => x.CreateTransformed(multiFace.T)).ToList();

                            Solid inflatedSolid = GetInflatedSolid(beamsFaceEdges, extrusionDir, extrusionDepth);
                            infaltedCurveSolids.Add(inflatedSolid);
                            allBeamCurves.AddRange(beamsFaceEdges);
                        }

                        if (!infaltedCurveSolids.IsNullOrEmptyIList())
                        {
                            nailingSource.ElementFaceCurveModel = ProfileCurveUtils.GetFaceProfileModel(allBeamCurves.ConvertToArray(), frameHost.Fv.LeftToRight, frameHost.Fv.BottomToTop);

                            Solid resultOfBooleanOperations = infaltedCurveSolids.First();
                            for (int i = 1; i < infaltedCurveSolids.Count; i++)
                            {
                                Solid infaltedCurveSolid = infaltedCurveSolids[i];
                                resultOfBooleanOperations = BooleanOperationsUtils.ExecuteBooleanOperation(resultOfBooleanOperations, infaltedCurveSolid, BooleanOperationsType.Union);
                            }

                            return resultOfBooleanOperations;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Converts Revit's intersection result into a list of curves. It returns an empty list,
        /// never null, when the input is null or the conversion throws.
        /// </summary>
        public static List<Curve> ToList(SolidCurveIntersection intersectWithCurve)
        {
            var ret = new List<Curve>();

            try
            {
                if (intersectWithCurve != null)
                {
                    return intersectWithCurve.ToList();
                }
            }
            catch
            {
            }

            return ret;
        }

        /// <summary>
        /// Moves and shortens nailing curves relative to the part's edges in three passes. First,
        /// the curves of beams parallel to a free or joining edge are pushed inward by the
        /// configured offsets. Second, curves still lying on the beam's axis are pushed sideways by
        /// FromSelf_Nr3. Third, curves of beams that are cut by the part boundary are shortened
        /// where they end on an edge. The passes use each source's current NailingCurves, so their
        /// order matters.
        /// </summary>
        public static void CalculateNailingAlongPartEdges(FramingHost frameHost, List<PartNailingSource> partNailingSources, PartAnalysisInfo partInfo, CurrentCncNailingConfiguration currentConfig)
        {
            try
            {
                Double distToSideEdge = currentConfig.GetOffset(NailingLineOffsetType.FromSideEdge_Nr1);
                Double distToParallelSplitEdge = currentConfig.GetOffset(NailingLineOffsetType.FromParallelSplitEdge_Nr2);
                Double distToSplitingEdge = currentConfig.GetOffset(NailingLineOffsetType.FromSplitingEdge_Nr5);
                Double distToSplitingEdgeVertical = currentConfig.GetOffset(NailingLineOffsetType.FromSplitingEdgeVertical_Nr5);
                Double minimalToSideEdge = currentConfig.GetOffset(NailingLineOffsetType.MinimalFromSideEdge_Nr6);

                // All distance tests in this method compare curves after projecting them onto this
                // one face plane. This keeps the sheathing thickness out of the distances.
                var facePlane = partInfo.GetFacePlane();

                // Both the outer boundary and any inner loops are processed, so holes in the part
                // also get edge offsets.
                foreach (var profileModel in partInfo.GetOutterAndInnerModels())
                {
                    foreach (PartEdgeInfo partEdge in profileModel.GetAllEdges())
                    {
                        try
                        {
                            // The inward direction is computed once per edge and reused for every
                            // push along that edge.
                            XYZ vectorFrompartEdgeToInsidePart = VectorFrompartEdgeToInsidePart(profileModel, partEdge, partInfo.PartFrontFace);

                            if (partEdge.EdgeType == PartEdgeType.FreeSideEdge)
                            {
                                // Selects sources whose beam curve is parallel to the edge within
                                // 0.01 and overlaps it in the face plane, nearest beam first.
                                // Sources that are parallel but do not overlap give a null common
                                // line and are filtered out.
                                var parallelSources = from nailingSource in partNailingSources.Where(nailingSource => nailingSource.ElementCurve.AreParallel(partEdge.EdgeCurve, 0.01))
                                         let edgeVector = partEdge.EdgeCurve.GetVectorOfCurve()
                                         let edgeOnPlane = partEdge.EdgeCurve.CurveProjectionOnPlane(facePlane)
                                         let beamOnPlane = nailingSource.ElementCurve.CurveProjectionOnPlane(facePlane)
                                         let commonLine = (edgeOnPlane as Line).GetCommonLine(beamOnPlane.MakeCurveGoDirection(edgeVector) as Line, partInfo.ProfileModel.Normal, vectorFrompartEdgeToInsidePart, true)
                                         where commonLine != null
                                         let distance = (beamOnPlane.GetDistanceBetweenParallelLines(partEdge.EdgeCurve.CurveProjectionOnPlane(facePlane)))
                                         orderby distance
                                         select new { DistanceFromEdge = distance, NailingSource = nailingSource, PartEdge = partEdge };

                                foreach (var parallelSource in parallelSources)
                                {
                                    if (parallelSource != null)
                                    {
                                        try
                                        {
                                            // Unsigned distances from the part edge to every beam
                                            // face edge parallel to it, nearest first.
                                            var beamsEdegesParallelToPart = from beamsEdge in parallelSource.NailingSource.ElementFaceCurveModel.AllCurves.Where(beamsEdge => beamsEdge.AreParallel(partEdge.EdgeCurve, 0.01))
                                                                            let partEdgeOnPlane = partEdge.EdgeCurve.CurveProjectionOnPlane(facePlane)
                                                                            let beamsEdeOnPlane = beamsEdge.CurveProjectionOnPlane(facePlane)
                                                                            let distanceFromPartEdgeToBeamEdge = beamsEdeOnPlane.GetDistanceBetweenParallelLines(partEdgeOnPlane)
                                                                            orderby distanceFromPartEdgeToBeamEdge
                                                                            select distanceFromPartEdgeToBeamEdge;

                                            // When no beam edge is parallel, FirstOrDefault yields
                                            // 0, and the flush case below is taken.
                                            var nearestEdgeDistance = beamsEdegesParallelToPart.FirstOrDefault();
                                            // Flush case: the beam's face edge coincides with the
                                            // part edge. The nailing line is moved to
                                            // FromSideEdge_Nr1 inside the part edge.
                                            if (nearestEdgeDistance.IsDoublesEqual(0))
                                            {
                                                for (Int32 i = 0; i < parallelSource.NailingSource.NailingCurves.Count; i++)
                                                {
                                                    // Target point: the edge start moved inward by the
                                                    // side-edge offset, then projected onto the face
                                                    // plane.
                                                    XYZ originPushPoint = partEdge.EdgeCurve.GetEndPoint(0) + vectorFrompartEdgeToInsidePart * distToSideEdge;
                                                    originPushPoint = originPushPoint.PointProjectionOnPlane(facePlane);
                                                    var lineStartOnPlane = parallelSource.NailingSource.NailingCurves[i].GetEndPoint(0).PointProjectionOnPlane(facePlane);
                                                    // The push is the inward vector scaled by the signed
                                                    // distance from the curve's start to the target,
                                                    // measured along that vector. For example, an offset
                                                    // of 0.05 and a curve start 0.02 inside the edge
                                                    // give a distance of magnitude 0.03.
                                                    XYZ pushPointOnCurve = vectorFrompartEdgeToInsidePart * lineStartOnPlane.GetDistanceInVerctorWithSign(originPushPoint, vectorFrompartEdgeToInsidePart);

                                                    MoveLineParallelToBeam(parallelSource.NailingSource, i, pushPointOnCurve, partInfo);
                                                    parallelSource.NailingSource.EdgeInfo = partEdge;
                                                }
                                            }
                                            else
                                            {
                                                // Same beam edges as above, but with distances
                                                // signed by the inward vector, so it is possible to
                                                // tell which side of the part edge each beam edge
                                                // lies on.
                                                var beamEdges = from beamsEdge in parallelSource.NailingSource.ElementFaceCurveModel.AllCurves.Where(beamsEdge => beamsEdge.AreParallel(partEdge.EdgeCurve, 0.01))
                                                          let partEdgeOnPlane = partEdge.EdgeCurve.CurveProjectionOnPlane(facePlane)
                                                          let beamsEdgeOnPlane = beamsEdge.CurveProjectionOnPlane(facePlane)
                                                          let distanceFromPartEdgeToBeamEdge = beamsEdgeOnPlane.GetDistanceBetweenParallelLinesWithSign(partEdgeOnPlane, vectorFrompartEdgeToInsidePart)
                                                          orderby distanceFromPartEdgeToBeamEdge
                                                          select new { DistanceFromPartEdgeToBeamEdge = distanceFromPartEdgeToBeamEdge, partEdgeOnPlane, beamsEdgeOnPlane };

                                                // Beam edges on both sides of the part edge mean the
                                                // beam straddles it.
                                                bool isThereInFrontOfPartEdges = beamEdges.Any(z => z.DistanceFromPartEdgeToBeamEdge < 0) && beamEdges.Any(z => z.DistanceFromPartEdgeToBeamEdge > 0);
                                                bool isAllInFrontOfPartEdges = beamEdges.All(z => z.DistanceFromPartEdgeToBeamEdge > 0);

                                                if (isThereInFrontOfPartEdges)
                                                {
                                                    // Among the beam edges on the positive side, the
                                                    // longest is preferred, and ties go to the nearest.
                                                    var innerEdgesLongestFirst = beamEdges.FindAllExt(z => z.DistanceFromPartEdgeToBeamEdge > 0)
                                                       .OrderByDescending(e => e.beamsEdgeOnPlane.ApproximateLength)
                                                       .ThenBy(e => e.DistanceFromPartEdgeToBeamEdge);

                                                    var innerEdgeDistance = innerEdgesLongestFirst.Where(z => z.DistanceFromPartEdgeToBeamEdge > 0).FirstOrDefault().DistanceFromPartEdgeToBeamEdge;

                                                    // The line is moved to MinimalFromSideEdge_Nr6 from
                                                    // the part edge only if the beam's inner edge lies
                                                    // farther in than that minimum; otherwise the curves
                                                    // stay put.
                                                    if (innerEdgeDistance > minimalToSideEdge)
                                                    {
                                                        for (Int32 i = 0; i < parallelSource.NailingSource.NailingCurves.Count; i++)
                                                        {
                                                            XYZ originPushPoint = partEdge.EdgeCurve.GetEndPoint(0) + vectorFrompartEdgeToInsidePart * minimalToSideEdge;
                                                            originPushPoint = originPushPoint.PointProjectionOnPlane(facePlane);
                                                            var lineStartOnPlane = parallelSource.NailingSource.NailingCurves[i].GetEndPoint(0).PointProjectionOnPlane(facePlane);
                                                            XYZ pushPointOnCurve = vectorFrompartEdgeToInsidePart * lineStartOnPlane.GetDistanceInVerctorWithSign(originPushPoint, vectorFrompartEdgeToInsidePart);

                                                            MoveLineParallelToBeam(parallelSource.NailingSource, i, pushPointOnCurve, partInfo);
                                                            parallelSource.NailingSource.EdgeInfo = partEdge;
                                                        }
                                                    }
                                                }
                                                else if (isAllInFrontOfPartEdges)
                                                {
                                                    // The sources are ordered by ascending signed
                                                    // distance, so First is the beam edge nearest to the
                                                    // part edge.
                                                    var nearestBeamEdge = beamEdges.First();
                                                    var nearestBeamEdgeDistance = nearestBeamEdge.DistanceFromPartEdgeToBeamEdge;
                                                    // When that nearest beam edge lies within the
                                                    // minimum distance of the part edge, the line is set
                                                    // at the minimum distance measured from the beam
                                                    // edge instead of the part edge.
                                                    if (DoubleUtilities.IsLessOrEqual(nearestBeamEdgeDistance, minimalToSideEdge))
                                                    {
                                                        for (Int32 i = 0; i < parallelSource.NailingSource.NailingCurves.Count; i++)
                                                        {
                                                            // The beam edge is already projected onto the face
                                                            // plane, so the target point needs no further
                                                            // projection here.
                                                            XYZ originPushPoint = nearestBeamEdge.beamsEdgeOnPlane.GetEndPoint(0) + vectorFrompartEdgeToInsidePart * minimalToSideEdge;
                                                            var lineStartOnPlane = parallelSource.NailingSource.NailingCurves[i].GetEndPoint(0).PointProjectionOnPlane(facePlane);
                                                            XYZ pushPointOnCurve = vectorFrompartEdgeToInsidePart * lineStartOnPlane.GetDistanceInVerctorWithSign(originPushPoint, vectorFrompartEdgeToInsidePart);

                                                            MoveLineParallelToBeam(parallelSource.NailingSource, i, pushPointOnCurve, partInfo);
                                                            parallelSource.NailingSource.EdgeInfo = partEdge;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            else if (partEdge.EdgeType == PartEdgeType.SideEdgeJoinsWithOtherPart)
                            {
                                var parallelSources = from nailingSource in partNailingSources.Where(nailingSource => nailingSource.ElementCurve.AreParallel(partEdge.EdgeCurve, 0.01))
                                         let edgeVector = partEdge.EdgeCurve.GetVectorOfCurve()
                                         let edgeOnPlane = partEdge.EdgeCurve.CurveProjectionOnPlane(facePlane)
                                         let beamOnPlane = nailingSource.ElementCurve.CurveProjectionOnPlane(facePlane)
                                         let commonLine = (edgeOnPlane as Line).GetCommonLine(beamOnPlane.MakeCurveGoDirection(edgeVector) as Line, partInfo.ProfileModel.Normal, vectorFrompartEdgeToInsidePart, true)
                                         where commonLine != null
                                         let distance = (beamOnPlane.GetDistanceBetweenParallelLines(partEdge.EdgeCurve.CurveProjectionOnPlane(facePlane)))
                                         orderby distance
                                         select new { DistanceFromEdge = distance, NailingSource = nailingSource, PartEdge = partEdge };

                                foreach (var parallelSource in parallelSources)
                                {
                                    if (parallelSource != null)
                                    {
                                        Boolean isIntersecting = false;
                                        // If the beam's inflated solid trims the part edge, the
                                        // beam lies under the joint. Each nailing curve is then
                                        // projected onto the edge's line before being pushed
                                        // inward.
                                        if (!parallelSource.NailingSource.InfatedBeamSolid.TrimCurvesBySolid(new List<Curve>() { partEdge.EdgeCurve }).IsNullOrEmptyIList())
                                        {
                                            Curve cloned = partEdge.EdgeCurve.Clone();
                                            // Unbounding the cloned edge lets each nailing curve
                                            // project fully onto the edge's infinite line instead
                                            // of being limited to the edge's extent.
                                            cloned.MakeUnbound();

                                            var cropped = new List<Curve>();
                                            foreach (var item in parallelSource.NailingSource.NailingCurves)
                                            {
                                                var proj = item.LineProjectationOnLine((Line)cloned);
                                                if (item != null)
                                                {
                                                    cropped.Add(proj);
                                                }
                                            }

                                            if (!cropped.IsNullOrEmptyIList())
                                            {
                                                parallelSource.NailingSource.NailingCurves = cropped;
                                                isIntersecting = true;
                                            }
                                        }

                                        // The push is applied either when the beam axis is on the
                                        // edge line or after the curves were placed on the edge
                                        // line above.
                                        if (parallelSource.DistanceFromEdge.IsDoublesEqual(0) | isIntersecting)
                                        {
                                            for (Int32 i = 0; i < parallelSource.NailingSource.NailingCurves.Count; i++)
                                            {
                                                // Unlike the free-edge cases, this push is a fixed
                                                // FromParallelSplitEdge_Nr2 step inward from
                                                // wherever the curve currently lies, not a move to a
                                                // target point.
                                                XYZ pushPointOnCurve = vectorFrompartEdgeToInsidePart * distToParallelSplitEdge;

                                                MoveLineParallelToBeam(parallelSource.NailingSource, i, pushPointOnCurve, partInfo);

                                                parallelSource.NailingSource.EdgeInfo = partEdge;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // Second pass: a curve at zero distance from the beam's axis was not moved by the
                // edge pass. It is shifted sideways by FromSelf_Nr3.
                Double distToSelf = currentConfig.GetOffset(NailingLineOffsetType.FromSelf_Nr3);

                foreach (PartNailingSource partNailingSource in partNailingSources)
                {
                    try
                    {
                        for (Int32 i = 0; i < partNailingSource.NailingCurves.Count; i++)
                        {
                            if (partNailingSource.ElementLcCurve.GetDistanceBetweenParallelLines(partNailingSource.NailingCurves[i]).IsDoublesEqual(0))
                            {
                                var nailingCurve = partNailingSource.NailingCurves[i];
                                // The shift is perpendicular to the curve within the part plane,
                                // on the side given by the cross product with the profile normal.
                                XYZ normal = nailingCurve.GetVectorOfCurve().CrossProduct(partInfo.ProfileModel.Normal);
                                XYZ pushPointOnCurve = normal * distToSelf;

                                MoveLineParallelToBeam(partNailingSource, i, pushPointOnCurve, partInfo);
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                foreach (PartProfileModel profileModel in partInfo.GetOutterAndInnerModels())
                {
                    foreach (PartEdgeInfo partEdge in profileModel.GetAllEdges())
                    {
                        // Third pass: only sources with at least one beam end outside the part,
                        // whose beam is not parallel to the current edge. A source may be matched
                        // again for another edge, and each match shortens its curves again.
                        var clippedSources = from nailingSource in partNailingSources
                                 let nailingSourceStartIsClippedToPart = !nailingSource.IsElementEndInPart(0)
                                 let nailingSourceEndIsClippedToPart = !nailingSource.IsElementEndInPart(1)
                                 where (nailingSourceStartIsClippedToPart || nailingSourceEndIsClippedToPart) && !nailingSource.ElementCurve.AreParallel(partEdge.EdgeCurve, 0.01)
                                 select new { NailingSourceStartIsClippedToPart = nailingSourceStartIsClippedToPart, NailingSourceEndIsClippedToPart = nailingSourceEndIsClippedToPart, NailingSource = nailingSource };

                        foreach (var clipped in clippedSources)
                        {
                            try
                            {
                                Double firstSideLengthenBy = 0;
                                Double lastSideLengthenBy = 0;

                                if (clipped.NailingSourceStartIsClippedToPart)
                                {
                                    // The start test uses only the first nailing curve's start
                                    // point, but the shortening chosen here is applied to every
                                    // curve of the source.
                                    var p = clipped.NailingSource.NailingCurves.FirstOrDefault().GetEndPoint(0);
                                    var p1 = p.PointProjectionOnPlane(facePlane);

                                    // The end is shortened only if it lies on this edge after
                                    // projection, so each end is trimmed by the edge it actually
                                    // touches.
                                    if (partEdge.EdgeCurve.CurveProjectionOnPlane(facePlane).IsPointOnCurve(p1))
                                    {
                                        if (partEdge.EdgeType == PartEdgeType.FreeSideEdge)
                                        {
                                            // Negative lengthening shortens the curve, here by
                                            // FromSideEdge_Nr1.
                                            firstSideLengthenBy = -distToSideEdge;

                                            #region Stud specific
                                            if (partEdge.EdgePositionByProfile == PartEdgePosition.Opposite)
                                            {
                                                var nailLineMoved = clipped.NailingSource.ElementCurveMoved.CurveProjectionOnPlane(facePlane);

                                                // On an edge with position Opposite, if the moved
                                                // beam line starts at least one beam width away from
                                                // the end point, a splitting-edge offset replaces
                                                // the side-edge offset. Vertical curves use the
                                                // vertical variant.
                                                if (nailLineMoved.GetEndPoint(0).DistanceTo(p1).IsMoreOrEqual(clipped.NailingSource.Width))
                                                {
                                                    if (frameHost.Fv.BottomToTop.AreEqualInAnyDirection(clipped.NailingSource.NailingCurves.FirstOrDefault().Direction(), 0.0001))
                                                    {
                                                        firstSideLengthenBy = -distToSplitingEdgeVertical;
                                                    }
                                                    else
                                                    {
                                                        firstSideLengthenBy = -distToSplitingEdge;
                                                    }
                                                }
                                            }
                                            #endregion
                                        }
                                        else if (partEdge.EdgeType == PartEdgeType.SideEdgeJoinsWithOtherPart)
                                        {
                                            // At a joint with another part, the end is always
                                            // pulled back by FromSplitingEdge_Nr5.
                                            firstSideLengthenBy = -distToSplitingEdge;
                                        }
                                    }
                                }

                                if (clipped.NailingSourceEndIsClippedToPart)
                                {
                                    // The end test mirrors the start test, using the last curve's
                                    // end point. The stud direction check below still reads the
                                    // first curve's direction.
                                    var p = clipped.NailingSource.NailingCurves.LastOrDefault().GetEndPoint(1);
                                    var p1 = p.PointProjectionOnPlane(facePlane);

                                    if (partEdge.EdgeCurve.CurveProjectionOnPlane(facePlane).IsPointOnCurve(p1))
                                    {
                                        if (partEdge.EdgeType == PartEdgeType.FreeSideEdge)
                                        {
                                            lastSideLengthenBy = -distToSideEdge;

                                            #region Stud specific
                                            if (partEdge.EdgePositionByProfile == PartEdgePosition.Opposite)
                                            {
                                                var nailLineMoved = clipped.NailingSource.ElementCurveMoved.CurveProjectionOnPlane(facePlane);

                                                if (nailLineMoved.GetEndPoint(1).DistanceTo(p1).IsMoreOrEqual(clipped.NailingSource.Width))
                                                {
                                                    if (frameHost.Fv.BottomToTop.AreEqualInAnyDirection(clipped.NailingSource.NailingCurves.FirstOrDefault().Direction(), 0.0001))
                                                    {
                                                        lastSideLengthenBy = -distToSplitingEdgeVertical;
                                                    }
                                                    else
                                                    {
                                                        lastSideLengthenBy = -distToSplitingEdge;
                                                    }
                                                }
                                            }
                                            #endregion
                                        }
                                        else if (partEdge.EdgeType == PartEdgeType.SideEdgeJoinsWithOtherPart)
                                        {
                                            lastSideLengthenBy = -distToSplitingEdge;
                                        }
                                    }
                                }

                                for (Int32 i = 0; i < clipped.NailingSource.NailingCurves.Count; i++)
                                {
                                    // Both ends are adjusted in one call. A zero value leaves that
                                    // end as it is.
                                    clipped.NailingSource.NailingCurves[i] = LegthenCurve(clipped.NailingSource.NailingCurves[i], firstSideLengthenBy, lastSideLengthenBy);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Extends the start and end by the given amounts, where negative values shorten. If the
        /// curve is not longer than the total shortening plus 0.001, it is returned unchanged
        /// instead of collapsing. For example, a curve of length 0.1 shortened by 0.05 at each end
        /// needs more than 0.101, so it stays at 0.1. A failure also returns the input curve.
        /// </summary>
        public static Curve LegthenCurve(Curve c, Double lengthenStart, Double lengthenEnd)
        {
            try
            {
                var minCurveLengthBySelf = 0.001;
                if (lengthenStart < 0)
                {
                    minCurveLengthBySelf += -(lengthenStart);
                }

                if (lengthenEnd < 0)
                {
                    minCurveLengthBySelf += -(lengthenEnd);
                }
                if (c.ApproximateLength > minCurveLengthBySelf)
                {
                    return CurveUtils.LenthenCurve(c, lengthenStart, lengthenEnd);
                }
            }
            catch
            {
            }
            return c;
        }

        /// <summary>
        /// Moves curve i by pushVec, then clips it through the source using the untouched copy at
        /// the same index in NailingCurvesOriginal. ElementCurveMoved is shifted by the same
        /// vector, so it accumulates every push applied to the source. The stud check in the third
        /// edge pass measures against it.
        /// </summary>
        private static void MoveLineParallelToBeam(PartNailingSource nailingSource, Int32 i, XYZ pushVec, PartAnalysisInfo partInfo)
        {
            try
            {
                // The curve is cast to Line. A non-line curve makes the move fail, and the
                // exception is swallowed.
                nailingSource.NailingCurves[i] = LineUtils.MoveLine(nailingSource.NailingCurves[i] as Line, pushVec);

                nailingSource.NailingCurves[i] = nailingSource.ClipToSolids(nailingSource.NailingCurves[i], nailingSource.NailingCurvesOriginal[i], partInfo);

                nailingSource.ElementCurveMoved = LineUtils.MoveLine(nailingSource.ElementCurveMoved as Line, pushVec);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the extent of the curves along measureVector: the distance between their two
        /// most distant points, measured along that vector. For a beam face 0.15 across, measuring
        /// across the beam gives 0.15.
        /// </summary>
        private static double GetBeamSizeByDirection(Document doc, List<Curve> allCurves, XYZ measureVector)
        {
            XYZ fartherstPointInCurves = null;
            XYZ closesPointInCurves = null;
            ElementGeometryBoundaryUtils.GetMostDistantPointsOfCurves(doc, allCurves, measureVector, ref fartherstPointInCurves, ref closesPointInCurves);

            var ret = PointUtils.GetDistance(fartherstPointInCurves, closesPointInCurves, measureVector, 0);

            return ret;
        }

        /// <summary>
        /// Starts from the edge direction crossed with the profile normal, negated for
        /// counter-clockwise profiles. It then probes points at normalized parameters 0.25, 0.5 and
        /// 0.75 along the edge, each moved 0.003 along that direction. If any probe lies on the
        /// face, the direction is kept; if none does, or probing throws, it is negated.
        /// </summary>
        public static XYZ VectorFrompartEdgeToInsidePart(PartProfileModel profileModel, PartEdgeInfo partEdge, Face profileFace, Document doc = null)
        {
            var direction = partEdge.EdgeCurve.GetVectorOfCurve().CrossProduct(profileModel.Normal);

            if (profileModel.IsCounterClockWise)
            {
                direction = direction.Negate();
            }

            Boolean inproperDirection = false;
            Double offsetStep = 0.003;
            try
            {
                for (Int32 i = 1; i < 4; i++)
                {
                    // The true argument makes Evaluate treat 0.25, 0.5 and 0.75 as normalized
                    // parameters, i.e. quarter points along the edge.
                    var pointOnEdgeMidleOfCurve = partEdge.EdgeCurve.Evaluate(0.25 * i, true);
                    if (pointOnEdgeMidleOfCurve != null)
                    {
                        XYZ pointOnMidleOfCurveInMidleOfFace = pointOnEdgeMidleOfCurve + direction * offsetStep;

                        if (profileFace.IsOnFace(pointOnMidleOfCurveInMidleOfFace, 0.0001))
                        {
                            inproperDirection = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }

            if (!inproperDirection)
            {
                direction = direction.Negate();
            }

            return direction;
        }

        /// <summary>
        /// Gives each source two cloned, index-aligned lists of its clipped segments. NailingCurves
        /// is edited by the later steps, while NailingCurvesOriginal keeps the unmodified copies
        /// that MoveLineParallelToBeam clips against.
        /// </summary>
        public static void InitNailingCurves(List<PartNailingSource> partNailingSources)
        {
            foreach (PartNailingSource partNailingSource in partNailingSources)
            {
                try
                {
                    var curves = new List<Curve>();
                    var originalCurves = new List<Curve>();
                    foreach (var curveClipedToPart in partNailingSource.ElementCurvesClipedToPartAndElementSolid)
                    {
                        curves.Add(curveClipedToPart.Clone());
                        originalCurves.Add(curveClipedToPart.Clone());
                    }

                    partNailingSource.NailingCurves = curves;
                    partNailingSource.NailingCurvesOriginal = originalCurves;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shortens each end of a nailing curve where the beam's own end lies inside the part, by
        /// FromSelfEnd_Nr4. Elements for which the stud check returns true use FromSelfEnd_Nr4Studs
        /// instead. The end tests belong to the source, so every curve of the source gets the same
        /// treatment.
        /// </summary>
        public static void CalculateFinalNailingCurves(List<PartNailingSource> partNailingSources, CurrentCncNailingConfiguration currentConfig)
        {
            Double distToSelf = currentConfig.GetOffset(NailingLineOffsetType.FromSelfEnd_Nr4);
            Double distToSelfStud = currentConfig.GetOffset(NailingLineOffsetType.FromSelfEnd_Nr4Studs);

            foreach (PartNailingSource partNailingSource in partNailingSources)
            {
                try
                {
                    for (Int32 i = 0; i < partNailingSource.NailingCurves.Count; i++)
                    {
                        Curve curveClipedToPartAndElementSolid = partNailingSource.NailingCurves[i];

                        Boolean firstSideIsOnPart = partNailingSource.IsElementEndInPart(0);
                        Boolean lastSideIsOnPart = partNailingSource.IsElementEndInPart(1);

                        // Ends cut by the part boundary were already handled by the edge pass.
                        // Only beam ends that fall inside the part are pulled back here.
                        if (firstSideIsOnPart | lastSideIsOnPart)
                        {
                            var localDistToSelf = BeamAutoParameterFiller.IsStudByContainsOrEmptyUsage(
                                                    partNailingSource.Element) ?
                                                    distToSelfStud : distToSelf;

                            var firstSideShotensBy = firstSideIsOnPart ? -localDistToSelf : 0;
                            var lastSideShotensBy = lastSideIsOnPart ? -localDistToSelf : 0;

                            partNailingSource.NailingCurves[i] = LegthenCurve(curveClipedToPartAndElementSolid, firstSideShotensBy, lastSideShotensBy);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Calls AnalyseWith once for each unordered pair, with the earlier part as receiver. For
        /// example, 4 parts give 6 calls. An exception stops all the remaining pairs.
        /// </summary>
        public static void Analyse(List<PartAnalysisInfo> partInfos)
        {
            try
            {
                for (Int32 i = 0; i < partInfos.Count - 1; i++)
                {
                    for (Int32 j = i + 1; j < partInfos.Count; j++)
                    {
                        partInfos[i].AnalyseWith(partInfos[j]);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds an info for each part that has a front face for the given normal; parts without
        /// one are left out. The winding flag stays false when no curve array is returned or the
        /// curve loop cannot be built.
        /// </summary>
        public static List<PartAnalysisInfo> GetPartInfos(List<Part> allParts, FramingHost frameHost, XYZ normal)
        {
            var ret = new List<PartAnalysisInfo>();
            foreach (var part in allParts)
            {
                var partFrontFace = PartUtilities.GetPartFrontFace(normal, part);
                if (partFrontFace != null)
                {
                    CurveArray partCurveArray;

                    var profileModel = ProfileCurveUtils.GetFaceProfileModel(partFrontFace, frameHost.Fv.LeftToRight, frameHost.Fv.BottomToTop, out partCurveArray, false);

                    Boolean isCounterClockWise = false;
                    try
                    {
                        if (partCurveArray != null)
                        {
                            // Revit's CurveLoop.IsCounterclockwise is evaluated about the frame's
                            // normal, so every part's winding is judged from the same side.
                            isCounterClockWise = CurveLoop.Create(BaseProfileManager.CalculateProfileFromFace(partFrontFace).ToList()).IsCounterclockwise(frameHost.Fv.Normal);
                        }
                    }
                    catch
                    {
                    }

                    ret.Add(new PartAnalysisInfo(part, profileModel, partFrontFace, frameHost.Fv, isCounterClockWise));
                }
            }

            return ret;
        }

        /// <summary>
        /// Inflates the profile's curves along extrusionDir by depth. It returns null if that
        /// throws.
        /// </summary>
        public static Solid GetInflatedSolid(PartProfileModel profileModel, XYZ extrusionDir, double depth)
        {
            try
            {
                return profileModel.GetAllCurves().GetInflatedSolid(extrusionDir, depth);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Same as above for a plain curve list, but inflating on both sides of extrusionDir. It
        /// returns null on failure, and callers skip a null solid.
        /// </summary>
        public static Solid GetInflatedSolid(List<Curve> profileModel, XYZ extrusionDir, double depth)
        {
            try
            {
                return profileModel.GetInflatedSolidBothSidesOfExtrusionDir(extrusionDir, depth);
            }
            catch
            {
            }

            return null;
        }
    }
}
