/*
 * Generates single-nail machining operations that fasten the siding boards of a Wup to a nailer
 * layer. The public entry pairs each non-virtual siding layer with the nearest nailer layer of
 * matching orientation and collects nailing-free zones from the virtual layer one index above the
 * siding. It then passes the work to the private overload. That overload projects nailer and
 * siding centrelines onto the siding plane and finds, for each board and nailer, the segment to
 * nail along. It lays out points on that segment, shifts them by side, free-end or split-end
 * offsets, drops points inside free zones or off the nailer, and appends each remaining point to
 * the board as a CreateSingleNailOperation result.
 */
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using System.Collections.Generic;
using ZenveFen.ElementUtils;
using ZenveFen.CncUtils;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using ZenveFen.Utilities;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using System;
using System.Linq;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.Revit.InsertExtensions.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.CncWood.Utils;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.CncWood.BuisnessLogic.Frame.LayeredFrame.ExtensionMethods;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine
{
    public class ComponentNailingHelperUtils
    {
        /// <summary>
        /// Does nothing unless the Wup has at least one nailer layer and at least one siding layer.
        /// Vertical siding is nailed only to vertical nailers, and horizontal siding only to
        /// horizontal nailers. Operations are added in place to the siding components; nothing is
        /// returned.
        /// </summary>
        internal static void AddNailsForSidings(Wup wup, IFilter<Element> nailingElementsFiltering, SidingNailingConfig layoutSettings)
        {
            if (!(wup.FrameLayers?.IsNullOrEmptyIList() ?? true))
            {
                if (wup.FrameLayers.Any(x => x.LayerType == LayerDesignationType.VerticalNailer || x.LayerType == LayerDesignationType.HorizontalNailer))
                {
                    if (wup.FrameLayers.Any(x => x.LayerType == LayerDesignationType.VerticalSiding || x.LayerType == LayerDesignationType.HorizontalSiding))
                    {
                        // Virtual siding layers are excluded here, but the nailer search below
                        // does not filter virtual layers.
                        var sidingLayers = wup.FrameLayers.FindAll(x => !x.IsVirtualLayer && (x.LayerType == LayerDesignationType.VerticalSiding || x.LayerType == LayerDesignationType.HorizontalSiding));
                        if (!(sidingLayers?.IsNullOrEmptyIList() ?? true))
                        {
                            foreach (var sL in sidingLayers)
                            {
                                try
                                {
                                    // A VerticalSiding layer searches VerticalNailer layers. Every
                                    // other siding type in this list, which means
                                    // HorizontalSiding, searches HorizontalNailer layers.
                                    var searchType = sL.LayerType == LayerDesignationType.VerticalSiding ? LayerDesignationType.VerticalNailer : LayerDesignationType.HorizontalNailer;
                                    if (!(sL.Components?.IsNullOrEmptyIList() ?? true))
                                    {
                                        if (sL.Components.Any(x => x.ParsedBeamI != null && x.ParsedBeamI.ParsedBeam != null))
                                        {
                                            // Picks the nailer layer whose LayerIndex is closest
                                            // to the siding layer's. For example, with siding at
                                            // index 4 and nailers at 1 and 5, the distances are 3
                                            // and 1, so index 5 wins. On a tie, OrderBy is stable,
                                            // so the layer listed first in FrameLayers wins.
                                            var nL = wup.FrameLayers.FindAll(x => x.LayerType == searchType)
                                                .OrderBy(x => Math.Abs(sL.LayerIndex - x.LayerIndex)).FirstOrDefault();
                                            //если нашли слой доборов
                                            if (nL != null && nL.Components != null)
                                            {
                                                if (nL.Components.Any(x => x.ParsedBeamI != null && x.ParsedBeamI.ParsedBeam != null))
                                                {
                                                    List<BoundingPlanes> nailingFreeZoneBP = new List<BoundingPlanes>();
                                                    // The free zones come from the parsed host layer
                                                    // directly after the siding's parsed layer, and only
                                                    // if that layer is virtual by the compound
                                                    // structure. Otherwise the list stays empty and no
                                                    // layout point is skipped for free zones.
                                                    var nfzl = wup.ParsedHost.ParsedLayers.Find(x => x.LayerIndex == sL.ParsedLayer.LayerIndex + 1 && x.IsVirtualByCompoundLayerStructureInfo);
                                                    if (nfzl != null)
                                                    {
                                                        nailingFreeZoneBP = nfzl.GetNailingFreeZones(wup.BP);
                                                    }

                                                    // Any exception thrown while handling one siding
                                                    // layer is caught and discarded, so processing
                                                    // continues with the next siding layer.
                                                    AddNailsForSidings(wup.DocH.Doc, wup.BP, wup.ParsedHost.Frame.FrameVectors, sL, nL, nailingElementsFiltering, layoutSettings, nailingFreeZoneBP);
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
                }
            }
        }

        /// <summary>
        /// sL is the siding layer that receives the operations, and nL is the nailer layer it is
        /// fastened to. Only nailers accepted by nailingElementsFiltering take part. bP is the
        /// Wup's bounding planes, used later to turn points into local machine coordinates.
        /// </summary>
        private static void AddNailsForSidings(Document doc, BoundingPlanes bP, FrameVectors frameVectors, HostLayer sL, HostLayer nL, IFilter<Element> nailingElementsFiltering, SidingNailingConfig layoutSettings, List<BoundingPlanes> nailingFreeZoneBP)
        {
            if (sL != null && nL != null)
            {
                var pP = sL.PI;
                List<Tuple<Line, IParsedBeam>> projectedNailerLines = new List<Tuple<Line, IParsedBeam>>();
                // A nailer must have a parsed beam with a non-null element and pass the filter.
                // When none qualify, the method adds nothing.
                var nailers = nL.Components.FindAll(c => c.ParsedBeamI?.ParsedBeam != null && c.ParsedBeamI.ParsedBeam.E != null && nailingElementsFiltering.Belongs(c.ParsedBeamI.ParsedBeam.E));
                if (!(nailers?.IsNullOrEmptyIList() ?? true))
                {
                    // Each nailer centreline is projected onto the siding plane PI so that siding
                    // and nailer lines can be intersected in 2D. Each projected line is paired
                    // with its parsed beam for the later side-plane and containment checks.
                    nailers.ForEach(x => projectedNailerLines.Add(Tuple.Create(ProjectionUtils.LineProjectationOnPlane(pP, x.ParsedBeamI.ParsedBeam.LC_by_Solids as Line), x.ParsedBeamI.ParsedBeam)));

                    // This is the default shift direction for a nail that is not at a board end:
                    // bottom-to-top for vertical siding, left-to-right for horizontal siding.
                    var nailingDirection = sL.LayerType == LayerDesignationType.VerticalSiding ? frameVectors.BottomToTop : frameVectors.LeftToRight;

                    if (!(projectedNailerLines?.IsNullOrEmptyIList() ?? true))
                    {
                        projectedNailerLines.RemoveAll(x => x == null);
                        if (!(projectedNailerLines?.IsNullOrEmptyIList() ?? true))
                        {
                            // These are the original offsets from the caller's configuration. They
                            // are applied manually to each layout point below.
                            var sideOffsetBack = layoutSettings.LayoutSetting.SideOffset;
                            var freeEndOffsetBack = layoutSettings.LayoutSetting.FreeEndOffset;
                            var splitEndOffsetBack = layoutSettings.LayoutSetting.SplitEndOffset;

                            // SideOffset is zeroed on the shared configuration, which the SDRule
                            // references as its XAxis, so the layouter places points without a
                            // side shift. It is restored after the component loop, so the side
                            // offset is applied only once, by the manual step below.
                            layoutSettings.LayoutSetting.SideOffset = 0;

                            SDRule sdRule = new SDRule()
                            {
                                XAxis = layoutSettings.LayoutSetting
                            };

                            // Used to tell whether a board's start or end abuts another siding
                            // board. An abutting end gets the split-end offset instead of the
                            // free-end offset.
                            var connectedBeamsCollectorByAnyBP = new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(true);

                            // This is the candidate pool for neighbour detection: every siding
                            // component in the same layer that has a parsed beam.
                            var possibleConnectedBeams = sL.Components.Where(x => x.ParsedBeamI?.ParsedBeam != null).Select(x => x.ParsedBeamI.ParsedBeam).ToList();

                            foreach (var c in sL.Components)
                            {
                                try
                                {
                                    // Elements whose build-in-place parameter is true get no
                                    // nails. The per-component try block means a failure on one
                                    // board does not stop the others.
                                    if (c.ParsedBeamI != null && c.ParsedBeamI.ParsedBeam != null && c.ParsedBeamI.ParsedBeam.E != null && !c.ParsedBeamI.ParsedBeam.E.GetParameterValueAsBooleanNotNullable(CNC_Constanst.Parameter_Build_in_Place))
                                    {
                                        var projectedLine = ProjectionUtils.LineProjectationOnPlane(pP, c.ParsedBeamI.ParsedBeam.LC_by_Solids as Line);

                                        BeamEndType startPosition = BeamEndType.None;
                                        BeamEndType endPosition = BeamEndType.None;

                                        // The clone is made unbound so that neighbours lying on
                                        // the continuation of the board's line beyond its ends can
                                        // still be matched.
                                        var cOnPlaneUnbound = projectedLine.Clone();

                                        cOnPlaneUnbound.MakeUnbound();

                                        // Other boards count as potential neighbours when their
                                        // projected centreline passes IsOnCurve against the
                                        // infinite line with a tolerance of 0.001. Boards are
                                        // compared by element UniqueId.
                                        var anyIntersection = possibleConnectedBeams.FindAll(x => x.E.UniqueId != c.ParsedBeamI.ParsedBeam.E.UniqueId &&
                                        pP.Project(x.LC_by_Solids).IsOnCurve(cOnPlaneUnbound, 0.001));

                                        if (anyIntersection != null && anyIntersection.Count > 0)
                                        {
                                            // A connection reported at CutPosition.Start marks the
                                            // start as Tangential, and a connection at End marks
                                            // the end. Both can be set, and with no neighbours
                                            // both stay None.
                                            var anySL = connectedBeamsCollectorByAnyBP.CollectConnectedBeams(c.ParsedBeamI.ParsedBeam, anyIntersection);
                                            if (anySL?.Any(x => x.Position == CutPosition.Start) == true)
                                            {
                                                startPosition = BeamEndType.Tangential;
                                            }
                                            if (anySL?.Any(x => x.Position == CutPosition.End) == true)
                                            {
                                                endPosition = BeamEndType.Tangential;
                                            }

                                        }

                                        foreach (var x in projectedNailerLines)
                                        {

                                            bool wasOffsetedPoint = false;

                                            Plane nlLPLocalCorrected = null;
                                            Plane nlRPLocalCorrected = null;
                                            // These are the nailer's left and right side planes
                                            // relative to the siding plane PE. They define the
                                            // strip of the nailer's width on the siding plane.
                                            x.Item2.BP.FindLeftRightSidePlanesForCutPossition(sL.PE, out nlLPLocalCorrected, out nlRPLocalCorrected);

                                            // First this looks for a true crossing of the board
                                            // line and the nailer line. If there is none, it tries
                                            // the nailer's left side plane and then its right one.
                                            // It then flags the hit as an offset point, because
                                            // the board reaches the nailer's width but not its
                                            // centreline.
                                            var intersections = IntersectionUtils.FindLineIntersectionsReal(projectedLine, new List<Line>() { x.Item1 });
                                            if (intersections.IsNullOrEmptyIList())
                                            {
                                                var interectR = nlLPLocalCorrected.Intersect(projectedLine);
                                                if (interectR != null)
                                                {
                                                    wasOffsetedPoint = true;
                                                    intersections = new List<XYZ>() { interectR };
                                                }
                                                if (interectR == null)
                                                {
                                                    var interectL = nlRPLocalCorrected.Intersect(projectedLine);
                                                    if (interectL != null)
                                                    {
                                                        wasOffsetedPoint = true;
                                                        intersections = new List<XYZ>() { interectL };
                                                    }
                                                }
                                            }

                                            // With no crossing and no side-plane hit, this nailer
                                            // is skipped for this board.
                                            if (!intersections.IsNullOrEmptyIList())
                                            {
                                                Plane bRC = null;
                                                Plane bLC = null;

                                                // These are the board's own left and right side
                                                // planes. They bound the part of the nailer line
                                                // that lies under the board.
                                                c.ParsedBeamI.ParsedBeam.BP.FindLeftRightSidePlanesForCutPossition(sL.PE, out bLC, out bRC);

                                                if (bLC != null && bRC != null)
                                                {

                                                    try
                                                    {
                                                        var pR = bRC.Intersect(x.Item1, true);
                                                        var pL = bLC.Intersect(x.Item1, true);

                                                        // exLine is the stretch of the nailer line between
                                                        // the board's two side planes, which is the path the
                                                        // nails are laid out along.
                                                        var exLine = pL.NewLine(pR, true) as Line;

                                                        var nlRP = nlRPLocalCorrected.Intersect(projectedLine, true);
                                                        var nlLP = nlLPLocalCorrected.Intersect(projectedLine, true);
                                                        // actualNailingLine is the stretch of the board line
                                                        // that lies within the nailer's width. Board ends
                                                        // are tested against it to detect an end over this
                                                        // nailer.
                                                        var actualNailingLine = nlLP.NewLine(nlRP, true) as Line;

                                                        // A board that only touched a nailer side plane is
                                                        // nailed only if one of its ends lies within the
                                                        // nailer's width. Otherwise this nailer is skipped.
                                                        if (wasOffsetedPoint
                                                            && !(actualNailingLine.IsOnCurve(projectedLine.EndPoint(0), 0.001) || actualNailingLine.IsOnCurve(projectedLine.EndPoint(1), 0.001)))
                                                        {
                                                            continue;
                                                        }


                                                        // When a board end sits over the nailer, the nail
                                                        // row moves from the nailer line to the board end.
                                                        // An unbound line through that end, parallel to
                                                        // exLine, is clipped by the board's side planes. If
                                                        // both ends qualify, end 1 is used.
                                                        if (actualNailingLine.IsOnCurve(projectedLine.EndPoint(0), 0.001) || actualNailingLine.IsOnCurve(projectedLine.EndPoint(1), 0.001))
                                                        {
                                                            var newProjLineForCut = projectedLine.EndPoint(0).NewLine(exLine.Direction, false);

                                                            if (actualNailingLine.IsOnCurve(projectedLine.EndPoint(1), 0.001))
                                                            {
                                                                newProjLineForCut = projectedLine.EndPoint(1).NewLine(exLine.Direction, false);
                                                            }

                                                            var pRL = bRC.Intersect(newProjLineForCut, true);
                                                            var pLL = bLC.Intersect(newProjLineForCut, true);

                                                            exLine = pLL.NewLine(pRL, true) as Line;

                                                        }

                                                        var cutPosition = CutPosition.None;

                                                        // Start takes precedence when both ends match. A
                                                        // board whose ends are both away from this nailer
                                                        // gets None and keeps the default direction and side
                                                        // offset.
                                                        if (exLine.IsOnCurve(projectedLine.EndPoint(0), 0.001) || actualNailingLine.IsOnCurve(projectedLine.EndPoint(0), 0.001))
                                                        {
                                                            cutPosition = CutPosition.Start;
                                                        }
                                                        else if (exLine.IsOnCurve(projectedLine.EndPoint(1), 0.001) || actualNailingLine.IsOnCurve(projectedLine.EndPoint(1), 0.001))
                                                        {
                                                            cutPosition = CutPosition.End;
                                                        }


                                                        //получаем раскладку
                                                        foreach (var layout in new DetailsLayouter(null, sdRule, c.Doc, null, null)
                                                            .GetDetailLayouts(exLine))
                                                        {
                                                            // Each layout point is checked against the free
                                                            // zones with a tolerance of 0.017 and dropped if it
                                                            // lies inside any of them.
                                                            foreach (var layoutP in layout.LayoutPoints())
                                                            {
                                                                if (nailingFreeZoneBP != null && nailingFreeZoneBP.Any(nfz => nfz.IsPointInside(layoutP.LayoutLocation, true, 0.017)))
                                                                {
                                                                    //skip
                                                                    continue;
                                                                }

                                                                // Points at a board end are shifted along the
                                                                // board's right-plane normal at the start or its
                                                                // left-plane normal at the end. The offset is the
                                                                // split-end offset when that end abuts another board
                                                                // and the free-end offset otherwise. Points away
                                                                // from the ends use nailingDirection and the side
                                                                // offset.
                                                                var offsetDirection = nailingDirection;
                                                                var actualOffset = sideOffsetBack;
                                                                if (cutPosition == CutPosition.Start || cutPosition == CutPosition.End)
                                                                {
                                                                    if (cutPosition == CutPosition.Start)
                                                                    {
                                                                        offsetDirection = c.ParsedBeamI.ParsedBeam.BP.Right.Normal;
                                                                    }
                                                                    else
                                                                    {
                                                                        offsetDirection = c.ParsedBeamI.ParsedBeam.BP.Left.Normal;
                                                                    }

                                                                    if (cutPosition == CutPosition.Start && startPosition == BeamEndType.Tangential)
                                                                    {
                                                                        actualOffset = splitEndOffsetBack;

                                                                    }
                                                                    else if (cutPosition == CutPosition.End && endPosition == BeamEndType.Tangential)
                                                                    {
                                                                        actualOffset = splitEndOffsetBack;
                                                                    }
                                                                    else if (cutPosition == CutPosition.Start || cutPosition == CutPosition.End)
                                                                    {
                                                                        actualOffset = freeEndOffsetBack;
                                                                    }
                                                                }




                                                                // Worked example: a layout point at (1, 2, 3), with
                                                                // direction (0, 0, 1) and offset 0.05, gives a nail
                                                                // at (1, 2, 3.05).
                                                                var actualNailerPoint = layoutP.LayoutLocation + offsetDirection * actualOffset;


                                                                try
                                                                {
                                                                    // отбрасываем точки не касающиеся планок

                                                                    var beamP = x.Item2.BP.FindPlaneByNormal(pP.Normal);
                                                                    // The shifted point is projected along the siding
                                                                    // normal onto the nailer face. If that hit lies
                                                                    // outside the nailer's bounding planes with a
                                                                    // tolerance of 0.017, the point is dropped because
                                                                    // it would miss the nailer. If the face or the hit
                                                                    // is not found, or the check throws, the point is
                                                                    // kept.
                                                                    if (beamP != null)
                                                                    {
                                                                        var line = actualNailerPoint.NewLine(pP.Normal, false);
                                                                        var beamIntersection = beamP.Intersect(line, true);
                                                                        if (beamIntersection != null)
                                                                        {
                                                                            if (!x.Item2.BP.IsPointInside(beamIntersection, true, 0.017))
                                                                            {
                                                                                continue;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                catch { }
                                                                // The operation is stored on the siding component.
                                                                // Its depth value comes from the siding layer's
                                                                // compound-layer width, and its tool index comes
                                                                // from the configuration.
                                                                c.Operations.Add(
                                                                    CreateSingleNailOperation(doc, bP, sL.CompoundLayerInfo.Layer.Width, actualNailerPoint, layoutSettings.NailingDeviceIndex)
                                                                    );
                                                            }
                                                        }


                                                    }
                                                    catch
                                                    {

                                                    }

                                                }
                                            }
                                        }

                                    }
                                }
                                catch
                                {
                                }
                            }

                            // This restores the caller's SideOffset, which was zeroed before the
                            // component loop.
                            layoutSettings.LayoutSetting.SideOffset = sideOffsetBack;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Builds one NRSingle nail operation on reference side 2. The point is expressed relative
        /// to the Left, Bottom and Back planes of bP. When no device index is passed, 20 is used.
        /// </summary>
        public static ComponentOperation CreateSingleNailOperation(Document doc, BoundingPlanes bP, double layerThicness, XYZ point, int defaultTypeDeviceIndex = 20)
        {
            ComponentOperation op = new ComponentOperation()
            {
                OperationType = ComponentOperationType.NRSingle,
                ReferenceSide = 2
            };

            // The model point is converted to coordinates measured from the three bounding planes,
            // so that X and Y are positions within the Wup rather than in project space.
            var recalculatedPoint = ModelParsingUtils.RecalculatePointByPlanes(doc, point, bP.Left, bP.Bottom, bP.Back, false);

            // lx and ly are converted from Revit internal length units to rounded millimetres.
            op.lx = MyUnit.ConvertFromApiWithRounding(recalculatedPoint.X, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true, false);
            op.ly = MyUnit.ConvertFromApiWithRounding(recalculatedPoint.Y, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true, false);
            // lz holds the layer thickness converted to millimetres, not a coordinate of the
            // point.
            op.lz = MyUnit.ConvertFromApiWithRounding(layerThicness, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc, true, false);

            op.NailingToolIndex = defaultTypeDeviceIndex;

            return op;
        }
    }
}
