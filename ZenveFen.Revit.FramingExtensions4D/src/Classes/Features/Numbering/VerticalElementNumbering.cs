/*
 * Assigns siding numbers to a wall frame's vertical members (studs, cripples and end studs) by
 * writing SIDING_NUMBER on each beam, plus alternating BRACE_INSERT_RIGHT/LEFT flags when
 * wood-element formulas are off. SortVerticalElements is the entry point. It collects vertical
 * lines and beams, orders them by the start point of each line measured along the frame's
 * left-to-right direction, and hands the ordered list to NumberVerticals, which gives members at
 * the same position the same number. Under special numbering with both-sides spacing, the left and
 * right groups are numbered separately from opposite ends. Otherwise a single pass runs,
 * optionally followed by renumbering of the end segments. Exceptions are caught and dropped, so a
 * failure leaves parameters partly written.
 */
using ZenveFen.Common;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Features.Numbering
{
    public class VerticalElementNumbering
    {
        /// <summary>
        /// Writes beam parameters, so it must run where the document can be modified. The settings
        /// read first are shared by both branches. spacingEnds turns on the brace insert flags only
        /// when wood-element formulas are off. reverseFrame, the special stud numbering switch,
        /// later decides FrameEnds and whether NumberFrameSides runs.
        /// </summary>
        internal void SortVerticalElements(TotalFrame frame, Document doc)
        {
            try
            {
                #region FETCH_SETTINGS

                FetchVerticalLinesAndBeamsSettings fetchSettings = GetFetchSettings();

                bool spacingEnds = !frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
                bool reverseFrame = frame.CommonWallFrameInfo.ToolsSettings.SpecialStudNumbering;

                #endregion FETCH_SETTINGS

                #region SPECIAL_STUD_NUMBERING_BOTH_SIDES

                // In the both-sides branch, left and right members are collected and numbered as
                // two independent sequences, each starting at 1. The method then returns without
                // running the single-pass code below.
                if (frame.CommonWallFrameInfo.ToolsSettings.SpecialStudNumbering
                    && (frame.CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.Both
                    || frame.CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.FreeBoth))
                {

                    // .Value throws if the setting is null, and the outer catch then ends the call
                    // before anything is written.
                    bool aligneCripplesWithStuds = frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value;

                    List<LineBeamAndSegmentUID> verticalLeft = GetVerticalLinesBeamsForStudsLeft(frame, doc, aligneCripplesWithStuds);
                    List<LineBeamAndSegmentUID> verticalRight = GetVerticalLinesBeamsForStudsRight(frame, doc, aligneCripplesWithStuds);

                    // Left members are ordered along LeftToRight and right members along its
                    // negation, so each sequence counts inward from its own wall end.
                    verticalLeft = verticalLeft.OrderBy(x => CurveUtils.GetEndPoint(x.SegmentLine, 0), new XYZ_ByDirectionComparer(frame.CommonWallFrameInfo.FrameV.LeftToRight)).ToList();
                    verticalRight = verticalRight.OrderBy(x => CurveUtils.GetEndPoint(x.SegmentLine, 0), new XYZ_ByDirectionComparer(frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate())).ToList();

                    NumberVerticals(verticalLeft, frame.CommonWallFrameInfo.FrameV.LeftToRight, spacingEnds);
                    NumberVerticals(verticalRight, frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), spacingEnds);

                    // The settings are reused for the fetch below with studs switched off while
                    // the top and bottom cripple options stay enabled, and the fetch's final
                    // argument is true.
                    fetchSettings.Studs = false;

                    #region SET_FRAME_ENDS

                    List<LineBeamAndSegmentUID> endFrameLUIDs = TotalFrameUtils.GetVerticalLinesAndBeams(frame, doc, null, fetchSettings, true);
                    // Every beam this fetch returns is reset to number 0 with both brace inserts
                    // off, and entries without a beam are skipped.
                    foreach (LineBeamAndSegmentUID endSegUID in endFrameLUIDs)
                    {
                        if (endSegUID.SegmentBeam != null)
                        {
                            ParameterUtils.SetParameterValue(endSegUID.SegmentBeam, GLOBAL_PARAMETERS.SIDING_NUMBER, 0);
                            ParameterUtils.SetParameterValue(endSegUID.SegmentBeam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
                            ParameterUtils.SetParameterValue(endSegUID.SegmentBeam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                        }
                    }

                    #endregion SET_FRAME_ENDS

                    return;
                }

                #endregion SPECIAL_STUD_NUMBERING_BOTH_SIDES

                // The single pass numbers from left to right, except under special numbering with
                // End spacing, where it starts from the right end.
                XYZ numberingDirecrtion = frame.CommonWallFrameInfo.FrameV.LeftToRight;

                if (frame.CommonWallFrameInfo.ToolsSettings.SpecialStudNumbering
                    && frame.CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.End)
                {
                    numberingDirecrtion = frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate();
                }

                // FrameEnds follows the special numbering switch, which is the same switch that
                // skips NumberFrameSides below.
                fetchSettings.FrameEnds = reverseFrame;

                // This matches the placeholder behaviour of the left/right collectors, where a
                // segment with no beams still yields an entry from its profile line.
                fetchSettings.TakeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted = frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value;

                // Entries without a line are dropped because sorting and numbering both read the
                // line's start point.
                List<LineBeamAndSegmentUID> vertical = TotalFrameUtils.GetVerticalLinesAndBeams(frame, doc, null, fetchSettings, false)
                                                                      .Where(x => x.SegmentLine != null).ToList();

                // This must come before the sort. It gives the members of one block a single
                // shared line, so they share a start point and NumberVerticals gives them one
                // number.
                SetBlockCenterLineForEachBeam(frame, doc, vertical);

                XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(numberingDirecrtion);

                // Example: with direction +X and start points at x = 0, 0, 1.33 and 2.67, the
                // numbers become 1, 1, 2, 3.
                vertical = vertical.OrderBy(x => CurveUtils.GetEndPoint(x.SegmentLine, 0), comparer).ToList();

                NumberVerticals(vertical, numberingDirecrtion, spacingEnds);

                // Without special numbering, end-segment beams are renumbered per side from 1,
                // overwriting any number set above.
                if (!reverseFrame)
                {
                    NumberFrameSides(frame, doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// Groups entries by SegmentUID. Within a group, the first entry whose segment is not
        /// tagged TMP_SIDE_TAG supplies its segment's profile line. That entry and every later one
        /// in the group take that line as SegmentLine, while entries before it keep their own beam
        /// line. A group with no such segment is left unchanged, and an exception stops the pass
        /// with the replacements made so far kept.
        /// </summary>
        private static void SetBlockCenterLineForEachBeam(TotalFrame frame, Document doc, List<LineBeamAndSegmentUID> vertical)
        {
            try
            {
                IEnumerable<IGrouping<string, LineBeamAndSegmentUID>> byBlock = vertical.GroupBy(x => x.SegmentUID);

                foreach (var group in byBlock)
                {
                    Line master = null;

                    foreach (LineBeamAndSegmentUID lineBeamAndSegmentUID in group)
                    {
                        if (master == null)
                        {
                            VerticalFrameSegment seg = lineBeamAndSegmentUID.GetVerticalSegment(frame, doc);

                            if (seg.TMP_TAG != GLOBAL_PARAMETERS.TMP_SIDE_TAG)
                            {
                                master = seg?.ProfileCurve?.GetLine();
                            }
                        }

                        if (master != null)
                        {
                            lineBeamAndSegmentUID.SegmentLine = master;
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Starts from the none settings and switches on studs plus top and bottom cripples.
        /// Callers then adjust the returned object for their branch.
        /// </summary>
        protected FetchVerticalLinesAndBeamsSettings GetFetchSettings()
        {
            FetchVerticalLinesAndBeamsSettings fetchSettings = FetchVerticalLinesAndBeamsSettings.GetNoneSettings();

            fetchSettings.OpeningSettings.None = false;
            fetchSettings.Studs = true;

            fetchSettings.OpeningSettings.TopCripple = true;
            fetchSettings.OpeningSettings.BottomCripple = true;

            return fetchSettings;
        }

        /// <summary>
        /// Expects the list to be sorted along startToEndDirection already. The first entry gets 1.
        /// After that the number rises by one only when the signed distance from the previous start
        /// point to the current one, measured along that direction, is not zero within tolerance,
        /// so entries at the same position share a number. With setInsertLeftRight, even numbers
        /// set BRACE_INSERT_RIGHT and odd numbers set BRACE_INSERT_LEFT; for example, 1 sets left
        /// and 2 sets right.
        /// </summary>
        private void NumberVerticals(List<LineBeamAndSegmentUID> vertical, XYZ startToEndDirection, bool setInsertLeftRight)
        {
            int number = 0;

            XYZ prev = null;

            foreach (LineBeamAndSegmentUID lineBeamAndSegment in vertical)
            {
                XYZ currentMinPoint = CurveUtils.GetEndPoint(lineBeamAndSegment.SegmentLine, 0);

                if (prev != null)
                {
                    double distanceBetweenUProj = PointUtils.GetDistanceInVerctorWithSign(prev, currentMinPoint, startToEndDirection);

                    if (!(DoubleUtilities.IsDoublesEqual(distanceBetweenUProj, 0)))
                    {
                        number++;
                    }
                }
                else
                {
                    number++;
                }

                // Each entry is compared with the previous entry rather than with the first of a
                // run, so a chain of steps that are each within tolerance keeps one number.
                prev = currentMinPoint;

                FramingParameterUtils.SetParameterValue(lineBeamAndSegment.SegmentBeam, GLOBAL_PARAMETERS.SIDING_NUMBER, number);

                if (setInsertLeftRight)
                {
                    bool positiveLR = number % 2 == 0;

                    FramingParameterUtils.SetParameterValue(lineBeamAndSegment.SegmentBeam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, positiveLR);
                    FramingParameterUtils.SetParameterValue(lineBeamAndSegment.SegmentBeam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, !positiveLR);
                }
            }
        }

        /// <summary>
        /// Collects the beams of the left and right end segments and orders the left ones along
        /// LeftToRight and the right ones along its negation. It then writes SIDING_NUMBER 1, 2, 3
        /// and so on for each side. Unlike NumberVerticals, every beam gets its own number even at
        /// equal positions, and the brace insert flags are not touched.
        /// </summary>
        private void NumberFrameSides(TotalFrame totalWallFrame, Document doc)
        {
            List<LineBeamAndSegmentUID> beamsLeft = new List<LineBeamAndSegmentUID>();
            List<LineBeamAndSegmentUID> beamsRight = new List<LineBeamAndSegmentUID>();

            #region LEFT_BEAMS

            // A missing end segment adds no beams, and the other end is still numbered.
            EndFrameSegment endFrameSegment = totalWallFrame.GetLeftEndFrameSegment();

            if (endFrameSegment != null)
            {
                foreach (FamilyInstance beam in endFrameSegment.GetAllBeams(doc))
                {
                    LineBeamAndSegmentUID lbu = new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), endFrameSegment.UID, beam, Classes.Mark.StudType.WallEndStud);
                    beamsLeft.Add(lbu);
                }
            }

            #endregion LEFT_BEAMS

            #region RIGHT_BEAMS

            endFrameSegment = totalWallFrame.GetRightEndFrameSegment();

            if (endFrameSegment != null)
            {
                foreach (FamilyInstance beam in endFrameSegment.GetAllBeams(doc))
                {
                    LineBeamAndSegmentUID lbu = new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), endFrameSegment.UID, beam, Classes.Mark.StudType.WallEndStud);
                    beamsRight.Add(lbu);
                }
            }

            #endregion RIGHT_BEAMS

            XYZ_ByDirectionComparer comp = new XYZ_ByDirectionComparer(totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight);
            beamsLeft = beamsLeft.OrderBy(x => CurveUtils.GetEndPoint(x.SegmentLine, 0), comp).ToList();

            comp = new XYZ_ByDirectionComparer(totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight.Negate());
            beamsRight = beamsRight.OrderBy(x => CurveUtils.GetEndPoint(x.SegmentLine, 0), comp).ToList();

            #region SET_NUMBERS

            // for left side
            int number = 1;
            foreach (LineBeamAndSegmentUID lineBeamAndSegmentUID in beamsLeft)
            {
                FramingParameterUtils.SetParameterValue(lineBeamAndSegmentUID.SegmentBeam, GLOBAL_PARAMETERS.SIDING_NUMBER, number);

                number++;
            }

            // for right side
            number = 1;
            foreach (LineBeamAndSegmentUID lineBeamAndSegmentUID in beamsRight)
            {
                FramingParameterUtils.SetParameterValue(lineBeamAndSegmentUID.SegmentBeam, GLOBAL_PARAMETERS.SIDING_NUMBER, number);

                number++;
            }

            #endregion SET_NUMBERS

        }

        /// <summary>
        /// Gathers every segment of each Left vertical group, then the beams of the left end
        /// segment tagged WallEndStud. With the flag set, a segment with no beams still adds one
        /// entry built from its profile line, with a null beam. On an exception, the entries
        /// gathered so far are returned.
        /// </summary>
        private List<LineBeamAndSegmentUID> GetVerticalLinesBeamsForStudsLeft(TotalFrame frame, Document doc, bool takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted = false)
        {
            List<LineBeamAndSegmentUID> vertical = new List<LineBeamAndSegmentUID>();

            try
            {
                List<VerticalFrameSegmentGroup> verticalSegmentGroups = frame.VerticalSegmentGroups.FindAll(x => x.Side == FrameSide.Left);

                foreach (VerticalFrameSegmentGroup verticalSegmentGroup in verticalSegmentGroups)
                {
                    foreach (VerticalFrameSegment verticalSegment in verticalSegmentGroup.Segments)
                    {
                        List<FamilyInstance> beamsInSegment = verticalSegment.GetAllBeams(doc);

                        if (takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted && !beamsInSegment.Any())
                        {
                            vertical.Add(new LineBeamAndSegmentUID(verticalSegment.ProfileCurve.GetLine(), verticalSegment.UID, null, Classes.Mark.StudType.VerticalStud));
                        }

                        foreach (FamilyInstance beam in beamsInSegment)
                        {
                            vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), verticalSegment.UID, beam, Classes.Mark.StudType.VerticalStud));
                        }
                    }
                }

                EndFrameSegment endFrameSegment = frame.GetLeftEndFrameSegment();

                if (endFrameSegment != null)
                {
                    foreach (FamilyInstance familyInstance in endFrameSegment?.GetAllBeams(doc))
                    {
                        LineBeamAndSegmentUID lbu = new LineBeamAndSegmentUID(familyInstance.GetLocationCurveLineAsCopy(), endFrameSegment.UID, familyInstance, Classes.Mark.StudType.WallEndStud);
                        vertical.Add(lbu);
                    }
                }
            }
            catch { }

            return vertical;
        }

        /// <summary>
        /// Mirrors the left collector for Right groups and the right end segment, so both must be
        /// kept in step when either changes.
        /// </summary>
        private List<LineBeamAndSegmentUID> GetVerticalLinesBeamsForStudsRight(TotalFrame frame, Document doc, bool takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted = false)
        {
            List<LineBeamAndSegmentUID> vertical = new List<LineBeamAndSegmentUID>();

            try
            {
                List<VerticalFrameSegmentGroup> verticalSegmentGroups = frame.VerticalSegmentGroups.FindAll(x => x.Side == FrameSide.Right);

                foreach (VerticalFrameSegmentGroup verticalSegmentGroup in verticalSegmentGroups)
                {
                    foreach (VerticalFrameSegment verticalSegment in verticalSegmentGroup.Segments)
                    {
                        List<FamilyInstance> beamsInSegment = verticalSegment.GetAllBeams(doc);

                        if (takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted && !beamsInSegment.Any())
                        {
                            vertical.Add(new LineBeamAndSegmentUID(verticalSegment.ProfileCurve.GetLine(), verticalSegment.UID, null, Classes.Mark.StudType.VerticalStud));
                        }

                        foreach (FamilyInstance beam in beamsInSegment)
                        {
                            vertical.Add(new LineBeamAndSegmentUID(beam.GetLocationCurveLineAsCopy(), verticalSegment.UID, beam, Classes.Mark.StudType.VerticalStud));
                        }
                    }
                }

                EndFrameSegment endFrameSegment = frame.GetRightEndFrameSegment();

                if (endFrameSegment != null)
                {
                    foreach (FamilyInstance familyInstance in endFrameSegment?.GetAllBeams(doc))
                    {
                        LineBeamAndSegmentUID lbu = new LineBeamAndSegmentUID(familyInstance.GetLocationCurveLineAsCopy(), endFrameSegment.UID, familyInstance, Classes.Mark.StudType.WallEndStud);
                        vertical.Add(lbu);
                    }
                }
            }
            catch { }

            return vertical;
        }
    }
}
