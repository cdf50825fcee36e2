/*
 * Cuts and copes the framing beams around each wall opening of a TotalFrame inside a Revit
 * document. UpdateOpeningCoping reads the frame's tool settings and takes at most one of three
 * paths: a wood-only pass that copes top support headers against the other beams of their opening,
 * a hand-off to CustomJoinOpeningHorizontalCutter, or a per-opening sequence that gathers plate,
 * header, sill and frame beams into lists and feeds them to TotalFrame.CopeBeamsNEW. That sequence
 * runs in a fixed order: header and sill frame studs, then the beams from
 * GetBeamsForCopingTopBottomTimmerAndCripple, then king beams, then trimmers. Later steps reuse
 * lists that earlier steps reassigned or extended, so moving a step changes which beams are cut
 * against which. CutTrimmerManager copes the trimmers of joined openings, one trimmer type at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using ZenveFen.Revit.SortAndCope.Utilities;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// Holds a frame and its document for opening cutting; the coping itself is done by the static
    /// UpdateOpeningCoping.
    /// </summary>
    public class OpeningCutter
    {
        private TotalFrame _frame;
        private Document _doc;
        private bool _cutCommand;
        private double _copingDistance;

        /// <summary>
        /// cutCommand defaults to false, the same default the static method uses.
        /// </summary>
        public OpeningCutter(TotalFrame frame, Document doc, bool cutCommand = false)
        {
            _cutCommand = cutCommand;
            this._doc = doc;
            this._frame = frame;
            this._copingDistance = _frame.CommonWallFrameInfo.ToolsSettings.CopingDistance;

             

        }

        /// <summary>
        /// Entry point for recoping all openings of a frame; cutCommand forces cutting even when
        /// the CutBeams setting is off and switches to the single cut-command CopeBeamsNEW call
        /// further down.
        /// </summary>
        public static void UpdateOpeningCoping(TotalFrame frame, Document doc, bool cutCommand = false)
        {
            // Every exception thrown below is caught and discarded, so the method always returns
            // normally to its caller.
            try
            {

                // Either the CutBeams setting or an explicit cut command enables the main cutting
                // path below.
                var cutBeams = frame.CommonWallFrameInfo.ToolsSettings.CutBeams || cutCommand;


                // Assigned only inside the cutBeams branch, which is the only place it is read.
                bool isSteelFrame;

                //Trim against header
                //(celing beams)
                //Do this only if celing beams are cutted
                var cutTopBottomBeams = frame.CommonWallFrameInfo.ToolsSettings.CutTopBottomPlates;
                // The three paths are mutually exclusive: this one needs cutBeams off and formulas
                // off, the next needs formulas on, the last needs cutBeams on; with plates cut and
                // cutBeams off nothing runs at all.
                if (!cutTopBottomBeams && GLOBAL_STATE.IsWoodTool())
                {
                    if (!cutBeams)
                    {
                        var enableFormulasForFixingTopPlates = frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
                        if (!enableFormulasForFixingTopPlates)
                        {
                            var isSteelTool = GLOBAL_STATE.IsSteelTool();
                            foreach (var frameOpening in frame.FrameOpenings)
                            {
                                // Openings without top support header beams are left untouched by
                                // this pass.
                                var topSupportBeams = frameOpening.GetTopSupportHeaderBeams(doc);
                                if (topSupportBeams.Any())
                                {
                                    var beams = frameOpening.GetAllBeams(doc).ToList();
                                    // Matches by element Id so no top support beam is coped
                                    // against itself or against another top support beam of the
                                    // same opening.
                                    beams.RemoveAll(x => topSupportBeams.Any(y => y.Id == x.Id));
                                    foreach (var topSupportBeam in topSupportBeams)
                                    {
                                        // Copes with a distance of 0; beams is passed by ref, so
                                        // the call may replace or change the list that the next
                                        // top support beam is coped against.
                                        NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, topSupportBeam, isSteelTool,
                                            0, ref beams);
                                    }
                                }

                            }
                        }
                    }
                }


                // With formulas enabled and plates not cut, all horizontal opening cutting is
                // delegated and the per-opening loop below is skipped.
                if (!cutTopBottomBeams && frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
                {
                    new CustomJoinOpeningHorizontalCutter(frame, doc).Cut();
                }
                else if (cutBeams)
                {
                    // Shared empty list passed as the nogging argument to every CopeBeamsNEW call
                    // in this branch.
                    var emptyList = new List<FamilyInstance>();
                    isSteelFrame = GLOBAL_STATE.IsSteelTool();
                    foreach (var frameOpening in frame.FrameOpenings)
                    {
                        var isJoinedOpening = frameOpening.IsJoinedOpening();
                        var isCurrentWallWithSiding = ConfigurationTypeUtils.IsSidingConfiguration(frame.GetConfigurationType());
                        // True only for a joined opening on a siding configuration; it removes
                        // header and top support beams from the lists below.
                        var hideJoinedCopingAgainstBeams = isJoinedOpening && isCurrentWallWithSiding;
                        // The return ends the whole method, not just this opening, so any openings
                        // later in FrameOpenings are not processed in that case.
                        if (hideJoinedCopingAgainstBeams && cutTopBottomBeams)
                        {
                            //Siding tool 
                            //If creation of custom horizontal coping is in progress
                            //Do not execute as rest of logic is the swame as 
                            //Automatic one
                            return;
                        }

                        var topSupportBeams = frameOpening.GetTopSupportHeaderBeams(doc);

                        // When only plates are cut, an opening without top support headers is
                        // skipped, and the loop moves on to the next opening.
                        if (cutTopBottomBeams && !topSupportBeams.Any())
                        {
                            continue;
                        }



                        // The beams that get cut in the first CopeBeamsNEW calls; the false flag
                        // selects the non-inverse set, recomputed with true further down when the
                        // plate cut is inverted.
                        var kingBeams = frameOpening.GetBeamsForCopingTopBottomTimmerAndCripple(doc, false,
                            frame.GetAllRidgeBeams(doc, frame, RidgeType.Any));



                        // All lists start empty; in plate-cut mode only copeAgainstoOtherBeams and
                        // topSupportHeaders are filled, so plates and sills are never coped
                        // against there.
                        var topBottomBeams = new List<FamilyInstance>();
                        var copeAgainstoOtherBeams = new List<FamilyInstance>();

                        var copeAgainstoOtherBeamsWithIntersect = new List<FamilyInstance>();

                        var sillBeams = new List<FamilyInstance>();

                        var topSupportHeaders = new List<FamilyInstance>();

                        if (!cutTopBottomBeams)
                        {
                            // Plate beams of the whole frame, not just this opening.
                            topBottomBeams = frame.GetTopBottomPlateBeamsForCoping(doc, true, true);

                            if (!hideJoinedCopingAgainstBeams)
                            {
                                copeAgainstoOtherBeams = frameOpening.GetHeaderBeams(doc);
                                copeAgainstoOtherBeams.AddRange(topSupportBeams);

                                topSupportHeaders.AddRange(topSupportBeams);

                            }

                            // Header frame beams are added even for hidden joined openings; only
                            // the headers and top support beams are withheld.
                            copeAgainstoOtherBeams.AddRange(frameOpening.GetHeaderFrameBeams(doc));

                            sillBeams = frameOpening.GetSillBeams(doc);
                            sillBeams.AddRange(frameOpening.GetSillFrameBeams(doc));

                            // On steel frames header and sill extensions are reset to 0 and the
                            // document regenerated before any coping, so the cuts are computed
                            // from unextended geometry.
                            if (isSteelFrame)
                            {
                                copeAgainstoOtherBeams.ForEach(x => SortCopeUtilities.SetStartExtension(x, 0));
                                copeAgainstoOtherBeams.ForEach(x => SortCopeUtilities.SetEndExtension(x, 0));
                                sillBeams.ForEach(x => SortCopeUtilities.SetStartExtension(x, 0));
                                sillBeams.ForEach(x => SortCopeUtilities.SetEndExtension(x, 0));
                                DocumentRefreshUtils.RegenerateDocument(doc);

                            }

                        }
                        else
                        {
                            copeAgainstoOtherBeams.AddRange(topSupportBeams);
                            topSupportHeaders.AddRange(topSupportBeams);
                        }

                        var boundingBoxOnlyFromPassedAllBeams = true;


                        // Union of plates, headers, top supports, header frame beams and sills
                        // that the opening's beams are first coped against.
                        var allBeamsForCoping = new List<FamilyInstance>();
                        allBeamsForCoping.AddRange(topBottomBeams);
                        allBeamsForCoping.AddRange(copeAgainstoOtherBeams);
                        allBeamsForCoping.AddRange(sillBeams);

                        var copeAgainstoMainBeams = new List<FamilyInstance>();

                        // Collects headers and sills from every opening of the frame, the current
                        // one included, and is rebuilt for each outer opening;
                        // hideJoinedCopingAgainstBeams comes from the current opening and is
                        // applied to all of them.
                        foreach (var frameOpening2 in frame.FrameOpenings)
                        {
                            if (!cutTopBottomBeams)
                            {
                                if (!hideJoinedCopingAgainstBeams)
                                {
                                    copeAgainstoMainBeams.AddRange(frameOpening2.GetHeaderBeams(doc));

                                    copeAgainstoMainBeams.AddRange(frameOpening2.GetTopSupportHeaderBeams(doc));

                                }

                                copeAgainstoMainBeams.AddRange(frameOpening2.GetHeaderFrameBeams(doc));

                                copeAgainstoMainBeams.AddRange(frameOpening2.GetSillBeams(doc));
                                copeAgainstoMainBeams.AddRange(frameOpening2.GetSillFrameBeams(doc));


                            }
                            else
                            {
                                copeAgainstoMainBeams.AddRange(frameOpening2.GetTopSupportHeaderBeams(doc));
                            }


                        }




                        var inverseEndCut = frame.CommonWallFrameInfo.ToolsSettings.InverseTopBottomPlateCut;


                        // Same setting as cutTopBottomBeams; with an inverted plate cut the plates
                        // are dropped from the later king cut and the beam set is taken with the
                        // inverse flag.
                        if (inverseEndCut && !frame.CommonWallFrameInfo.ToolsSettings.CutTopBottomPlates)
                        {
                            topBottomBeams = new List<FamilyInstance>();

                            kingBeams =
                                frameOpening.GetBeamsForCopingTopBottomTimmerAndCripple(doc, true,
                                    frame.GetAllRidgeBeams(doc, frame, RidgeType.Any));
                        }

                        var copingDistance = frame.CommonWallFrameInfo.ToolsSettings.CopingDistance;




                        if (!cutTopBottomBeams)
                        {
                            // Header frame beams join the beams to be cut, so they are coped in
                            // the CopeBeamsNEW calls that follow.
                            kingBeams.AddRange(frameOpening.GetHeaderFrameBeams(doc));

                            if (frameOpening.HeaderFrame != null)
                            {
                                // Replaces the earlier list with the headers alone, dropping the
                                // top support and header frame beams; the king and trimmer cuts
                                // later use this narrower list.
                                copeAgainstoOtherBeams = frameOpening.GetHeaderBeams(doc);

                                foreach (var singleHeaderFrame in frameOpening.HeaderFrame.GetSingleHeaderFrames())
                                {
                                    // Noggins are excluded, so studs are coped only against the
                                    // frame's main members.
                                    var headerFrameBeams = singleHeaderFrame.GetAllBeams(doc, getNoggins: false);
                                    var headerFrameStudBeams = singleHeaderFrame.GetHeaderFrameStudBeams(doc);
                                    foreach (var headerFrameStudBeam in headerFrameStudBeams)
                                    {
                                        // Each stud is coped twice at distance 0, first against
                                        // its own frame's beams and then against the opening's
                                        // headers; both lists are passed by ref and may be changed
                                        // by the call.
                                        NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, headerFrameStudBeam,
                                            isSteelFrame,
                                            0, ref headerFrameBeams);
                                        NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, headerFrameStudBeam,
                                            isSteelFrame,
                                            0, ref copeAgainstoOtherBeams);
                                    }
                                }
                            }

                            kingBeams.AddRange(frameOpening.GetSillFrameBeams(doc));
                            if (frameOpening.SillFrame != null)
                            {
                                // Same pattern for the sill frame: sillBeams is narrowed to the
                                // sill beams alone before its studs are coped.
                                sillBeams = frameOpening.GetSillBeams(doc);

                                // The sill frame exposes its parts through GetSingleHeaderFrames,
                                // the same method the header frame uses.
                                foreach (var singleHeaderFrame in frameOpening.SillFrame.GetSingleHeaderFrames())
                                {
                                    var headerFrameBeams = singleHeaderFrame.GetAllBeams(doc, getNoggins: false);
                                    var headerFrameStudBeams = singleHeaderFrame.GetHeaderFrameStudBeams(doc);
                                    foreach (var headerFrameStudBeam in headerFrameStudBeams)
                                    {
                                        NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, headerFrameStudBeam,
                                            isSteelFrame,
                                            0, ref headerFrameBeams);
                                        NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, headerFrameStudBeam,
                                            isSteelFrame,
                                            0, ref sillBeams);
                                    }
                                }
                            }
                        }

                        var copingDistance2 = frame.CommonWallFrameInfo.ToolsSettings.CopingDistance;
                        // Without a cut command the beams are coped twice: first against this
                        // opening's gathered beams, then against headers and sills of all openings
                        // with the inverse cut forced on and the bounding box extended.
                        if (!cutCommand)
                        {
                            frame
                                .CopeBeamsNEW(doc, kingBeams, copingDistance2, cutBeams: cutBeams, allBeamsForCoping,
                                    cutKingBeams: false, cutAll: true, noggingBeams: emptyList, CutRefFirst: true,
                                    donotUseConfig: false, boundingBoxOnlyFromPassedAllBeams, inverseEndCut,
                                    isSteelFrame, removeJoinif: true, extendBoundingBoxDirection: false
                                );

                            frame.CopeBeamsNEW(doc, kingBeams, copingDistance2, cutBeams: cutBeams, copeAgainstoMainBeams,
                                cutKingBeams: false, cutAll: true, noggingBeams: emptyList, CutRefFirst: true,
                                donotUseConfig: false, boundingBoxOnlyFromPassedAllBeams, inverseEndCut: true,
                                isSteelFrame, removeJoinif: true, extendBoundingBoxDirection: true
                            );
                        }
                        else
                        {
                            // Reached only when cutCommand is true, so cutBeams receives true;
                            // here the king beams are cut too and cutAll is off.
                            frame
                                .CopeBeamsNEW(doc, kingBeams, copingDistance2, cutBeams: cutCommand, allBeamsForCoping,
                                    cutKingBeams: true, cutAll: false, noggingBeams: emptyList, CutRefFirst: true,
                                    donotUseConfig: false, boundingBoxOnlyFromPassedAllBeams, inverseEndCut,
                                    isSteelFrame, removeJoinif: true, extendBoundingBoxDirection: false
                                );

                        }



                        // From here allBeamsForCoping also holds the headers and sills of every
                        // opening.
                        allBeamsForCoping.AddRange(copeAgainstoMainBeams);







                        // Drops the header and sill frame beams added earlier; only the opening's
                        // king beams are cut next.
                        kingBeams = frameOpening.GetKingBeams(doc);



                        // Without an inverted cut this list now holds the plates plus every
                        // gathered beam; for example, 2 plates plus a union of 5 beams makes 7
                        // entries here, the plates counted again inside the union.
                        topBottomBeams.AddRange(allBeamsForCoping);




                        // With an inverted cut topBottomBeams was emptied above, so the king beams
                        // are cut only against this opening's headers and sills added here.
                        if (inverseEndCut)
                        {
                            allBeamsForCoping = new List<FamilyInstance>();
                            boundingBoxOnlyFromPassedAllBeams = true;

                            if (!hideJoinedCopingAgainstBeams)
                            {
                                topBottomBeams.AddRange(copeAgainstoOtherBeams);

                            }
                            topBottomBeams.AddRange(sillBeams);
                        }

                        // Inside this branch cutBeams is already true, so only the null check
                        // decides whether the king beams are cut.
                        if (kingBeams != null && cutBeams)
                        {
                            frame
                            .CopeBeamsNEW(doc, kingBeams, copingDistance, cutBeams: cutBeams, topBottomBeams,
                                cutKingBeams: false, cutAll: false, noggingBeams: emptyList, CutRefFirst: true,
                                donotUseConfig: false, boundingBoxOnlyFromPassedAllBeams, inverseEndCut,
                                isSteelFrame, removeJoinif: true, extendBoundingBoxDirection: false
                            );
                        }

                        if (cutBeams)
                        {
                            var trimmers = new List<FamilyInstance>();

                            if (frameOpening.IsJoinedOpening())
                            {

                                // A copy of the header list, passed as the header argument of
                                // CutTrimmerManager; emptied for hidden joined openings so their
                                // trimmers are not cut against headers.
                                var sillBeamsForOpening = copeAgainstoOtherBeams.ToList();
                                if (hideJoinedCopingAgainstBeams)
                                {
                                    sillBeamsForOpening = new List<FamilyInstance>();
                                }

                                // Plates are fetched again because topBottomBeams has been
                                // extended with other beams by now.
                                var plateBeams = frame
                                    .GetTopBottomPlateBeamsForCoping(doc, true, true);

                                CutTrimmerManager(frameOpening.JoinedOpening.LeftTrimmerManager,
                                   sillBeamsForOpening, sillBeams, plateBeams, emptyList,
                                   topSupportHeaders, doc, frame, inverseEndCut, cutBeams,
                                   boundingBoxOnlyFromPassedAllBeams, isSteelFrame);

                                CutTrimmerManager(frameOpening.JoinedOpening.RightTrimmerManager,
                                    sillBeamsForOpening, sillBeams, plateBeams, emptyList,
                                    topSupportHeaders, doc, frame, inverseEndCut, cutBeams,
                                    boundingBoxOnlyFromPassedAllBeams, isSteelFrame);

                                // Besides the outer left and right managers, each additional
                                // joined section contributes four trimmer managers.
                                frameOpening.JoinedOpening.OtherTrimmerManagers.ForEach(x =>
                                {

                                    CutTrimmerManager(x.Left,
                                       sillBeamsForOpening, sillBeams, plateBeams, emptyList,
                                       topSupportHeaders, doc, frame, inverseEndCut, cutBeams,
                                       boundingBoxOnlyFromPassedAllBeams, isSteelFrame);

                                    CutTrimmerManager(x.Middle,
                                        sillBeamsForOpening, sillBeams, plateBeams, emptyList,
                                        topSupportHeaders, doc, frame, inverseEndCut, cutBeams,
                                        boundingBoxOnlyFromPassedAllBeams, isSteelFrame);

                                    CutTrimmerManager(x.Right,
                                       sillBeamsForOpening, sillBeams, plateBeams, emptyList,
                                       topSupportHeaders, doc, frame, inverseEndCut, cutBeams,
                                       boundingBoxOnlyFromPassedAllBeams, isSteelFrame);

                                    CutTrimmerManager(x.RotatedCenter,
                                       sillBeamsForOpening, sillBeams, plateBeams, emptyList,
                                       topSupportHeaders, doc, frame, inverseEndCut, cutBeams,
                                        boundingBoxOnlyFromPassedAllBeams, isSteelFrame);

                                });
                            }

                            else
                            {
                                // A non-joined opening cuts all its trimmers in one call against
                                // plates, headers and sills.
                                trimmers = frameOpening.GetTrimerBeams(doc);

                                var againstBeams = new List<FamilyInstance>();

                                againstBeams.AddRange(topBottomBeams);
                                againstBeams.AddRange(copeAgainstoOtherBeams);
                                againstBeams.AddRange(sillBeams);
                                if (inverseEndCut)
                                {
                                    // With an inverted cut the trimmers are passed an empty list
                                    // of beams to cut against.
                                    againstBeams = new List<FamilyInstance>();
                                }

                                frame
                                    .CopeBeamsNEW(doc, trimmers, copingDistance, cutBeams: cutBeams, againstBeams,
                                        cutKingBeams: false, cutAll: false, noggingBeams: emptyList, CutRefFirst: true,
                                        donotUseConfig: false, boundingBoxOnlyFromPassedAllBeams, inverseEndCut,
                                        isSteelFrame, removeJoinif: true, extendBoundingBoxDirection: false
                                    );
                            }

                        }
                    }

                }



            }

            catch
            {
                // ignored
            }

        }




        /// <summary>
        /// Copes one trimmer manager's beams, grouped by TrimmerType, against plates and top
        /// support headers plus the headers or sills that type reaches.
        /// </summary>
        private static void CutTrimmerManager(
            SingleTrimmerStudManager trimmerManager,
            List<FamilyInstance> headerBeams,
            List<FamilyInstance> sillBeams,
            List<FamilyInstance> topBottomBeams,
            List<FamilyInstance> noggingBeams,
            List<FamilyInstance> topSupportHeaders,
            Document doc,
            TotalFrame totalWallFrame,
            bool inverseEndCut,
            bool cutBeams,
            bool boundingBoxOnlyFromPassedAllBeams,
            bool isSteelFrame)
        {
            // Each tuple carries the beam in Item1 and its trimmer data in Item2.Item2, which is
            // the key used for grouping.
            var allBeams = trimmerManager.GetAllBeamsAndFramingBeamsOnlyCurrentLayer(doc);

            var trimmersGrouped = allBeams.GroupBy(x => x.Item2.Item2.TrimmerData.TrimmerType)
                .Select(x => new Tuple<TrimmerType, List<FamilyInstance>>(x.Key, x
                    .Select(y => y.Item1).ToList()))
                .ToList();

            // Each group gets a fresh list so one type's headers or sills do not carry over into
            // the next group.
            foreach (var trimGroupTuple in trimmersGrouped)
            {
                var allAagainstBeams = new List<FamilyInstance>();
                allAagainstBeams.AddRange(topBottomBeams);
                allAagainstBeams.AddRange(topSupportHeaders);
                var trimmers = trimGroupTuple.Item2;

                // A group from GroupBy always has at least one member, so this check holds for
                // every group.
                if (trimmers.Count > 0)
                {
                    // With an inverted cut every type is cut only against plates and top support
                    // headers.
                    if (!inverseEndCut)
                    {
                        switch (trimGroupTuple.Item1)
                        {

                            case TrimmerType.BottomFrameToHeader:
                                allAagainstBeams.AddRange(headerBeams);
                                break;
                            // For example, a SillToHeader group with 3 plates, 1 top support, 2
                            // headers and 1 sill is coped against 7 beams.
                            case TrimmerType.SillToHeader:
                                allAagainstBeams.AddRange(headerBeams);
                                allAagainstBeams.AddRange(sillBeams);
                                break;
                            case TrimmerType.SillToTopFrame:
                                allAagainstBeams.AddRange(sillBeams);
                                break;
                            case TrimmerType.SplittedSillToHeader:
                                allAagainstBeams.AddRange(headerBeams);
                                break;
                            case TrimmerType.SillToSplittedHeader:
                                allAagainstBeams.AddRange(sillBeams);
                                break;
                        }
                    }
                    // Types without a case here, and all types under an inverted cut, reach this
                    // call with only plates and top support headers.
                    totalWallFrame.CopeBeamsNEW(doc, trimmers, totalWallFrame.CommonWallFrameInfo.ToolsSettings.CopingDistance, cutBeams, allAagainstBeams,
                        cutKingBeams: false, cutAll: false, noggingBeams: noggingBeams, CutRefFirst: true,
                        donotUseConfig: false, boundingBoxOnlyFromPassedAllBeams, inverseEndCut,
                        isSteelFrame, removeJoinif: true, extendBoundingBoxDirection: false);
                }
            }
        }
    }
}
