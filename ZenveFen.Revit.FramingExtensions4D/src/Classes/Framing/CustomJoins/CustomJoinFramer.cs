/*
 * Builds or updates the framing members at one end of a frame from that end's custom connection.
 * CustomJoinAnalyzer turns the connection into a list of items relative to the end line's start,
 * pointing into the frame. The end's framing-beam slots are matched to the list by index. Each
 * slot's beam is then removed, moved and retyped, or created, and after that its parameters,
 * rotation and row are set.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Frames an end of a frame by its custom connection: the connection's members laid on the
    /// end's line, the first on it and each next one further into the frame.
    /// </summary>
    public class CustomJoinFramer
    {
        /// <summary>
        /// Used only to rotate the members.
        /// </summary>
        private readonly WallFramingManager _frameManager;

        public CustomJoinFramer(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public void UpdateSideProfileBeams(FramingHost frameHost, Document doc, EndFrameSegment frameEnd, Level level, TotalFrame frame)
        {
            var connection = frameEnd?.ConnectionConfig?.CustomConnection;
            var line = frameEnd?.ProfileCurve?.GetLine();
            // Without a custom connection or a straight end line there is nothing to lay out, and
            // existing members are left alone.
            if (connection == null || line == null)
            {
                return;
            }

            var fv = frame.CommonWallFrameInfo.FrameV;
            // Into the frame means toward the left for a right end and toward the right for a left
            // end, so both ends are analyzed the same way.
            var intoFrame = frameEnd.Side == FrameSide.Right ? fv.LeftToRight.Negate() : fv.LeftToRight;
            // A null result becomes an empty list, which means every member of this end is removed
            // below.
            var items = new CustomJoinAnalyzer(connection, frame.GetCurrentLayerWidth(), doc).AnalyzeEnd(line.GetEndPoint(0), intoFrame, fv.Normal)
                        ?? new List<CustomJoinItemAnalyzed>();
            // The loop reads FramingBeams by item index, so it relies on this call leaving a slot
            // for every item.
            UtilsWallPlus.RemoveAddSegmentFramingBeams(frameEnd.ProfileCurve, items.Count, doc);
            // A null setting allows joins.
            var disallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;

            for (var index = 0; index < items.Count; index++)
            {
                var item = items[index];
                var framingBeam = frameEnd.ProfileCurve.FramingBeamsMngr.FramingBeams[index];
                var symbol = item.Symbol?.Symbol;
                // An item without a family symbol removes the slot's beam, and the slot remains
                // for later updates.
                if (symbol == null)
                {
                    framingBeam.RemoveAll(doc);
                    continue;
                }

                // The end line is moved by the item's two offsets added together, so every member
                // lies parallel to the end line.
                var move = Transform.CreateTranslation(item.TranslationFromZeroXAxis + item.TranslationFromXAxisToYAxis);
                var insertLine = line.CreateTransformed(move) as Line;
                var beam = framingBeam.GetBeam(doc) as FamilyInstance;
                // A locked beam is neither moved nor has its parameters or rotation changed.
                if (beam != null && beam.IsBeamLocked())
                {
                    continue;
                }

                // An existing beam is reused, getting a new location and symbol, so its element
                // stays the same.
                if (beam != null)
                {
                    beam.AssignLocationCurve(insertLine, symbol, frameEnd.ProfileCurve.FramingBeamsMngr, disallowJoins);
                }
                else
                {
                    beam = BeamCreator.CreateBeam(frame.GetCreateBeamData(), frameHost.UniqueId, doc, symbol, level, insertLine, disallowJoins);
                    // If creation fails, the slot stays empty and the item is skipped.
                    if (beam == null)
                    {
                        continue;
                    }

                    // Storing the new beam in the slot lets the next update find and reuse it
                    // instead of creating another.
                    frameEnd.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(beam);
                }

                // Parameters, rotation and row are set for both reused and new beams.
                beam.SetCenterAndOtherCommonParameters(frame.GetCreateBeamData(), false);
                BeamRotator.RotateStud(_frameManager, beam, frameEnd.ProfileCurve.FramingBeamsMngr.FramingBeams[index], item.Item?.JoinItemDefinition);
                beam.SetRowParameter(item);
            }

            // Runs once for the end after all members are in place.
            FrameEndsUpdater.SetBuildInPlaceAnLinkToWallParameters(frameEnd, doc);
        }
    }
}
