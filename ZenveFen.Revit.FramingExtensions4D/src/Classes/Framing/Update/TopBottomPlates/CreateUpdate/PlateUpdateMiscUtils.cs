using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public static class PlateUpdateMiscUtils
    {
        /// <summary>
        /// Marks a plate as standing at the frame's left or right end: its segment is the end
        /// segment on that side, and (for a piece of a split plate) the piece holds that end of
        /// the whole plate, i.e. no split cut it there.
        /// </summary>
        public static void SetLeftRightParameter(FamilyInstance beam, ProfileSegment segment, Curve unSplitInsertCurve, FramingBeam splitPiece)
        {
            if (beam == null || segment == null)
            {
                return;
            }
            bool pieceHoldsStart = splitPiece == null || !splitPiece.HasStartSplitInfo();
            bool pieceHoldsEnd = splitPiece == null || !splitPiece.HasEndSplitInfo();
            bool startIsLeft = StartIsLeft(segment, unSplitInsertCurve);
            bool left = segment.IsEndLeft && (startIsLeft ? pieceHoldsStart : pieceHoldsEnd);
            bool right = segment.IsEndRight && (startIsLeft ? pieceHoldsEnd : pieceHoldsStart);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.LEFT_SIDE, left);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.RIGHT_SIDE, right);
        }

        /// <summary>Whether the plate's start lies at the left: the segment's own side says so for the right group, whose plates run inwards from the right end.</summary>
        private static bool StartIsLeft(ProfileSegment segment, Curve unSplitInsertCurve)
        {
            return segment.Side != Frame.FrameSide.Right;
        }
    }
}
