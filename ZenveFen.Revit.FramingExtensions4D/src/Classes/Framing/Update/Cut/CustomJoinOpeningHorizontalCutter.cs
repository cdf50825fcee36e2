/*
 * Applies custom connection cuts to the king studs, trimmers, headers, top support headers and
 * sills of a frame's openings. Cut is the entry point. It regenerates the document and builds its
 * target beam lists once. It then removes existing cuts among all opening beams. Each opening is
 * then either cut member by member inline or, when joined, handed to CutJoined, which passes each
 * in-between trimmer to CutInBetweenTrimmer. All members use the frame and document given to the
 * constructor, and exceptions are caught and discarded at every level, so a failure leaves cuts
 * partly applied with no report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.CutUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public class CustomJoinOpeningHorizontalCutter
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public CustomJoinOpeningHorizontalCutter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// Does nothing when the frame has no openings. The whole body sits in one catch-all, so an
        /// exception while cutting one opening ends the loop and the openings after it are left
        /// uncut.
        /// </summary>
        public void Cut()
        {
            try
            {
                if (_frame.FrameOpenings.Any())
                {
                    // Regenerates first so the beam lists and cutters below work on geometry that
                    // reflects earlier changes in the document.
                    DocumentRefreshUtils.RegenerateDocument(_doc);

                    var allFrameBeamsExceptFirstOpeningBeams = _frame.GetAllFrameBeams(_doc);
                    var allOpeningBeams = _frame.FrameOpenings
                            .Where(x => !x.IsJoinedOpening())
                            .SelectMany(op => op.GetAllBeams(_doc))
                            .ToList();

                    var allOpeningTopSupportHeaderBeams = _frame.FrameOpenings
                            .Where(x => !x.IsJoinedOpening())
                            .SelectMany(op => op.GetTopSupportHeaderBeams(_doc))
                            .ToList();

                    // Removes by UniqueId every beam that belongs to a non-joined opening; beams
                    // of joined openings stay in this list. For example, if 12 of 40 frame beams
                    // match a non-joined opening beam, 28 remain, and both the king stud cuts and
                    // CutJoined target those 28.
                    var allFrameBeamsExceptOpeningAndTopCirclesBeams = allFrameBeamsExceptFirstOpeningBeams.ToList();
                    allFrameBeamsExceptOpeningAndTopCirclesBeams = allFrameBeamsExceptOpeningAndTopCirclesBeams
                            .Where(b => allOpeningBeams.All(opB => opB.UniqueId != b.UniqueId)).ToList();

                    //uncutting everything between themselves
                    var allOpeningBeamsList = _frame.FrameOpenings.SelectMany(op => op.GetAllBeams(_doc)).ToList();
                    // Unlike allOpeningBeams, this list also includes joined openings, so existing
                    // cuts between any two opening beams are removed before any new cut below is
                    // made.
                    CutUtils.UnCutBeamsWithEachOtherList(allOpeningBeamsList, allOpeningBeamsList);

                    foreach (var opening in _frame.FrameOpenings)
                    {
                        // Joined openings are cut entirely by CutJoined against the filtered frame
                        // list; all other openings are cut here, member by member, using their own
                        // OpeningSettings.
                        if (opening.IsJoinedOpening())
                        {
                            //CUT JOINED OPENING
                            CutJoined(opening, allFrameBeamsExceptOpeningAndTopCirclesBeams);
                        }
                        else
                        {
                            var allFrameBeamsExceptOpeningBeams = allOpeningBeams;
                            //0.CUTTING LEFT KING STUD
                            var leftKingStudCutter = new CustomConnectionCutWithEndsCutter(opening.OpeningSettings.CustomKingType.CustomKingTypeLeft, opening.KingStudsManager.GetLeftSegment().GetAllBeams(_doc), allFrameBeamsExceptOpeningAndTopCirclesBeams);
                            // King studs use the left and right king types and are cut against the
                            // frame beams with non-joined opening beams removed.
                            leftKingStudCutter.Cut();
                            //0.CUTTING Right KING STUD
                            var rightKingStudCutter = new CustomConnectionCutWithEndsCutter(opening.OpeningSettings.CustomKingType.CustomKingTypeRight, opening.KingStudsManager.GetRightSegment().GetAllBeams(_doc), allFrameBeamsExceptOpeningAndTopCirclesBeams);
                            rightKingStudCutter.Cut();

                            //1.CUTTING TRIMMERS
                            var fistOpeningTrimmerStudCutter = new CustomConnectionCutWithEndsCutter(opening.OpeningSettings.CustomTrimmerType.CustomTypeLeft, opening.TrimmerStudsManager.GetLeftSegment().GetAllBeams(_doc), allFrameBeamsExceptFirstOpeningBeams);
                            // Trimmers, unlike king studs, are cut against the unfiltered list
                            // returned by GetAllFrameBeams.
                            fistOpeningTrimmerStudCutter.Cut();

                            var lastOpeningTrimmerStudCutter = new CustomConnectionCutWithEndsCutter(opening.OpeningSettings.CustomTrimmerType.CustomTypeRight, opening.TrimmerStudsManager.GetRightSegment().GetAllBeams(_doc), allFrameBeamsExceptFirstOpeningBeams);
                            lastOpeningTrimmerStudCutter.Cut();

                            //2.CUTTING HEADER
                            var headerCutter = new CustomConnectionCutter(opening.OpeningSettings.CustommHeaderType, opening.GetHeaderBeams(_doc), allFrameBeamsExceptOpeningBeams);
                            // Header, top support header and sill cuts target allOpeningBeams, the
                            // beams of every non-joined opening, not the filtered frame list.
                            headerCutter.Cut();

                            //2.5.CUTTING TOP SUPPORT HEADER
                            var top_headerCutter = new CustomConnectionCutter(opening.OpeningSettings.CustommTopSupportHeaderType, opening.GetTopSupportHeaderBeams(_doc), allFrameBeamsExceptOpeningBeams);
                            top_headerCutter.Cut();

                            //3.CUTTING SILL
                            var sillCutter = new CustomConnectionCutter(opening.OpeningSettings.CustomSillType, opening.GetSillBeams(_doc), allFrameBeamsExceptOpeningBeams);
                            sillCutter.Cut();

                            var top_supportHeaderCutter = new CustomConnectionCutter(opening.OpeningSettings.CustommTopSupportHeaderType, opening.GetTopSupportHeaderBeams(_doc), allFrameBeamsExceptOpeningBeams);
                            top_supportHeaderCutter.Cut();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return;
        }

        /// <summary>
        /// Acts only when the opening reports itself joined; otherwise it reads the beams and
        /// returns. Each member group is cut inside its own catch-all, so a failure on one trimmer,
        /// king stud or pool segment does not stop the others. Studs are cut against the list
        /// passed in, while header, top support and sill segments are cut against this opening's
        /// own beams.
        /// </summary>
        public void CutJoined(DataClasses.Opening.FrameOpening fOpening, List<FamilyInstance> allFrameBeamsExceptOpening)
        {
            try
            {
                var allOpeningBeams = fOpening.GetAllBeams(_doc);
                if (fOpening.IsJoinedOpening())
                {
                    // Removes existing cuts among this opening's own beams. Cut has already done
                    // this for all openings, so a call made outside Cut still starts from the same
                    // state.
                    CutUtils.UnCutBeamsWithEachOtherList(allOpeningBeams, allOpeningBeams);
                    //1.CUTTING TRIMMERS
                    try
                    {
                        // The second argument to GetAllBeams is null for every joined-opening stud
                        // manager here and in CutInBetweenTrimmer.
                        var fistOpeningTrimmerStudCutter = new CustomConnectionCutWithEndsCutter(fOpening.JoinedOpening.LeftTrimmerManager.CustomTrimmerType.CustomTypeLeft, fOpening.JoinedOpening.LeftTrimmerManager.GetAllBeams(_doc, null), allFrameBeamsExceptOpening);
                        fistOpeningTrimmerStudCutter.Cut();
                    }
                    catch { }
                    try
                    {
                        var lastOpeningTrimmerStudCutter = new CustomConnectionCutWithEndsCutter(fOpening.JoinedOpening.RightTrimmerManager.CustomTrimmerType.CustomTypeRight, fOpening.JoinedOpening.RightTrimmerManager.GetAllBeams(_doc, null), allFrameBeamsExceptOpening);
                        lastOpeningTrimmerStudCutter.Cut();
                    }
                    catch { }

                    try
                    {
                        // Each entry between the outer trimmers holds four stud managers, and each
                        // of them is cut through CutInBetweenTrimmer. That method catches its own
                        // exceptions, so this outer catch-all only covers reading the managers,
                        // and a failure there skips the remaining entries.
                        foreach (var otherTrimmer in fOpening.JoinedOpening.OtherTrimmerManagers)
                        {
                            CutInBetweenTrimmer(otherTrimmer.Left, allFrameBeamsExceptOpening);
                            CutInBetweenTrimmer(otherTrimmer.Middle, allFrameBeamsExceptOpening);
                            CutInBetweenTrimmer(otherTrimmer.Right, allFrameBeamsExceptOpening);
                            CutInBetweenTrimmer(otherTrimmer.RotatedCenter, allFrameBeamsExceptOpening);
                        }
                    }
                    catch { }
                    //0.CUTTING LEFT KING STUD
                    try
                    {
                        // King studs of a joined opening are cut after all trimmers, the reverse
                        // of the order used for ordinary openings in Cut.
                        var leftKingStudCutter = new CustomConnectionCutWithEndsCutter(fOpening.JoinedOpening.LeftKingManager.CustomKingType.CustomKingTypeLeft, fOpening.JoinedOpening.LeftKingManager.GetAllBeams(_doc, null), allFrameBeamsExceptOpening);
                        leftKingStudCutter.Cut();
                    }
                    catch { }
                    try
                    {
                        //0.CUTTING Right KING STUD
                        var rightKingStudCutter = new CustomConnectionCutWithEndsCutter(fOpening.JoinedOpening.RightKingManager.CustomKingType.CustomKingTypeRight, fOpening.JoinedOpening.RightKingManager.GetAllBeams(_doc, null), allFrameBeamsExceptOpening);
                        rightKingStudCutter.Cut();
                    }
                    catch { }
                    //2.CUTTING HEADER
                    foreach (var sharedSegmentAndHeader in fOpening.JoinedOpening.HeaderPool.SharedSegments)
                    {
                        try
                        {
                            var headerCutter = new CustomConnectionCutter(sharedSegmentAndHeader.HeaderSettings.CustomConnection, sharedSegmentAndHeader.Header.GetAllBeams(_doc), allOpeningBeams);
                            headerCutter.Cut();
                        }
                        catch { }
                    }
                    //2.5.CUTTING TOP SUPPORT HEADER
                    foreach (var sharedSegmentAndHeader in fOpening.JoinedOpening.TopSupportPool.SharedSegments)
                    {
                        try
                        {
                            var top_headerCutter = new CustomConnectionCutter(sharedSegmentAndHeader.HeaderSettings.CustomConnection, sharedSegmentAndHeader.Header.GetAllBeams(_doc), allOpeningBeams);
                            top_headerCutter.Cut();
                        }
                        catch { }
                    }
                    //3.CUTTING SILL
                    foreach (var sharedSegmentAndSill in fOpening.JoinedOpening.SillPool.SharedSegments)
                    {
                        try
                        {
                            var sillCutter = new CustomConnectionCutter(sharedSegmentAndSill.SillSettings.CustomConnection, sharedSegmentAndSill.Sill.GetAllBeams(_doc), allOpeningBeams);
                            sillCutter.Cut();
                        }
                        catch { }
                    }
                }
            }
            catch (Exception)
            {
            }
            return;
        }

        /// <summary>
        /// Cuts one in-between stud with the manager's left trimmer type against the given beams.
        /// In CutJoined these are the filtered frame beams rather than opening beams. Any exception
        /// is discarded, so one failing stud does not affect the next call.
        /// </summary>
        private void CutInBetweenTrimmer(SingleTrimmerStudManager trimmerStudsManager, IEnumerable<FamilyInstance> openingBeams)
        {
            try
            {
                var fistOpeningTrimmerStudCutter = new CustomConnectionCutWithEndsCutter(trimmerStudsManager.CustomTrimmerType.CustomTypeLeft, trimmerStudsManager.GetAllBeams(_doc, null), openingBeams);
                fistOpeningTrimmerStudCutter.Cut();
            }
            catch
            { }
        }
    }
}
