/*
 * Builds a parsed paneling layer for a Revit host frame: each layer part that yields a front face,
 * corner points and a profile becomes a sheet, and the parts are also grouped into contours by
 * connected faces. Analyze picks how to derive the layer's main contour from how many contours
 * there are and whether they share one parent part. SetPanelingParentPartContour must run before
 * GenerateLayerMainContourFromParentAndParts, which reads the parent contour and trims it by the
 * union of the parts' solids, using TrimLoop for closed loops. When parents differ, the host's
 * cutting elements are deleted in a sub-transaction and the layer parts are re-read first; DocH
 * carries the document and transaction state throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Utilities;
using static ZenveFen.Utilities.DoubleUtilities;
using static ZenveFen.Geometry.FaceUtils;
using static ZenveFen.ElementUtils.DocumentUtils;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
    public class PanelLayerAnalyzer : IPanelLayerAnalyzer
    {
        /// <summary>
        /// Read from each part's PartMaker as the butt-joint gap that TrimLoop uses to offset
        /// loops; the integer is cast straight to the enum.
        /// </summary>
        private const BuiltInParameter JointButtGapParameter = (BuiltInParameter)(-1150601);

        /// <summary>
        /// Must be set before Analyze: its document is used to build contours, and its
        /// sub-transaction wraps the deletion of cutting elements.
        /// </summary>
        public DocumentContainer DocH { get; set; }
        /// <summary>
        /// Used per part to compute a sheet's corner points; if it is null, every part throws
        /// inside the per-part catch and no sheets are added.
        /// </summary>
        public IPanelBoundaryPointsCalculatorByFrame BoundaryPointsCalculator { get; set; }

        /// <summary>
        /// The result always carries the single given layer with its index and virtual flag;
        /// sheets, paneling contours and the main contour are filled only as far as the steps below
        /// succeed.
        /// </summary>
        public IParsedLayer Analyze(IParsedHost parsedFrame, FrameLayerM layer, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            var parsedLayer = new ParsedLayerPaneling()
            {
                Layers = new List<FrameLayerM>() { layer },
                LayerIndex = layer.LayerIndex,
                IsVirtual = layer.IsVirtual,
            };
            if (!CollectionUtils.IsNullOrEmptyIList(layer.LayerParts))
            {
                foreach (var part in layer.LayerParts)
                {
                    // Each part is wrapped on its own, so a part whose geometry fails is skipped
                    // and the loop moves on to the next part.
                    try
                    {
                        // Picks the part's front face relative to the frame normal; a null face
                        // means the part produces no sheet.
                        var part_face = FaceUtils.GetFacesAll(part, out Transform part_transform, true, false).GetPartFrontFace(part_transform, parsedFrame.Frame.FrameVectors.Normal);
                        if (part_face != null)
                        {
                            var bp = ModelParsingUtils.DefineBoundingPlanesForFace(part_face, parsedFrame.Frame.FrameVectors);
                            if (bp != null && bp.NotEmpty)
                            {
                                // Corners are taken where the bounding planes meet the layer
                                // plane, so the sheet is described on this layer rather than on
                                // the part's own face.
                                var bp_corners = bp.GetCornerPointsOfPlanesIntersectingPlane(layer.PI);
                                if (!CollectionUtils.IsNullOrEmptyIList(bp_corners))
                                {
                                    // The first four corners are stored as bottom-left, top-left,
                                    // top-right and bottom-right; a list with fewer than four
                                    // throws on indexing, and the catch then skips the part.
                                    bp.BLP = bp_corners[0];
                                    bp.TLP = bp_corners[1];
                                    bp.TRP = bp_corners[2];
                                    bp.BRP = bp_corners[3];
                                    var parsedPartInLayer = new ParsedSheat(part)
                                    {
                                        BP = bp,
                                    };
                                    // BP must be set on the sheet before this call because the
                                    // calculator receives the sheet itself.
                                    parsedPartInLayer.CornerPoints = BoundaryPointsCalculator.Calculate(parsedFrame, parsedPartInLayer);
                                    // The part's face edges are reduced to a profile on the layer
                                    // plane, using the frame position vectors that match the
                                    // plane's normal.
                                    parsedPartInLayer.ProfileContour = ProfileByVectorsAnalyzer.GetProfileByVectors(part_face.GetEdgesAsCurves().ToList(), layer.PI, parsedFrame.Frame.FrameVectors.GetPV(layer.PI.Normal), true);
                                    // A sheet is kept only when a profile contour was found, so
                                    // parts with corners but no profile are dropped.
                                    if (parsedPartInLayer.ProfileContour != null)
                                    {
                                        ProfileByVectorsAnalyzer.MakeCurvesContiguous(parsedPartInLayer.ProfileContour);
                                        parsedLayer.Sheets.Add(parsedPartInLayer);
                                    }
                                }
                            }
                        }
                    }
                    catch
                    { }
                }
                if (!CollectionUtils.IsNullOrEmptyIList(layer.LayerParts))
                {
                    // Groups the layer's parts into contour analyzers by their connected faces,
                    // oriented by the frame's left-to-right and bottom-to-top vectors on the layer
                    // plane.
                    var pcas = ContourAnalyzerByVectors.CreateContourAnalyzerByConnectedFaces(DocH.Doc, layer.PI, parsedFrame.Frame.FrameVectors.LeftToRight, parsedFrame.Frame.FrameVectors.BottomToTop, layer.LayerParts, false);

                    if (!CollectionUtils.IsNullOrEmptyIList(pcas))
                    {
                        // Both passes run over every contour, the curve-based profile first and
                        // then the vector-based one, which uses the document's short-curve
                        // tolerance; SetPanelingParentPartContour follows the same order.
                        pcas.ForEach(x => { x.CalculateProfileFromPartsByCurves(); });
                        pcas.ForEach(x => { x.CalculateProfileByVectors(null, true, DocH.Doc.Application.ShortCurveTolerance); });
                        // Sorts contours by the distance from each bottom-left corner to the
                        // frame's left bounding plane, so they run left to right; for example, a
                        // contour 0.5 ft from the left plane comes before one 2 ft away.
                        pcas = pcas.OrderBy(x => x.CornerPoints.BLP.DistanceTo(ProjectionUtils.PointProjectionOnPlane(parsedFrame.BP.Left, x.CornerPoints.BLP))).ToList();
                        parsedLayer.PanelingContours = pcas;

                        // A single contour is the main contour as it stands; several contours from
                        // one parent are merged through that parent; several with different
                        // parents go through the deletion path below.
                        if (pcas.Count == 1)
                        {
                            parsedLayer.LayerMainContour = pcas[0];
                        }
                        else if (pcas.Count > 1 && pcas.All(x => x.ParentPart.UniqueId == pcas[0].ParentPart.UniqueId))
                        {
                            // All contours share this parent, so its contour becomes the base that
                            // the parts' solids trim.
                            var parent = pcas[0].ParentPart;
                            SetPanelingParentPartContour(parsedFrame, layer, parent, parsedLayer);
                            GenerateLayerMainContourFromParentAndParts(parsedFrame, layer, parent, parsedLayer);
                        }
                        else if (pcas.Count > 1 && !pcas.All(x => x.ParentPart.UniqueId == pcas[0].ParentPart.UniqueId))
                        {
                            // The list starts empty, so the first filter keeps every solid-cutting
                            // element; the second adds only void-cutting elements whose UniqueId
                            // is not already listed.
                            var hostedElements = new List<Element>();
                            hostedElements.AddRange(parsedFrame.Frame.HostElement.GetSolidCuttingElements().FindAll(x => !hostedElements.Any(e => e.UniqueId == x.UniqueId)));
                            hostedElements.AddRange(parsedFrame.Frame.HostElement.GetInstanceVoidCuttingElements().FindAll(x => !hostedElements.Any(e => e.UniqueId == x.UniqueId)));
                            if (!hostedElements.IsNullOrEmptyIList())
                            {
                                // Deleting the cutting elements and regenerating changes the
                                // parts' geometry, so the layer parts are read again from the
                                // compound layer structure instead of using layer.LayerParts.
                                DocH.StartSubTransaction();
                                DocumentUtils.DeleteElements(hostedElements, DocH.Doc);
                                DocH.RegenerateDocument();
                                var layerParts = (parsedFrame.Frame.HostElement as HostObject).GetLayerParts(layer.CompoundLayerStructureInfo);
                                if (!layerParts.IsNullOrEmptyIList())
                                {
                                    var parent = layerParts[0].GetPartsMostParentPart();
                                    // The merge through a parent runs only if every re-read part
                                    // shares the first part's top parent; otherwise no main
                                    // contour is set on this path.
                                    if (layerParts.All(x => x.GetPartsMostParentPart().UniqueId == parent.UniqueId))
                                    {
                                        SetPanelingParentPartContour(parsedFrame, layer, parent, parsedLayer);
                                        GenerateLayerMainContourFromParentAndParts(parsedFrame, layer, parent, parsedLayer);
                                    }
                                }
                                DocH.CommitSubTransaction();
                                // After the commit, each sheet's element is fetched again by
                                // UniqueId so that it holds the element as it exists in the
                                // document now; a failing lookup leaves that sheet unchanged.
                                foreach (var sheat in parsedLayer.Sheets)
                                {
                                    try
                                    {
                                        if (!string.IsNullOrWhiteSpace(sheat.ElementUID))
                                        {
                                            sheat.E = CollectorUtils.GetElement(DocH.Doc, sheat.ElementUID);
                                        }
                                    }
                                    catch
                                    { }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Layers without parts go to CreateVoidPanel, which does not receive parsedLayer,
                // so the returned layer has no sheets or contours.
                CreateVoidPanel(parsedFrame, layer, frameAnalyzerConfig);
            }
            return parsedLayer;
        }

        /// <summary>
        /// Builds a new main contour from the parent contour's sides and loops, cut by the union of
        /// all layer part solids, plus the outlines of the individual part contours. If no solid
        /// can be built, the parent contour itself becomes the main contour.
        /// </summary>
        private void GenerateLayerMainContourFromParentAndParts(IParsedHost parsedFrame, FrameLayerM layer, Part parent, ParsedLayerPaneling parsedLayer)
        {
            try
            {
                // Needs SetPanelingParentPartContour to have succeeded first; without a parent
                // contour or paneling contours, LayerMainContour is left as it was.
                if (parsedLayer.PanelingParentPartContour != null && !parsedLayer.PanelingContours.IsNullOrEmptyIList())
                {
                    // Position vectors come from the frame's horizontal and vertical directions
                    // with their negations, and from the layer plane normal for front and back.
                    // The bounding planes and vectors are taken from the parent contour, so the
                    // new contour lines up with it.
                    var lmc = new ContourAnalyzerByVectors()
                    {
                        Doc = DocH.Doc,
                        P = layer.PI,
                        PV = new PositionVectors()
                        {
                            Left = parsedFrame.Frame.FrameVectors.LeftToRight.Negate(),
                            Right = parsedFrame.Frame.FrameVectors.LeftToRight,
                            Bottom = parsedFrame.Frame.FrameVectors.BottomToTop.Negate(),
                            Top = parsedFrame.Frame.FrameVectors.BottomToTop,
                            Back = layer.PI.Normal.Negate(),
                            Front = layer.PI.Normal
                        },
                        ProfileByV = new ProfileByVectors()
                        {
                            P = layer.PI,
                            BP = parsedLayer.PanelingParentPartContour.BP,
                            PV = parsedLayer.PanelingParentPartContour.PV
                        }
                    };
                    // The gap stays zero unless some part maker reports a non-zero value.
                    var gap = 0.0.Feet();
                    Solid layerSolid = null;
                    foreach (var part in layer.LayerParts)
                    {
                        try
                        {
                            var partSolids = part.GetVisibleSolids(Transform.Identity);
                            if (!CollectionUtils.IsNullOrEmptyIList(partSolids))
                            {
                                foreach (var partSolid in partSolids)
                                {
                                    try
                                    {
                                        // The first solid seeds the union; if a later union
                                        // throws, that solid is left out and the running union is
                                        // kept.
                                        if (layerSolid == null)
                                        {
                                            layerSolid = partSolid;
                                        }
                                        else
                                        {
                                            layerSolid = BooleanOperationsUtils.ExecuteBooleanOperation(layerSolid, partSolid, BooleanOperationsType.Union);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                    }
                                }
                            }
                            if (part.PartMaker != null)
                            {
                                var geomInfo = part.PartMaker.GetParameterValueAsDoubleNotNullable(JointButtGapParameter);
                                // The last non-zero gap found wins; for example, with parts
                                // reporting 0, 0.01 and 0.02 ft, the gap is 0.02 ft.
                                if (!geomInfo.IsDoublesEqual(0))
                                {
                                    gap = geomInfo;
                                }
                            }
                        }
                        catch (Exception e)
                        { }
                    }
                    // Each category of parent curves is trimmed in its own try, so a failure
                    // leaves only that collection at its initial value on lmc.
                    if (layerSolid != null)
                    {
                        try
                        {
                            if (!parsedLayer.PanelingParentPartContour.InnerContourCurves.IsNullOrEmptyIList())
                            {
                                // Inner contour curves are trimmed directly by the solid; only
                                // closed loops go through TrimLoop's gap handling.
                                lmc.InnerContourCurves = layerSolid.TrimCurvesBySolid(parsedLayer.PanelingParentPartContour.InnerContourCurves);
                            }
                        }
                        catch
                        { }
                        try
                        {
                            if (!parsedLayer.PanelingParentPartContour.RoundLoops.IsNullOrEmptyIList())
                            {
                                foreach (var roundLoop in parsedLayer.PanelingParentPartContour.RoundLoops)
                                {
                                    try
                                    {
                                        // A loop that trims to nothing, even after the gap
                                        // offsets, is not added.
                                        var loop = TrimLoop(layerSolid, roundLoop, gap, layer.PI.Normal);
                                        if (!loop.IsNullOrEmptyIList())
                                        {
                                            lmc.RoundLoops.Add(loop);
                                        }
                                    }
                                    catch
                                    { }
                                }
                            }
                        }
                        catch
                        { }
                        try
                        {
                            foreach (var innerLoop in parsedLayer.PanelingParentPartContour.InnerLoops)
                            {
                                try
                                {
                                    var loop = TrimLoop(layerSolid, innerLoop, gap, layer.PI.Normal);
                                    if (!loop.IsNullOrEmptyIList())
                                    {
                                        lmc.InnerLoops.Add(loop);
                                    }
                                }
                                catch (Exception e)
                                { }
                            }
                        }
                        catch
                        { }
                        try
                        {
                            if (!parsedLayer.PanelingParentPartContour.BottomSide.IsNullOrEmptyIList())
                                lmc.BottomSide = layerSolid.TrimCurvesBySolid(parsedLayer.PanelingParentPartContour.BottomSide);
                        }
                        catch
                        { }
                        try
                        {
                            if (!parsedLayer.PanelingParentPartContour.TopSide.IsNullOrEmptyIList())
                                lmc.TopSide = layerSolid.TrimCurvesBySolid(parsedLayer.PanelingParentPartContour.TopSide);
                        }
                        catch
                        { }
                        try
                        {
                            if (!parsedLayer.PanelingParentPartContour.LeftSide.IsNullOrEmptyIList())
                                lmc.LeftSide = layerSolid.TrimCurvesBySolid(parsedLayer.PanelingParentPartContour.LeftSide);
                        }
                        catch
                        { }
                        try
                        {
                            if (!parsedLayer.PanelingParentPartContour.RightSide.IsNullOrEmptyIList())
                                lmc.RightSide = layerSolid.TrimCurvesBySolid(parsedLayer.PanelingParentPartContour.RightSide);
                        }
                        catch
                        { }
                        try
                        {
                            // Adds each part contour curve once, and only if it does not equal or
                            // lie along a main profile curve, checked both ways with 0.001
                            // tolerance. This keeps only the interior seams between parts as
                            // additional curves.
                            foreach (var pca in parsedLayer.PanelingContours)
                            {
                                if (!pca.AllProfileContourCurves.IsNullOrEmptyIList())
                                    foreach (var c in pca.AllProfileContourCurves)
                                    {
                                        if (!lmc.AdditionalCurves.Any(x => x.AreEqual(c, true)) && !lmc.AllProfileCurves.Any(x => x.AreEqual(c, true)) &&
                                            !lmc.AllProfileCurves.Any(x => x.IsOnCurve(c, 0.001)) && !lmc.AllProfileCurves.Any(x => c.IsOnCurve(x, 0.001)))
                                        {
                                            lmc.AdditionalCurves.Add(c);
                                        }
                                    }
                            }
                        }
                        catch
                        { }
                        parsedLayer.LayerMainContour = lmc;
                    }
                    else
                    {
                        parsedLayer.LayerMainContour = parsedLayer.PanelingParentPartContour;
                    }
                }
            }
            catch (Exception e)
            { }
        }

        /// <summary>
        /// Checks a closed loop against the parts' solid and returns a whole loop rather than
        /// trimmed pieces: either the original loop, an offset copy, or an empty list when nothing
        /// overlaps.
        /// </summary>
        private List<Curve> TrimLoop(Solid partsSolid, List<Curve> loop, double partsGap, XYZ normal)
        {
            var newLoop = new List<Curve>();
            try
            {
                // If the solid reaches the loop directly, the original loop is returned unchanged
                // further down, not the trimmed pieces.
                newLoop = partsSolid.TrimCurvesBySolid(loop);
                // An empty result may mean the loop falls inside the butt gap between parts, so
                // with a non-zero gap the loop is shifted by half the gap and tried again.
                if (newLoop.IsNullOrEmptyIList() && !partsGap.IsDoublesEqual(0))
                {
                    var curveLoop = new CurveLoop();
                    foreach (var curve in loop)
                    {
                        try
                        {
                            // A curve that will not append as given is added reversed, so the loop
                            // stays continuous when curve directions are mixed.
                            curveLoop.Append(curve);
                        }
                        catch
                        {
                            curveLoop.Append(curve.CreateReversed());
                        }
                    }

                    // Offsets by half the gap, for example 0.01 ft for a 0.02 ft gap, first with
                    // the negated normal and then with the normal, which places the copy on one
                    // side of the loop and then the other.
                    var newCurveLoop = CurveLoop.CreateViaOffset(curveLoop, partsGap / 2, normal.Negate());
                    if (newCurveLoop != null)
                    {
                        newLoop = partsSolid.TrimCurvesBySolid(newCurveLoop.ConvertToList());
                        if (!newLoop.IsNullOrEmptyIList())
                        {
                            // A trim hit only confirms the offset position; the full offset loop
                            // is returned.
                            newLoop = newCurveLoop.ConvertToList();
                        }
                        else
                        {
                            newCurveLoop = CurveLoop.CreateViaOffset(curveLoop, partsGap / 2, normal);
                            newLoop = partsSolid.TrimCurvesBySolid(newCurveLoop.ConvertToList());
                            // If neither offset direction touches the solid, the empty trim result
                            // is returned.
                            if (!newLoop.IsNullOrEmptyIList())
                            {
                                newLoop = newCurveLoop.ConvertToList();
                            }
                        }
                    }
                }
                else if (!newLoop.IsNullOrEmptyIList())
                {
                    newLoop = loop;
                }
            }
            catch (Exception e)
            { }
            return newLoop;
        }

        /// <summary>
        /// Sets PanelingParentPartContour from the parent part's front face relative to the layer
        /// normal. Any failure leaves the property unset, which makes
        /// GenerateLayerMainContourFromParentAndParts do nothing.
        /// </summary>
        private void SetPanelingParentPartContour(IParsedHost parsedFrame, FrameLayerM layer, Part parent, ParsedLayerPaneling parsedLayer)
        {
            try
            {
                var faces = FaceUtils.GetFacesAll(parent, out Transform parentPart_transform, true, false);
                if (CollectionUtils.IsNullOrEmptyIList(faces))
                {
                    // If the first call finds no faces, it is repeated with the last flag set to
                    // true before the method gives up.
                    faces = FaceUtils.GetFacesAll(parent, out parentPart_transform, true, true);
                }
                if (!CollectionUtils.IsNullOrEmptyIList(faces))
                {
                    var parentPart_face = faces.GetPartFrontFace(parentPart_transform, layer.PI.Normal);
                    var faceInfo = new FaceInfo()
                    {
                        E = parent,
                        T = parentPart_transform,
                        N = layer.PI.Normal,
                        F = parentPart_face
                    };
                    parsedLayer.PanelingParentPartContour = ContourAnalyzerByVectors.CreateContourAnalyzer(DocH.Doc, layer.PI, faceInfo, parsedFrame.Frame.FrameVectors.LeftToRight, parsedFrame.Frame.FrameVectors.BottomToTop);
                    // The curve-based profile is computed before the vector-based one, in the same
                    // order Analyze uses for the part contours.
                    parsedLayer.PanelingParentPartContour.CalculateProfileFromPartsByCurves();
                    parsedLayer.PanelingParentPartContour.CalculateProfileByVectors();
                }
            }
            catch { }
        }

        private void CreateVoidPanel(IParsedHost parsedFrame, FrameLayerM layer, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            var layer_P = layer.PI;
        }
    }
}
