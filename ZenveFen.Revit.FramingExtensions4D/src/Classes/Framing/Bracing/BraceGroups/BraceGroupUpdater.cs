/*
 * Rebuilds the braces of every brace group of a frame from the members that bound it. For each
 * group, UpdateBraceGroups first drops groups that are invalid or marked for deletion, then
 * recomputes the lines through BraceGroupWarren and matches them to the group's items by index. It
 * then gives each item one beam of the diagonal or horizontal symbol, and finally sets each beam's
 * end joins and slope angles against the nearest boundary members. The three steps run in that
 * order, so beams are placed on the new curves before they are cut. The frame, host, stud symbol
 * and copy flag are fixed at construction and shared by all steps.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.BraceGroupAlgorithms;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// Lays the braces of brace groups: the zig-zag lines (and the bridging horizontals) between
    /// the members that bound each group, one beam a line, each cut to the members it meets.
    /// </summary>
    public class BraceGroupUpdater
    {
        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        /// <summary>
        /// Stud type whose parameters are copied onto each brace beam, but only when
        /// _copyParametersFromStud is true and this is not null.
        /// </summary>
        private readonly FamilySymbol _studSymbol;
        private readonly bool _copyParametersFromStud;

        public BraceGroupUpdater(TotalFrame frame, FramingHost frameHost, FamilySymbol studSymbol, bool copyParametersFromStud = false)
        {
            _frame = frame;
            _frameHost = frameHost;
            _studSymbol = studSymbol;
            _copyParametersFromStud = copyParametersFromStud;
        }

        private Document Doc => _frameHost.Document;

        /// <summary>The group that the settings lay between the boundary's members: its lines as braces, the members as its boundary.</summary>
        public static BraceGroup GetNeededBraceGroup(BraceGroupBoundary boundary, TotalFrame frame, FramingHost frameHost, BraceGroupSettings settings)
        {
            // The group gets a new UID from BraceGroup's initializer and holds a reference to the
            // given settings object, not a copy of it.
            var group = new BraceGroup
            {
                Settings = settings,
                BoundaryUids = boundary.GetBoundaryUids(),
            };
            foreach (Line line in GetLines(boundary, frame, settings))
            {
                group.Items.Add(new BraceGroupItem(line));
            }
            return group;
        }

        private static List<Line> GetLines(BraceGroupBoundary boundary, TotalFrame frame, BraceGroupSettings settings)
        {
            // Missing lines or settings give an empty list, so a group laid from such a boundary
            // ends up with no braces.
            if (boundary?.Line1 == null || boundary.Line2 == null || settings == null)
            {
                return new List<Line>();
            }
            // OrientAlong changes the boundary object itself; a four-sided boundary keeps its
            // lines' own directions.
            if (!(boundary is FourSidesBraceGroupBoundary))
            {
                boundary.OrientAlong(frame.CommonWallFrameInfo.FrameV.BottomToTop);
            }
            Line line1 = boundary.Line1;
            Line line2 = boundary.Line2;
            // Across the placing direction, from the first line towards the second.
            XYZ toSecond = line2.GetEndPoint(0) - line1.GetEndPoint(0);
            // Takes away the part of toSecond that runs along line1. Example: line1 runs along Z
            // from the origin and line2 starts at (3,0,1), so toSecond is (3,0,1), across is
            // (3,0,0), and after normalizing it is (1,0,0).
            XYZ across = toSecond - line1.Direction * toSecond.DotProduct(line1.Direction);
            // Zero when line2 starts on the endless extension of line1, for example with collinear
            // members, which leaves no side to lay braces towards.
            if (across.IsZeroLength())
            {
                return new List<Line>();
            }
            var warren = new BraceGroupWarren(settings, line1, line2, across.Normalize(), frame.CommonWallFrameInfo.FrameHostSlope, false);
            // A null result from the warren becomes an empty list, so callers never get null.
            return warren.GetLinesFromSettings() ?? new List<Line>();
        }

        /// <summary>Updates every group of the frame; a group whose boundary is gone, or that the settings delete, is removed with its beams.</summary>
        public void UpdateBraceGroups()
        {
            List<BraceGroup> groups = _frame.BracingGroupManager?.Groups;
            if (groups == null)
            {
                return;
            }
            // Loops over a copy so that groups can be removed from the live list inside the loop.
            foreach (BraceGroup group in groups.ToList())
            {
                // A group is dropped when any boundary UniqueId no longer resolves (IsValid), when
                // it has no settings, or when DeleteGroup is set; group?. handles a null entry.
                if (group == null || !group.IsValid(Doc) || group.Settings == null || group.Settings.DeleteGroup)
                {
                    group?.RemoveAllBeams(Doc);
                    groups.Remove(group);
                    continue;
                }
                UpdateBraceGroupInfoFromNeededGroup(group);
                double width = _frame.GetCurrentLayerWidth();
                FamilySymbol symbol = group.Settings.GetFramingSymbol(Doc, width);
                // Without bridging nogging the horizontal symbol is null, so CreateUpdate strips
                // the beams from horizontal items.
                FamilySymbol horizontal = group.Settings.AddBridgingNogging ? group.Settings.HorizontalType?.GetFramingSymbol(Doc, width) : null;
                CreateUpdate(group, symbol, horizontal);
                CutBraceGroup(group);
            }
        }

        /// <summary>
        /// The group's braces follow its boundary as it now stands: the lines are laid again, the
        /// braces already there take the new lines in order (keeping their beams), new lines add
        /// braces, braces past the lines are deleted.
        /// </summary>
        public void UpdateBraceGroupInfoFromNeededGroup(BraceGroup group)
        {
            BraceGroupBoundary boundary = GetBoundary(group);
            if (boundary == null)
            {
                return;
            }
            if (boundary is FourSidesBraceGroupBoundary fourSides)
            {
                fourSides.TrimSideBoundariesToTopBottom(_frame.CommonWallFrameInfo.FrameV);
            }
            List<Line> lines = GetLines(boundary, _frame, group.Settings);
            // Items are matched to lines by index, so existing items keep their beams. Example:
            // with 5 items and 3 lines, items 0 to 2 get the new curves and items 3 and 4 are
            // deleted below.
            for (int i = 0; i < lines.Count; i++)
            {
                if (i < group.Items.Count)
                {
                    group.Items[i].ProfileCurve.SetCurve(lines[i]);
                }
                else
                {
                    group.Items.Add(new BraceGroupItem(lines[i]));
                }
            }
            // Runs from the end so that each RemoveAt leaves the lower indexes still to be visited
            // unchanged.
            for (int i = group.Items.Count - 1; i >= lines.Count; i--)
            {
                group.Items[i].ProfileCurve?.RemoveAllBeams(Doc);
                group.Items.RemoveAt(i);
            }
        }

        private BraceGroupBoundary GetBoundary(BraceGroup group)
        {
            List<FamilyInstance> members = group.BoundaryUids.Select(x => Doc.GetElement(x) as FamilyInstance).ToList();
            // Four resolved members make a four-sided boundary. Otherwise, if the first two
            // resolve, they form a two-sided boundary, even when a third or fourth member is
            // missing.
            if (members.Count == 4 && members.All(x => x != null))
            {
                return new FourSidesBraceGroupBoundary(members[0], members[1], members[2], members[3]);
            }
            if (members.Count >= 2 && members[0] != null && members[1] != null)
            {
                return new BraceGroupBoundary(members[0], members[1]);
            }
            return null;
        }

        /// <summary>
        /// One beam a brace: the diagonals of the symbol, the horizontals (square to the boundary
        /// lines) of the horizontal symbol; a brace without a symbol loses its beam.
        /// </summary>
        public void CreateUpdate(BraceGroup group, FamilySymbol symbol, FamilySymbol horizontalSymbol)
        {
            // This is a fresh boundary that is never oriented, so the direction is that of the
            // first member's location line; the Abs below makes its sign irrelevant.
            XYZ placing = GetBoundary(group)?.Line1?.Direction ?? _frame.CommonWallFrameInfo.FrameV.BottomToTop;
            bool disallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;
            foreach (BraceGroupItem item in group.Items)
            {
                Line line = item.ProfileCurve?.GetLine();
                if (line == null)
                {
                    continue;
                }
                // A brace counts as horizontal when it lies square to the placing direction within
                // 1e-6 of dot product; every other line takes the diagonal symbol.
                bool isHorizontal = System.Math.Abs(line.Direction.DotProduct(placing)) < 1e-6;
                FamilySymbol itemSymbol = isHorizontal ? horizontalSymbol : symbol;
                if (itemSymbol == null)
                {
                    item.ProfileCurve.RemoveAllBeams(Doc);
                    continue;
                }
                item.RemoveAddSegmentFramingBeams(1, Doc);
                FramingBeam framingBeam = item.ProfileCurve.FramingBeamsMngr.FramingBeams[0];
                var beam = framingBeam.GetBeam(Doc) as FamilyInstance;
                // Locked beams are left untouched: they keep their curve and symbol, and common
                // parameters are not set on them again.
                if (beam != null && BeamCreator.IsBeamLocked(beam))
                {
                    continue;
                }
                if (beam != null)
                {
                    UtilsWallPlus.AssignLocationCurve(beam, line, itemSymbol, item.ProfileCurve.FramingBeamsMngr, disallowJoins);
                }
                else
                {
                    // Only when slot 0 holds no beam in the document is a new beam created on the
                    // frame host's level and stored in that slot.
                    beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, Doc, itemSymbol,
                        WallFramingManager.GetFrameManager(_frameHost, _frame).FrameHostLevel, line, disallowJoins, false, "");
                    item.ProfileCurve.FramingBeamsMngr.FramingBeams[0] = new FramingBeam(beam, "");
                }
                // Runs for both reused and newly created beams, so common parameters always match
                // the current frame data.
                beam.SetCenterAndOtherCommonParameters(_frame.GetCreateBeamData(), false);
                if (_copyParametersFromStud && _studSymbol != null)
                {
                    NoggingUpdaterUtils.CopyParameters(_studSymbol, null, beam);
                }
            }
        }

        /// <summary>Each brace's start is cut to the boundary member nearest to it, its end to the one nearest to its end.</summary>
        public void CutBraceGroup(BraceGroup group)
        {
            // Members that no longer resolve, or that have no location curve, are left out; if
            // none remain, nothing is cut.
            List<FamilyInstance> members = group.BoundaryUids.Select(x => Doc.GetElement(x) as FamilyInstance).Where(x => x?.Location is LocationCurve).ToList();
            if (members.Count == 0)
            {
                return;
            }
            foreach (FamilyInstance beam in group.GetAllBeams(Doc))
            {
                Curve line = (beam.Location as LocationCurve)?.Curve;
                if (line == null)
                {
                    continue;
                }
                // Picks the member nearest to each end of the beam separately, so one member can
                // be chosen for both ends when it is nearest to both.
                FamilyInstance atStart = members.OrderBy(x => ((LocationCurve)x.Location).Curve.Distance(line.GetEndPoint(0))).First();
                FamilyInstance atEnd = members.OrderBy(x => ((LocationCurve)x.Location).Curve.Distance(line.GetEndPoint(1))).First();
                beam.SetStartData(atStart, true);
                beam.SetEndData(atEnd, true);
                // The start gets the bottom slope angle and the end the top slope angle, each
                // folded into the range 0 to 90 degrees by AngleBetween.
                BraceUpdater.SetBracingBottomSlope(beam, atStart, _frame);
                BraceUpdater.SetBracingTopSlope(beam, atEnd, _frame);
            }
        }
    }
}
