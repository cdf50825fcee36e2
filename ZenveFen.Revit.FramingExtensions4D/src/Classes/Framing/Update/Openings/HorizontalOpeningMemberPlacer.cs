/*
 * Creates or moves the Revit beams of one horizontal opening block, one beam per analyzed join
 * item. Each beam is a copy of the lengthened base line, shifted by its item's translation.
 * Existing beams are reused slot by slot from the segment's framing beam manager. Locked beams
 * stay as they are, and slots whose item has no symbol are cleared. The block's build-in-place
 * parameter is set once, after every item.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// Lays the members of an opening's header or sill block along its line: the first member on
    /// the line, each next one further along the push direction, each running from the start,
    /// lengthened by the start's lengthen, to the end, lengthened by the end's.
    /// </summary>
    internal static class HorizontalOpeningMemberPlacer
    {
        public static void Place(WallFramingManager frameManager, CustomConnectionBase block, XYZ start, XYZ pushVector, XYZ end,
            FrameOpeningSegment segment, HorOpeningElementConnectionData left, HorOpeningElementConnectionData right,
            string openingUid, StudType studType, Func<double, double> distanceTransform)
        {
            var frame = frameManager.Frame;
            var doc = frameManager.FrameHost.Document;
            // A missing block or profile curve places nothing. Coinciding start and end points
            // also place nothing, since they give no direction and no valid line.
            if (block == null || segment?.ProfileCurve == null || start.IsAlmostEqualTo(end))
            {
                return;
            }

            var direction = (end - start).Normalize();
            // The base line runs past both ends by each side's lengthen, and a null side adds
            // nothing. For example, start at x=0, end at x=10, left lengthen 0.5 and right
            // lengthen 0.25 give a line from -0.5 to 10.25.
            var lineStart = start - direction * (left?.Lengthen ?? 0);
            var lineEnd = end + direction * (right?.Lengthen ?? 0);
            // Items are analyzed from the lengthened start. A null result is treated as no items.
            var items = new CustomJoinAnalyzer(block, frameManager, distanceTransform).AnalyzeEnd(lineStart, pushVector, frame.CommonWallFrameInfo.FrameV.Normal)
                        ?? new List<CustomJoinItemAnalyzed>();
            // The loop reads FramingBeams by item index, so it relies on this call leaving one
            // entry per item.
            UtilsWallPlus.RemoveAddSegmentFramingBeams(segment.ProfileCurve, items.Count, doc);
            var disallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;

            for (var index = 0; index < items.Count; index++)
            {
                var item = items[index];
                var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index];
                // An item without a symbol gets no beam, and whatever beam sat in its slot is
                // removed.
                var symbol = item.Symbol?.Symbol;
                if (symbol == null)
                {
                    framingBeam.RemoveAll(doc);
                    continue;
                }

                var move = item.TranslationFromZeroXAxis + item.TranslationFromXAxisToYAxis;
                var line = Line.CreateBound(lineStart + move, lineEnd + move);
                var beam = framingBeam.GetBeam(doc) as FamilyInstance;
                // Locked beams keep their position, type and parameters.
                if (beam != null && beam.IsBeamLocked())
                {
                    continue;
                }

                if (beam != null)
                {
                    beam.AssignLocationCurve(line, symbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                }
                else
                {
                    beam = BeamCreator.CreateBeam(frame.GetCreateBeamData(), frameManager.FrameHost.UniqueId, doc, symbol,
                        frameManager.FrameHostLevel, line, disallowJoins, false, openingUid);
                    // A failed creation skips the item, and its slot keeps its earlier wrapper.
                    if (beam == null)
                    {
                        continue;
                    }

                    // Storing the new wrapper in the same slot lets the next run find and move
                    // this beam instead of creating another.
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(beam, "");
                }

                beam.SetCenterAndOtherCommonParameters(frame.GetCreateBeamData(), false);
                beam.SetRowParameter(item);
                OpeningUpdater.OverlayManagerSingelton?.AddSillHeader(beam, studType, openingUid);
            }

            CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, doc, block);
        }
    }
}
