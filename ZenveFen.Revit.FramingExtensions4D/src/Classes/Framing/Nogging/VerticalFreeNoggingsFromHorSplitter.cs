/*
 * Finds the stud lines that must be split where flagged horizontals or stud splits cross them, and
 * maps split stud pieces back to their original vertical segments. GetSplitedStudsLines combines
 * both sources into ElementToSplitInfo entries and appends virtual perpendicular lines to the
 * profile it receives; HasSplitingHorizontals tells whether either source exists. The static
 * lookups start from a split beam's UniqueId, find the segment in
 * VerticalFreeNoggingManager.Noggings2 that holds it, then follow serialized settings on that
 * segment to the original vertical segment and beam index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FrameElements;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    public class VerticalFreeNoggingsFromHorSplitter
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;
        /// <summary>
        /// Plane on which horizontal and stud curves are tested for intersection and on which the
        /// virtual split lines are generated.
        /// </summary>
        private readonly Plane _framePlane;

        public VerticalFreeNoggingsFromHorSplitter(FramingHost frameHost, TotalFrame frame, Plane framePlane)
        {
            _framePlane = framePlane;
            _frameHost = frameHost;
            _frame = frame;
        }



        /// <summary>
        /// True when any additional horizontal has SplitCrossedStuds set or the frame holds at
        /// least one stud split; a null frame, manager or split list makes the matching test false.
        /// </summary>
        public static bool HasSplitingHorizontals(TotalFrame frame)
        {

            if (frame?.AdditionalElementsManager?.GetAllHorizontal()
                    .Any(x => x.SplitCrossedStuds) == true)
                return true;

            if (frame?.SplitsOfFrame?.StudSplits?.Splits?.Any() == true)
                return true;


            return false;


        }






        /// <summary>
        /// Besides returning the entries, this appends to
        /// calculatedProfileForSplitingStuds.VerticalAndOpenings and may remove stud splits from
        /// the frame. Any exception is swallowed and the entries gathered so far are returned, so a
        /// null _frame or manager gives an empty list.
        /// </summary>
        public List<ElementToSplitInfo> GetSplitedStudsLines(ref CalculatedOutterProfile calculatedProfileForSplitingStuds)
        {
            List<ElementToSplitInfo> lines = new List<ElementToSplitInfo>();
            try
            {
                // get additional horizontal nogging segments

                var allAdditionalHorizontal= _frame?.AdditionalElementsManager?.GetAllHorizontal().Where(x=>x.SplitCrossedStuds).GroupBy(x => x.GroupUid)
                    .Select(AdditionalHorizontalGroupUpdater.GetMainHorizontalGroupElement).ToList();

                // find beams intersection with segments and setup lines

                List<FamilyInstance> allVerticalBeams = _frame.GetBeams(_frameHost.Document, GetVerticalAdditionalStudsFroSplit(),
                        FrameBeamsOptions.GetVerticalStudsSplitLinesOptions());

                // Only one main element per GroupUid is visited, chosen by
                // AdditionalHorizontalGroupUpdater from the horizontals flagged SplitCrossedStuds.
                foreach (AdditionalElementCreateData horizontalAdditional in allAdditionalHorizontal)
                {


                    if (horizontalAdditional.CreatedSegment != null)
                    {
                        foreach (var insert in horizontalAdditional.GetAllBeams(_frameHost.Document))
                        {
                            if (insert != null)
                            {
                                // Each beam of the horizontal adds the stud segments StudUtils
                                // finds along its line, and then each filtered vertical beam whose
                                // curve meets that line on _framePlane, so one segment can be
                                // added more than once.
                                Line insertLine = insert.GetLocationCurveLine();

                                // 1) find collision path with segments on path
                                var path = StudUtils.GetIntersectingStudSegments(insertLine, _frame, _frameHost, _framePlane);
                                lines.AddRange(path);

                                // Only beams of the stud types from
                                // GetVerticalAdditionalStudsFroSplit are candidates, because
                                // allVerticalBeams was fetched with that filter.
                                var pathWithBeams = allVerticalBeams.FindAll(x =>
                                    x.GetLocationCurveCurve().IsCurvesIntersectingInAnyWayOnPlane(insertLine, _framePlane));

                                // 2) find collision with beams of path and convert  to element to split info

                                foreach (var insertBeam in pathWithBeams)
                                {
                                    // Beams that belong to no frame segment are skipped; the found
                                    // studType and any mapped custom join item go into the entry.
                                    var segment = _frame.FindAnySegmentByBeamUid(insertBeam.UniqueId, out StudType studType);
                                    if (segment != null)
                                    {
                                        var segmentsRelatedCustomJoinItem =
                                            GetSegmentsCustomJoinItemMappedToBeam(segment, insertBeam);


                                        ElementToSplitInfo studLine = new ElementToSplitInfo(insertBeam.GetLocationCurveLine(), segment.UID, insertBeam, studType, segmentsRelatedCustomJoinItem);
                                        lines.Add(studLine);
                                    }
                                }
                            }
                        }

                    }

                }
                // to add stud splits

                if (_frame.SplitsOfFrame.StudSplits.Splits.Any())
                {
                    StudSplitter studSplitter = new StudSplitter(_frame, _frameHost.Document);

                    // Runs from the last split down because splits with no beam, or whose segment
                    // cannot be found again after regeneration, are removed with RemoveAt(i).
                    // Removing behind the index keeps the remaining indexes valid. A split whose
                    // segment is not found on the first lookup is left in place.
                    for (int i = _frame.SplitsOfFrame.StudSplits.Splits.Count() - 1; i >= 0; i--)
                    {
                        StudSplitInstance splitter = _frame.SplitsOfFrame.StudSplits.Splits[i];
                        var segment = splitter.GetSegmentToSplit(_frame, _frameHost.Document);

                        if (segment != null)
                        {
                            var beam = segment.GetAllBeams(_frameHost.Document).FirstOrDefault();

                            if (beam != null)
                            {
                                // When the offset must be recalculated, the split stud line is
                                // added only after GenerateVirtualPerpendicularLinesToSplitStud,
                                // from a fresh segment lookup; otherwise the current beam's line
                                // is added first.
                                bool recalculate =
                                    splitter.NeedsToRecalculateOffsetWhenCreating();

                                if (!recalculate)
                                {
                                    // add split stud itself //if not recalculated, it will be added later
                                    var segmentSplit = new ElementToSplitInfo(beam.GetLocationCurveLine(),
                                        StudSplitter.GetStudSegmentUid(segment), beam, StudType.INVALID, null);

                                    lines
                                        .Add(segmentSplit);
                                }

                                //adda virtual perpendicular lines crossing
                                calculatedProfileForSplitingStuds.VerticalAndOpenings.AddRange(
                                    studSplitter.GenerateVirtualPerpendicularLinesToSplitStud(
                                        segment, splitter.SplitSettings, _framePlane, splitter));


                                if (recalculate)
                                {
                                    // The segment is fetched again after the virtual lines are
                                    // generated; if it is no longer found, the split is dropped
                                    // from the frame.
                                    segment = splitter.GetSegmentToSplit(_frame, _frameHost.Document);
                                    if (segment != null)
                                    {
                                        beam = segment.GetAllBeams(_frameHost.Document).FirstOrDefault();
                                        // add split stud itself
                                        if (beam != null)
                                        {
                                            var segmentSplit = new ElementToSplitInfo(beam.GetLocationCurveLine(),
                                                StudSplitter.GetStudSegmentUid(segment), beam, StudType.INVALID, null);

                                            lines
                                                .Add(segmentSplit);
                                        }
                                    }
                                    else
                                    {
                                        // if segment is not splitted remove it   
                                        _frame.SplitsOfFrame.StudSplits.Splits.RemoveAt(i);
                                    }
                                }
                            }
                            else
                            {
                                // if no beam in segment remove it                                          
                                _frame.SplitsOfFrame.StudSplits.Splits.RemoveAt(i);

                            }
                        }
                    }


                }

                //probably duplicates
                var hasDuplicates = lines.GroupBy(x => x.SegmentUID).Select(x => x.Count() > 1);
                // hasDuplicates yields one boolean per SegmentUID group, and Any() does not check
                // their values, so this branch runs whenever lines has at least one entry.
                if (hasDuplicates.Any())
                {
                    var result = new List<ElementToSplitInfo>();
                    var lineGroups = lines.GroupBy(x => x.SegmentUID);
                    foreach (var lineGroup in lineGroups)
                    {
                        if (lineGroup.Count() == 1)
                        {
                            result.AddRange(lineGroup);
                        }
                        else
                        {

                            // Entries that share a SegmentUID are kept only if their SegmentLine
                            // differs under LineComparer; for example, three entries for one UID
                            // where two lines compare equal leave two entries.
                            result.AddRange(lineGroup.DistinctByExt(x => x.SegmentLine, new LineComparer()));

                        }
                    }

                    return result;
                }

                lines = lines.DistinctByExt(x => x.SegmentUID).ToList();
            }
            catch
            {
                // ignore
            }

            return lines;
        }


        /// <summary>
        /// Finds the custom connection by the intersected beam's UniqueId, binds the segment's
        /// framing beams to that connection's join items, and returns the item paired with the beam
        /// whose ElementId matches. Returns null when there is no connection or match, or when
        /// anything throws.
        /// </summary>
        ItemInJoinVm GetSegmentsCustomJoinItemMappedToBeam(VerticalFrameSegment verticalSegment, FamilyInstance otherIntersected)
        {
            ItemInJoinVm result = null;
            try
            {
                CustomConnectionBase customConnection = CustomJoinsConfigurationFinder.GetCustomConnectionBySegmentUid(_frame, otherIntersected.UniqueId);

                if (customConnection != null)
                {
                    var binderOfBeamsAndCustomJoinItems = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(verticalSegment?.ProfileCurve.GetAllFramingBeams(), customConnection, _frameHost.Document);
                    var forBeam = binderOfBeamsAndCustomJoinItems.Find(x => x.Item1?.Id == otherIntersected.Id);
                    if (forBeam != null)
                    {
                        result = forBeam.Item2.Item2;
                    }
                }
            }
            catch
            {
                // ignore
            }
            return result;
        }


        // helper
        public static List<StudType> GetVerticalAdditionalStudsFroSplit()
        {
            // Builds a new list on each call; GetSplitedStudsLines uses it as the stud type filter
            // for GetBeams.
            return new List<StudType>()
                {
                    StudType.TopCrippleStud,
                    StudType.BottomCripleStud,
                    StudType.KingStud,
                    StudType.TrimmerStud,
                    StudType.TopTrimmerStud,
                    StudType.BottomTrimmerStud,
                    StudType.WallEndStud,
                    StudType.VerAdditionalElementStud,
                    StudType.RidgeStud
                };
                   

        }

        /// <summary>
        /// beamIndex stays empty when the piece is null or has no stored original segment UID. It
        /// becomes "0" when the UID exists but the index setting is missing or blank.
        /// </summary>
        public static VerticalFrameSegment GetVerticalOriginalSegmentFromSplitedStudSegemt(TotalFrame frame, Document doc, HorizontalFrameSegment splitedStudSegment, out string beamIndex, List<VerticalFrameSegment> allVerticalRealBeamLines = null)
        {



            beamIndex = string.Empty;
            VerticalFrameSegment result = null;

            if (splitedStudSegment != null &&
                splitedStudSegment.GetSerializedSetting("SplitedStudOriginalUnsplitedSegmentUID", out string segmentUid))
            {
                splitedStudSegment.GetSerializedSetting("SplitedStudOriginalUnsplitedSegmentBeamNumberInSegment", out beamIndex);
                if (string.IsNullOrWhiteSpace(beamIndex))
                {
                    beamIndex = "0";
                }
                // The index string and the optional precomputed segment list, which may be null,
                // are passed on to the search.
                result = SearchInFrameUtils.FindVerticalSegmentBySegmentUid(frame, doc, segmentUid, true, true, beamIndex, allVerticalRealBeamLines);
            }


            return result;
        }
        /// <summary>
        /// Discards the beam index and searches without a precomputed segment list.
        /// </summary>
        public static VerticalFrameSegment GetVerticalOriginalSegmentFromSplitedStudInstaceUid(TotalFrame frame, Document doc, string splitedStudBeamUid)
        {
            return GetVerticalOriginalSegmentFromSplitedStudInstaceUid(frame, doc, splitedStudBeamUid, out _, null);
        }
        /// <summary>
        /// Returns null with an empty beamIndex when no segment in Noggings2 holds the given beam.
        /// </summary>
        public static VerticalFrameSegment GetVerticalOriginalSegmentFromSplitedStudInstaceUid(TotalFrame frame, Document doc, string splitedStudBeamUid, out string beamIndex, List<VerticalFrameSegment> allVerticalRealBeamLines = null)
        {
            beamIndex = string.Empty;
            VerticalFrameSegment result = null;
            var splitedBeamSegment = GetSplitedBeamSegmentBySplitedBeamSplitUid(frame, splitedStudBeamUid);
            if (splitedBeamSegment != null)
            {
                result = GetVerticalOriginalSegmentFromSplitedStudSegemt(frame, doc, splitedBeamSegment, out beamIndex, allVerticalRealBeamLines);
            }

            return result;
        }

        /// <summary>
        /// Returns the first segment in Noggings2 whose beam manager contains the UniqueId, or null
        /// when the frame, manager or list is null or nothing matches.
        /// </summary>
        public static HorizontalFrameSegment GetSplitedBeamSegmentBySplitedBeamSplitUid(TotalFrame frame, string splitedStudBeamUid)
        {
           

            if (frame != null && frame.VerticalFreeNoggingManager != null && frame.VerticalFreeNoggingManager.Noggings2 != null)
            {
                return frame.VerticalFreeNoggingManager.Noggings2.Find(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(splitedStudBeamUid));
            }

            return null;
        }
    }
}
