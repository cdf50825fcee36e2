/*
 * Produces CNC nailing curves for one sheathing layer of a framed host element. Provide checks its
 * arguments, finds the layer's position among the host's sheathing layers, turns that position
 * into a layer configuration and asks CalculateLayerPartsNailingInfo for per-part nailing data,
 * then applies the element and part filters and gathers sorted curves. Each part is handled in one
 * of two ways: parts flagged for complete nailing go beam by beam through NailingAnalysisEngine,
 * while other parts have their outer and inner edges projected onto their front face and kept
 * where they lie on beam faces that face the sheathing. Exceptions are swallowed at every level,
 * so a failure becomes a skipped part or a null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using ZenveFen.Common.Filtering.Implementations.Filters;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines
{
    public class NailingToBeamsBySheatsContourProvider : INailingLinesProvider, IValueProvider<NailingLinesProviderArgs, NailingLinesProviderResult>
    {
        private DocumentContainer _docH;

        public NailingToBeamsBySheatsContourProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Returns null when Host, Layer or Config is null, when the host has no sheathing layers,
        /// when no sheathing layer matches the requested one, when no part yields nailing data, or
        /// when filtering removes every part; any exception also ends in null.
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
                            // Stays null until a sheathing layer matches; it is returned next to
                            // the curves so the caller receives the configuration that produced
                            // them.
                            CurrentCncNailingConfiguration appliedConfig = null;

                            FramingHost framingHost = new FramingHost(item.Host.Frame.HostElement);
                            // Only the first entry of item.Layer.Layers identifies the layer; an
                            // empty Layers list throws and the outer catch turns that into a null
                            // result.
                            CompoundStructureLayerInfo layer = item.Layer.Layers[0].CompoundLayerStructureInfo;
                            var relatedLayers = FrameAssemblyUtilities.GetSheathingLayers(framingHost);
                            var hasRelatedLayers = relatedLayers.Any();

                            if (hasRelatedLayers)
                            {
                                // The CNC nailing configuration is read once here and then
                                // specialised per layer position inside the loops below.
                                var config = item.Config.GetAsCncNailingConfig();

                                //State initial values
                                List<PartNailingInfo> nailingInfo = new List<PartNailingInfo>();
                                try
                                {
                                    //Calculate outside offset nailing lines
                                    var outSideLayers = relatedLayers.FindAll(x => x.IsExteriorFromCore || x.IsInCoreBoundary);
                                    // Exterior and core layers are walked in the reverse of the
                                    // order GetSheathingLayers returns them, so their 1-based
                                    // position counts from the other end; with exterior layers [A,
                                    // B], B gets position 1 and A position 2.
                                    outSideLayers.Reverse();
                                    var inSideLayers = relatedLayers.FindAll(x => !x.IsExteriorFromCore && !x.IsInCoreBoundary);
                                    // The position passed to GetCncNailingConfig is i + 1; if
                                    // several layers compare equal, the last match overwrites
                                    // nailingInfo and appliedConfig.
                                    for (int i = 0; i < outSideLayers.Count; i++)
                                    {
                                        var relaeatedlayer = outSideLayers[i];
                                        if (LayerComparer.IsEqual(framingHost.Document, relaeatedlayer, layer))
                                        {
                                            appliedConfig = CncNailingCalculator.GetCncNailingConfig(config, i + 1);
                                            nailingInfo = CalculateLayerPartsNailingInfo(appliedConfig, framingHost, layer);
                                        }
                                    }

                                    //Calculate inside offset nailing lines
                                    for (int i = 0; i < inSideLayers.Count; i++)
                                    {
                                        var relaeatedlayer = inSideLayers[i];
                                        if (LayerComparer.IsEqual(framingHost.Document, relaeatedlayer, layer))
                                        {
                                            appliedConfig = CncNailingCalculator.GetCncNailingConfig(config, i + 1);
                                            nailingInfo = CalculateLayerPartsNailingInfo(appliedConfig, framingHost, layer);
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    //do nothing
                                }

                                // This check also covers the null that
                                // CalculateLayerPartsNailingInfo returns when it fails or finds
                                // nothing.
                                if (!CollectionUtils.IsNullOrEmptyIList(nailingInfo))
                                {
                                    //Apply filtering
                                    if (item.NailingElementsFiltering != null && !(item.NailingElementsFiltering is EmptyFilter<Element>))
                                    {
                                        foreach (var part in nailingInfo)
                                        {
                                            part.PartNailingSources?.RemoveAll(x => item.NailingElementsFiltering.Belongs(x.Element));
                                        }
                                    }
                                    //Apply filtering
                                    if (item.Config?.NailingPartsFiltering != null && !(item.Config.NailingPartsFiltering is EmptyFilter<Element>))
                                    {
                                        // Whole parts are dropped when the part belongs to the
                                        // configuration's part filter.
                                        nailingInfo.RemoveAll(x => item.Config.NailingPartsFiltering.Belongs(x.PartInfo.Part));
                                    }

                                    //Return
                                    if (!CollectionUtils.IsNullOrEmptyIList(nailingInfo))
                                    {
                                        List<NailingCurve> resCurves
                                            = new List<NailingCurve>();
                                        foreach (var partNailingInfo in nailingInfo)
                                        {
                                            // Curves are appended part by part in the order
                                            // produced by SortByPartBottomLeftPoint, and within a
                                            // part in the order GetNailingCurvesSorted returns.
                                            resCurves
                                                .AddRange(CncNailingCalculator.GetNailingCurvesSorted(
                                                    partNailingInfo, framingHost));
                                        }

                                        return new NailingLinesProviderResult()
                                        {
                                            AppliedConfig = appliedConfig,
                                            NailCurves = resCurves
                                        };
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                /* ignored */
            }

            return null;
        }

        //Methods

        private List<PartNailingInfo> CalculateLayerPartsNailingInfo(
        CurrentCncNailingConfiguration currentLayerConfig,
        FramingHost frameHost,
        CompoundStructureLayerInfo layerToCalculate
    )
        {
            // Any failure outside the per-part loop makes the whole method return null; a failure
            // inside it only skips that part.
            try
            {
                List<PartNailingInfo> res = new List<PartNailingInfo>();
                var parts = new List<Part>();
                List<FamilyInstance> postBeams;
                double distanceFromPartOuterFaceToFramingLayerOuterFace;
                TotalFrame frameToSplitBy;

                // InitData returns the direction pointing from the frame toward the sheathing and
                // fills the frame to split by, the parts of the layer, the candidate beams and the
                // depth between the part's outer face and the framing layer's outer face.
                var directionFromFrameToSheathing = NailingAnalysis.InitData(frameHost, layerToCalculate, out frameToSplitBy, out parts, out postBeams, out distanceFromPartOuterFaceToFramingLayerOuterFace);

                var directionFromSheathingToFrame = directionFromFrameToSheathing.Negate();

                // The filter method is captured as a delegate here and only used on the
                // complete-nailing path.
                var getValidBeamsUnderPartFilter = new NailingFilterForFraming(frameToSplitBy, frameHost.Document).FilterBeamsUnderPart;
                var partInfos = NailingAnalysisEngine.GetPartInfos(parts, frameHost, directionFromFrameToSheathing);
                // Analyse runs over all part infos before the loop below reads their profile
                // models, front faces and face planes.
                NailingAnalysisEngine.Analyse(partInfos);

                foreach (var partAnalysisInfo in partInfos)
                {
                    try
                    {
                    // A true "CNC Complete Nailing" parameter sends the part to the
                    // complete-nailing path; the continue skips the edge path even when that path
                    // yields null.
                    var partHasCompleteNailing = ZenveFen.ElementUtils.ParameterUtils.GetParameterValueAsBooleanNotNullable(partAnalysisInfo.Part, "CNC Complete Nailing");
                    if (partHasCompleteNailing)
                    {
                        var partNailingInfo = CalculateCompleteNailingForPart(currentLayerConfig, frameHost, partAnalysisInfo,
                           distanceFromPartOuterFaceToFramingLayerOuterFace, frameToSplitBy, directionFromFrameToSheathing, postBeams, getValidBeamsUnderPartFilter);

                        if (partNailingInfo != null) res.Add(partNailingInfo);
                        continue;
                    }
                    // The part's profile is inflated toward the frame by the depth from its outer
                    // face to the framing layer's outer face, and beams whose geometry intersects
                    // that solid become candidates; unlike the complete path, no under-part beam
                    // filter is applied here.
                    var profileModelCopy = NailingAnalysisEngine.GetInflatedSolid(partAnalysisInfo.ProfileModel, directionFromSheathingToFrame, distanceFromPartOuterFaceToFramingLayerOuterFace);

                    var solidFilter = new ElementIntersectsSolidFilter(profileModelCopy);
                    var intersectedBeams = postBeams.Where(x => solidFilter.PassesFilter(x)).ToList();

                    if (CollectionUtils.IsNullOrEmptyIList(intersectedBeams)) continue;

                    List<NailingCurve> nailingCurvesResult = new List<NailingCurve>();

                    List<Solid> solids = new List<Solid>();
                    foreach (var beam in intersectedBeams)
                    {
                        // Beams without visible solids are skipped; if none have any, the part is
                        // skipped.
                        var beamSolid = SolidUtilities.GetVisibleSolids(beam, Transform.Identity);
                        if (CollectionUtils.IsNullOrEmptyIList(beamSolid))
                        {
                            continue;
                        }
                        solids.AddRange(beamSolid);
                    }

                    if (CollectionUtils.IsNullOrEmptyIList(solids))
                    {
                        continue;
                    }

                    // All beam solids are merged into one by repeated union; a failing union
                    // throws and the per-part catch skips the part.
                    var solid = solids[0];
                    for (int i = 1; i < solids.Count; i++)
                    {
                        solid = BooleanOperationsUtils.ExecuteBooleanOperation(solid, solids[i], BooleanOperationsType.Union);
                    }

                    var faces = SolidUtilities.GetSolidFaces(solid);

                    if (CollectionUtils.IsNullOrEmptyIList(faces))
                    {
                        continue;
                    }

                    // Keeps only non-cylindrical faces whose normal equals the frame-to-sheathing
                    // direction, which are the beam faces turned toward the sheathing.
                    faces.RemoveAll(x => x is CylindricalFace || !VectorUtils.IsVectorsEqual(FaceUtils.GetNormal(x), directionFromFrameToSheathing));

                    if (CollectionUtils.IsNullOrEmptyIList(faces))
                    {
                        continue;
                    }

                    // partFacePlane is where the final curves are projected, while p is the plane
                    // of the front face found looking from sheathing to frame and receives the
                    // projected edges.
                    var partFacePlane = partAnalysisInfo.GetFacePlane();

                    var partFrontFace = PartUtilities.GetPartFrontFace(directionFromSheathingToFrame, partAnalysisInfo.Part);
                    var p = PlaneUtils.NewPlane(partFrontFace.FaceNormal, partFrontFace.Origin);

                    // The FromEdgeMainAlong offset acts as a minimum length: projected edges and
                    // clipped pieces not longer than it are ignored.
                    double offsetFromPart = currentLayerConfig.GetOffset(NailingLineOffsetType.FromEdgeMainAlong);

                    List<PartNailingSource> partNailingSource = new List<PartNailingSource>();

                    // Edges of both the outer contour and the inner contours are examined.
                    foreach (var partProfileModel in partAnalysisInfo.GetOutterAndInnerModels())
                    {
                        foreach (var partEdge in partProfileModel.GetAllEdges())
                        {


                            Curve edgeOnBack = ProjectionUtils.CurveProjectionOnPlane(partEdge.EdgeCurve, p);

                            if (edgeOnBack == null) continue;

                            // An edge that is long enough and lies on one of the beam faces,
                            // judged by sampled points, is nailed along its full length; any other
                            // edge goes to the clipping branch.
                            var intersects = edgeOnBack.ApproximateLength > offsetFromPart && faces.Any(frontF => FaceUtils.IsOnFaceByNumberOfPoints(frontF, edgeOnBack));

                            if (intersects)
                            {
                                var nailingCurveDirect = CalculateInitialLine(currentLayerConfig, faces, partEdge, edgeOnBack, partAnalysisInfo, partProfileModel, frameHost, frameHost.Document.Application.ShortCurveTolerance);

                                if (nailingCurveDirect != null)
                                {
                                    // EdgeInfo is set only on this whole-edge path; sources from
                                    // clipped pieces carry curves alone.
                                    partNailingSource.Add(new PartNailingSource()
                                    {
                                        NailingCurves = new List<Curve>() { ProjectionUtils.CurveProjectionOnPlane(nailingCurveDirect, partFacePlane) },
                                        EdgeInfo = partEdge,
                                    });
                                }
                            }
                            else
                            {
                                // CurveSegmentsInside returns the pieces of the projected edge
                                // inside the merged beam solid; connected parallel pieces are then
                                // joined.
                                SolidCurveIntersectionOptions opt = new SolidCurveIntersectionOptions();
                                opt.ResultType = SolidCurveIntersectionMode.CurveSegmentsInside;
                                List<Curve> intersectResult = NailingAnalysisEngine.ToList(solid.IntersectWithCurve(edgeOnBack, opt));
                                intersectResult = intersectResult.ConnectConnectedParallelCurves()?.ToList();

                                // Only an edge that leaves exactly one joined piece is used; zero
                                // or several separate pieces skip the edge, so the loop runs at
                                // most once.
                                if (!CollectionUtils.IsNullOrEmptyIList(intersectResult) && intersectResult.Count == 1)
                                {
                                    foreach (var clip in intersectResult)
                                    {
                                        // A piece no longer than the FromEdgeMainAlong offset is
                                        // skipped.
                                        if (clip.ApproximateLength <= offsetFromPart) continue;

                                        var intersectsClip = faces.Any(frontF => FaceUtils.IsOnFaceByNumberOfPoints(frontF, clip));
                                        if (intersectsClip)
                                        {
                                            // The full projected edge is tried first; only when
                                            // that produces nothing is the clipped piece itself
                                            // offset and trimmed.
                                            var nailingCurveClip = CalculateInitialLine(currentLayerConfig, faces, partEdge, edgeOnBack, partAnalysisInfo, partProfileModel, frameHost, frameHost.Document.Application.ShortCurveTolerance);

                                            if (nailingCurveClip != null)
                                            {
                                                partNailingSource.Add(new PartNailingSource()
                                                {
                                                    NailingCurves = new List<Curve>() { ProjectionUtils.CurveProjectionOnPlane(nailingCurveClip, partFacePlane) },
                                                });
                                            }
                                            else
                                            {
                                                nailingCurveClip = CalculateInitialLine(currentLayerConfig, faces, partEdge, clip, partAnalysisInfo, partProfileModel, frameHost, frameHost.Document.Application.ShortCurveTolerance);
                                                if (nailingCurveClip != null)
                                                {
                                                    partNailingSource.Add(new PartNailingSource()
                                                    {
                                                        NailingCurves = new List<Curve>() { ProjectionUtils.CurveProjectionOnPlane(nailingCurveClip, partFacePlane) },
                                                    });
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (!CollectionUtils.IsNullOrEmptyIList(partNailingSource))
                    {
                        // CalculateFinalNailingCurves returns the list unchanged.
                        partNailingSource = CalculateFinalNailingCurves(partNailingSource);
                        res.Add(new PartNailingInfo(partAnalysisInfo, partNailingSource));
                    }
                    }
                    catch { /* Skip this part */ }
                }

                if (!CollectionUtils.IsNullOrEmptyIList(res))
                {
                    // Parts are ordered by their bottom-left point before being returned.
                    return NailingAnalysisEngine.SortByPartBottomLeftPoint(frameHost, res);
                }
            }
            catch { /* Ignore */ }

            return null;
        }

        private PartNailingInfo CalculateCompleteNailingForPart(
            CurrentCncNailingConfiguration currentLayerConfig,
            FramingHost frameHost,
            PartAnalysisInfo partInfo,
            double distanceFromPartOuterFaceToFramingLayerOuterFace,
            TotalFrame closestFrameToSplitBy,
            XYZ directionFromFrameToSheathing,
            List<FamilyInstance> allBeams,
            Func<List<FamilyInstance>, List<FamilyInstance>> validBeamsUnderPartFilter
        )
        {
            try
            {
                // A fixed depth of 1 is used both for the clipping solid below and for
                // ClipToPartAndBeamSolid.
                int offsetFographicForCompleteNailing = 1;
                var directionFromSheathingToFrame = directionFromFrameToSheathing.Negate();
                // The deeper inflation selects candidate beams; the shallow one built afterwards
                // is what beam curves are clipped against.
                var solid1 = NailingAnalysisEngine.GetInflatedSolid(partInfo.ProfileModel, directionFromSheathingToFrame, distanceFromPartOuterFaceToFramingLayerOuterFace);
                var solidFilter = new ElementIntersectsSolidFilter(solid1);
                var intersectedBeams = allBeams.Where(x => solidFilter.PassesFilter(x)).ToList();

                // Unlike the edge path, candidate beams here also pass the under-part beam filter.
                intersectedBeams = validBeamsUnderPartFilter(intersectedBeams);

                var solid = NailingAnalysisEngine.GetInflatedSolid(partInfo.ProfileModel, directionFromSheathingToFrame, offsetFographicForCompleteNailing);
                if (!CollectionUtils.IsNullOrEmptyIList(intersectedBeams))
                {
                    List<PartNailingSource> solidCurves = new List<PartNailingSource>();

                    foreach (var beam in intersectedBeams)
                    {
                        // One nailing source is built per beam; beams that give no element curve
                        // are skipped.
                        PartNailingSource partNailingSource = new PartNailingSource(beam);

                        if (partNailingSource.ElementCurve == null)
                        {
                            continue;
                        }

                        NailingAnalysisEngine.ClipToPartAndBeamSolid(frameHost, partNailingSource, solid, directionFromFrameToSheathing, directionFromSheathingToFrame, offsetFographicForCompleteNailing, partInfo);

                        solidCurves.Add(partNailingSource);
                    }

                    // Sources whose curves, clipped to the part and beam solid, came out empty are
                    // dropped before the curves are set up.
                    solidCurves.RemoveAll(x => x.ElementCurvesClipedToPartAndElementSolid.Count == 0);

                    // Initialisation, nailing along part edges, final curve calculation and
                    // projection onto the part front face run in this order on the same list; a
                    // part whose every source was dropped still returns with an empty list.
                    NailingAnalysisEngine.InitNailingCurves(solidCurves);

                    NailingAnalysisEngine.CalculateNailingAlongPartEdges(frameHost, solidCurves, partInfo, currentLayerConfig);
                    NailingAnalysisEngine.CalculateFinalNailingCurves(solidCurves, currentLayerConfig);

                    NailingAnalysisEngine.ProjectOnPartFrontFace(solidCurves, partInfo);

                    return new PartNailingInfo(partInfo, solidCurves);
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Moves the projected edge into the part by the edge-type offset, trims both ends, and
        /// returns it only if it lies on a beam face and its projection onto the part face plane
        /// lies on the part front face; otherwise returns null.
        /// </summary>
        private Curve CalculateInitialLine(
            CurrentCncNailingConfiguration currentLayerConfig,
            List<Face> frameNailingFaces,
            PartEdgeInfo partEdge,
            Curve edgeOnBack,
            PartAnalysisInfo partInfo, PartProfileModel profileModel, FramingHost frameHost, double shortCurveTolerance)
        {
            try
            {
                double offsetFromEdgeBottom
                    = currentLayerConfig.GetOffset(NailingLineOffsetType.FromEdgeBottom);
                double offsetFromEdgeTop
                    = currentLayerConfig.GetOffset(NailingLineOffsetType.FromEdgeTop);

                double offsetFromPart = currentLayerConfig.GetOffset(NailingLineOffsetType.FromEdgeMainAlong);
               
                // The inward direction is computed from the original edge curve, not from the
                // projected one.
                var startVector = VectorFrompartEdgeToInsidePart(shortCurveTolerance, profileModel, partEdge, partEdge.EdgeCurve, partInfo.PartFrontFace);

                var offsetFromEdge = GetOffsetFromEdge(partEdge, currentLayerConfig);

                // The offset is applied as a translation along the inward vector; with an inward
                // vector of (0, 1, 0) and an offset of 0.1, the edge moves 0.1 along Y.
                var offsetedCurve = edgeOnBack.CreateTransformed(Transform.CreateTranslation(startVector * offsetFromEdge));

                // The length test always subtracts twice the bottom offset; with length 2.0,
                // bottom offset 0.1 and along offset 0.5, 2.0 - 0.2 = 1.8 exceeds both 0.5 and the
                // short-curve tolerance, so the curve is kept.
                if (offsetedCurve.ApproximateLength - offsetFromEdgeBottom * 2 > shortCurveTolerance && offsetedCurve.ApproximateLength - offsetFromEdgeBottom * 2 > offsetFromPart)
                {
                    // A curve parallel to the bottom-to-top direction, in either sense, gets the
                    // top offset negated at both ends; every other curve gets the bottom offset.
                    var isLenthenInAscendingDit
                        = frameHost.Fv.BottomToTop.AreEqualInAnyDirection(
                            offsetedCurve.Direction(), 0.0001);
                    if (isLenthenInAscendingDit)
                    {
                        offsetedCurve = offsetedCurve.LenthenCurve(-offsetFromEdgeTop, -offsetFromEdgeTop);
                    }
                    else
                    {
                        offsetedCurve = offsetedCurve.LenthenCurve(-offsetFromEdgeBottom, -offsetFromEdgeBottom);
                    }

                    // Both checks rely on sampled points, so a curve only partly on a face can
                    // fail.
                    var intersects = frameNailingFaces.Any(frontF
                        => FaceUtils.IsOnFaceByNumberOfPoints(frontF, offsetedCurve));

                    var planeForPart = partInfo.GetFacePlane();
                    if (intersects && FaceUtils.IsOnFaceByNumberOfPoints(partInfo.PartFrontFace,
                            ProjectionUtils.CurveProjectionOnPlane(offsetedCurve, planeForPart)))
                    {
                        return offsetedCurve;
                    }
                }
            }
            catch
            {
                /* ignored */
            }

            return null;
        }

        private List<PartNailingSource> CalculateFinalNailingCurves(List<PartNailingSource> nailingCurves)
        {
            return nailingCurves;
        }

        /// <summary>
        /// Takes the inward direction from NailingAnalysisEngine and checks it: the edge midpoint
        /// (normalized parameter 0.5) moved by shortCurveTolerance along it must stay on the face,
        /// otherwise the vector is negated.
        /// </summary>
        public static XYZ VectorFrompartEdgeToInsidePart(double shortCurveTolerance, PartProfileModel profileModel,  PartEdgeInfo partEdge, Curve edgeOnBack, Face backFace)
        {
            var startVector = NailingAnalysisEngine.VectorFrompartEdgeToInsidePart(profileModel, partEdge, backFace);

            var newEdgeOnBack = edgeOnBack.Evaluate(0.5, true) + startVector * shortCurveTolerance;
            if (!PointUtils.IsPointOnFace(backFace, newEdgeOnBack, 0.0001))
            {
                startVector = startVector.Negate();
            }

            return startVector;
        }

        /// <summary>
        /// Bottom edges use the FromEdgeBottom offset; every other edge type uses FromEdgeMain.
        /// </summary>
        public double GetOffsetFromEdge(PartEdgeInfo partEdge, CurrentCncNailingConfiguration currentLayerConfig)
        {
            if (partEdge.EdgeType == PartEdgeType.Bottom)
            {
                return currentLayerConfig.GetOffset(
                    NailingLineOffsetType.FromEdgeBottom);
            }
            else
            {
                return currentLayerConfig.GetOffset(
                    NailingLineOffsetType.FromEdgeMain);
            }
        }
    }
}
