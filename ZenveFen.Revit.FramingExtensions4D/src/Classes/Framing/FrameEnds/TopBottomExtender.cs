/*
 * Lengthens the top and bottom plate beams at a square corner so that they reach across the plates
 * of the wall they meet. Extend reads the core connection and handles each 90-degree end whose
 * join has an F join on wall0 and an L join on wall1. For each such end it finds the other wall's
 * frame on the same layer and checks that both frames have plates of matching depth. It then
 * writes the other frame's plate depth, divided by the cosine of the wall angle, into the lengthen
 * parameter on the beams of the plate segment nearest that corner. GetBeams supplies both that
 * nearest segment and which beam end parameter to set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    /// <summary>
    /// At a square corner where this wall butts (F join) into the other wall's corner (L join),
    /// this wall's top and bottom plates are lengthened across the other wall's plates, so that
    /// the plates lap at the corner.
    /// </summary>
    public class TopBottomExtender
    {
        private readonly TotalFrame _frame;
        private readonly CoreConnectionInfo _connectionInfo;
        private readonly HostObjectProfileInLayer _profile;

        public TopBottomExtender(TotalFrame frame, CoreConnectionInfo connectionInfo, HostObjectProfileInLayer profile)
        {
            _frame = frame;
            _connectionInfo = connectionInfo;
            _profile = profile;
        }

        /// <summary>Lengthens the plates at both corners of the frame that ask for it (not for frames framed as panels).</summary>
        public void Extend()
        {
            // A missing connection, or a frame whose common settings frame panels, leaves every
            // plate as built, and both corners are then skipped.
            if (_connectionInfo == null || _frame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels)
            {
                return;
            }
            // Start and end corners are handled independently, each with its own join info and
            // core point, so one corner can be lengthened while the other is not.
            if (_connectionInfo.IsCoreStart90DegreeConnection)
            {
                Extend(_connectionInfo.CoreStartInfo, _connectionInfo.CoreStart);
            }
            if (_connectionInfo.IsCoreEnd90DegreeConnection)
            {
                Extend(_connectionInfo.CoreEndInfo, _connectionInfo.CoreEnd);
            }
        }

        private void Extend(WallJoinInfo joinInfo, XYZ coreEndPoint)
        {
            // Any exception ends the corner quietly; a top plate already lengthened before a
            // failure in the bottom step stays lengthened.
            try
            {
                // Only a plain join where wall0's join is an F join and wall1's is an L join
                // qualifies; any other pairing returns without touching beams.
                if (joinInfo == null ||
                    joinInfo._connectionType != Extentions.BID.WallJoins.Enums.WallConnectionType.Join ||
                    !WallJoinTypeUtils.IsFJoin(joinInfo._wall0JoinType) || !joinInfo._wall1JoinType.IsLJoin())
                {
                    return;
                }
                Document doc = joinInfo._wall1.Document;
                // The other wall's profile is read for the same needed layer as this frame, so the
                // lap uses the matching layer's plates, not just any frame of that wall.
                var otherLayer = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(joinInfo._wall1, _profile.NeededLayer, null).GetCurrentLayer();
                TotalFrame other = TotalFrameUtils.GetTotalFramesFromElement(joinInfo._wall1)?
                    .Find(x => Frame.Layers.LayerComparer.IsEqual(doc, x.LayerInfo, otherLayer));
                // Without a frame of the matching layer on the other wall there is nothing to lap
                // against.
                if (other == null)
                {
                    return;
                }
                double angle = AngleUtils.GetMinAngle(VectorUtils.GetVectorOfCurve(LocationUtils.GetLocationCurveCurve(joinInfo._wall0)),
                    HostObjectUtilities.GetHostObjectNormal(joinInfo._wall1));
                // The lengthening is the other plate's depth divided by this cosine; a cosine
                // smaller than 1e-9 in size falls back to 1 so nothing is divided by zero. E.g. a
                // depth of 0.125 with a cosine of 1 lengthens by 0.125, and with a cosine of 0.5
                // by 0.25.
                double cos = Math.Abs(Math.Cos(angle)) < 1e-9 ? 1 : Math.Cos(angle);
                // Top and bottom are checked separately: every top segment of this frame needs at
                // least one plate, the other frame needs the same, and both depths must agree
                // within 1e-6.
                if (ValidateForExtendingTop(_frame, 1) && ValidateForExtendingTop(_frame, other))
                {
                    // Only the first tuple, the segment nearest the corner point, is lengthened;
                    // other segments are left alone. If no segment has a curve the tuple is null
                    // and nothing is set.
                    var beams = GetBeamsForExtendingTop(_frame, doc, out string lengthenEnd, coreEndPoint).FirstOrDefault();
                    double distance = PlateFrameExtensionUtils.GetTop_Plate_h(other) / cos;
                    beams?.Item2.ForEach(x => FramingParameterUtils.SetParameterValue(x, lengthenEnd, distance));
                }
                if (ValidateForExtendingBottom(_frame, 1) && ValidateForExtendingBottom(_frame, other))
                {
                    var beams = GetBeamsForExtendingBottom(_frame, doc, out string lengthenEnd, coreEndPoint).FirstOrDefault();
                    double distance = PlateFrameExtensionUtils.GetBottom_Plate_h(other) / cos;
                    beams?.Item2.ForEach(x => FramingParameterUtils.SetParameterValue(x, lengthenEnd, distance));
                }
            }
            catch
            {
                // a corner that cannot be read is left as it is
            }
        }

        /// <summary>Whether the frame's top has at least minimalPlateCount plates to lengthen.</summary>
        public static bool ValidateForExtendingTop(TotalFrame frame, int minimalPlateCount)
        {
            // A null frame or a frame without top segments fails; otherwise every segment, not
            // just one, must carry at least minimalPlateCount plates.
            List<TopProfileSegment> segments = frame?.GetTopPlateSegments();
            return segments != null && segments.Count > 0 &&
                   segments.All(x => PlateFrameExtensionUtils.GetTopPlateCount(frame, x) >= minimalPlateCount);
        }

        public static bool ValidateForExtendingBottom(TotalFrame frame, int minimalPlateCount)
        {
            // The bottom segments are read with false, the same flag used when collecting beams,
            // so the check and the lengthening see the same segments.
            List<ProfileSegment> segments = frame?.GetBottomPlateSegments(false);
            return segments != null && segments.Count > 0 &&
                   segments.All(x => PlateFrameExtensionUtils.GetBottomPlateCount(frame, x) >= minimalPlateCount);
        }

        /// <summary>Whether the two frames' top plates lap: both have plates, of the same depth.</summary>
        public static bool ValidateForExtendingTop(TotalFrame frame, TotalFrame other)
        {
            // Only the other frame's plate count is checked here; the caller checks this frame's
            // count on its own.
            return ValidateForExtendingTop(other, 1) &&
                   Math.Abs(PlateFrameExtensionUtils.GetTop_Plate_h(frame) - PlateFrameExtensionUtils.GetTop_Plate_h(other)) < 1e-6;
        }

        public static bool ValidateForExtendingBottom(TotalFrame frame, TotalFrame other)
        {
            return ValidateForExtendingBottom(other, 1) &&
                   Math.Abs(PlateFrameExtensionUtils.GetBottom_Plate_h(frame) - PlateFrameExtensionUtils.GetBottom_Plate_h(other)) < 1e-6;
        }

        /// <summary>
        /// The top plate segments with their beams, the one whose end is nearest to the corner
        /// first; lengthenEnd names the end parameter (start or end of the beam) at the corner.
        /// </summary>
        public static List<Tuple<ProfileSegment, List<FamilyInstance>>> GetBeamsForExtendingTop(TotalFrame frame, Document doc, out string lengthenEnd, XYZ coreEndPoint)
        {
            return GetBeams(frame.GetTopPlateSegments().Cast<ProfileSegment>().ToList(), doc, out lengthenEnd, coreEndPoint);
        }

        public static List<Tuple<ProfileSegment, List<FamilyInstance>>> GetBeamsForExtendingBottom(TotalFrame frame, Document doc, out string lengthenEnd, XYZ coreEndPoint)
        {
            return GetBeams(frame.GetBottomPlateSegments(false), doc, out lengthenEnd, coreEndPoint);
        }

        private static List<Tuple<ProfileSegment, List<FamilyInstance>>> GetBeams(List<ProfileSegment> segments, Document doc, out string lengthenEnd, XYZ coreEndPoint)
        {
            // lengthenEnd stays empty when no segment has a curve, and the list returned is then
            // empty.
            lengthenEnd = string.Empty;
            // Each segment is ranked by whichever of its two end points is closer to the corner
            // point.
            var ordered = segments.Where(x => x?.ProfileCurve?.GetCurve() != null)
                .OrderBy(x => Math.Min(x.ProfileCurve.GetStartPoint().DistanceTo(coreEndPoint), x.ProfileCurve.GetEndPoint().DistanceTo(coreEndPoint)))
                .ToList();
            if (ordered.Count == 0)
            {
                return new List<Tuple<ProfileSegment, List<FamilyInstance>>>();
            }
            ProfileSegment nearest = ordered[0];
            // The end parameter follows the nearer end of the nearest segment, and a tie chooses
            // the start. E.g. a start 0.2 and an end 4.8 from the corner gives the start
            // parameter.
            lengthenEnd = nearest.ProfileCurve.GetStartPoint().DistanceTo(coreEndPoint) <= nearest.ProfileCurve.GetEndPoint().DistanceTo(coreEndPoint)
                ? GLOBAL_PARAMETERS.BEAM_LENGTHEN_START
                : GLOBAL_PARAMETERS.BEAM_LENGTHEN_END;
            // Every ranked segment is returned with its beams, though the caller in this class
            // uses only the first.
            return ordered.Select(x => Tuple.Create(x, x.GetAllBeams(doc))).ToList();
        }
    }
}
