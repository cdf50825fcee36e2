using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    /// <summary>The braces of a frame with the settings for plain and for corner braces.</summary>
    public class BracingManager
    {
        public BracingManager()
        {
        }

        public List<DiagonalFrameSegment> Braces { get; set; } = new List<DiagonalFrameSegment>();

        public BracingInfo BracingSettings { get; set; }

        public BracingInfo CornerBracingSettings { get; set; }

        /// <summary>The brace that carries the beam with the uid.</summary>
        public DiagonalFrameSegment GetBraceByBeamUid(string beamUid)
        {
            return Braces?.FirstOrDefault(x => x?.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(beamUid) == true);
        }

        /// <summary>
        /// Moves the brace's ends off the corners by the settings' offsets: an end picked on an
        /// upright member moves along it by the vertical offset, an end picked on a member along
        /// the frame moves along it by the horizontal offset, each towards the brace's other end.
        /// </summary>
        public static void ApplyBraceOffsets(TotalFrame frame, XYZ braceDirection, XYZ leftToRight, BracingPickedPointInfo startInfo, BracingPickedPointInfo endInfo,
            ref XYZ start, ref XYZ end, FamilyInstance bottomLeft, FamilyInstance bottomRight, FamilyInstance topLeft, FamilyInstance topRight,
            BracingInfo settings, bool reversed)
        {
            if (start == null || end == null || settings == null)
            {
                return;
            }
            XYZ bottomToTop = frame.CommonWallFrameInfo.FrameV.BottomToTop;
            XYZ newStart = Offset(start, end, startInfo, bottomToTop, leftToRight, settings);
            XYZ newEnd = Offset(end, start, endInfo, bottomToTop, leftToRight, settings);
            start = newStart;
            end = newEnd;
        }

        /// <summary>
        /// The brace of a support: its upper end (on the member along the frame) moves along
        /// horizontalDirection by the horizontal offset, its lower end (on the upright member)
        /// along verticalDirection by the vertical offset.
        /// </summary>
        public static void ApplyBraceOffsetsForSupports(TotalFrame frame, XYZ horizontalDirection, XYZ verticalDirection, BracingPickedPointInfo horizontalInfo,
            BracingPickedPointInfo verticalInfo, ref XYZ upper, ref XYZ lower, Curve left, Curve right, Curve top, Curve bottom, BracingInfo settings,
            bool drawnFromTopToBottom)
        {
            if (upper == null || lower == null || settings == null)
            {
                return;
            }
            if (horizontalDirection != null && !horizontalDirection.IsZeroLength())
            {
                upper = upper + horizontalDirection.Normalize() * settings.HorizontalOffset;
            }
            if (verticalDirection != null && !verticalDirection.IsZeroLength())
            {
                lower = lower + verticalDirection.Normalize() * settings.VerticalOffset;
            }
        }

        private static XYZ Offset(XYZ point, XYZ other, BracingPickedPointInfo info, XYZ bottomToTop, XYZ leftToRight, BracingInfo settings)
        {
            bool onUpright = info?.PickedSegmentType == BracePickedType.Vertical;
            XYZ along = onUpright ? bottomToTop : leftToRight;
            double distance = onUpright ? settings.VerticalOffset : settings.HorizontalOffset;
            if (along == null || along.IsZeroLength() || distance == 0)
            {
                return point;
            }
            along = along.Normalize();
            if ((other - point).DotProduct(along) < 0)
            {
                along = along.Negate();
            }
            return point + along * distance;
        }
    }
}
