/*
 * Configures the shared strategy the other way round from ClockwiseStrategy: each side's note sits
 * one plane counterclockwise, so Left uses Bottom, Bottom uses Right and Right uses Top. Top, and
 * any other value, use Left. Lines run down on the left, up on the right, rightward along the
 * bottom and leftward along the top. Every alignment flag is the opposite of the clockwise one for
 * the same side.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.WorkshopDrawings.Model;

namespace ZenveFen.WorkshopDrawings.TextNote.TextNotePossition
{
    public class CounterclockwiseStrategy : TextNotePossitionStrategyBase
    {
        public CounterclockwiseStrategy(View view, FourBoundingPlanes textNotePlacementBounds, FourBoundingPlanes elementBoundingPlanes) : base(textNotePlacementBounds, elementBoundingPlanes, GetPlaneByPossition, GetPossitionToTextAllign(), GetPossitionToTextNoteLineDirection(view))
        {
        }

        /// <summary>
        /// Top has no branch of its own and reaches the final return, which gives the Left plane.
        /// </summary>
        private static Plane GetPlaneByPossition(PositionType position, FourBoundingPlanes fourBoundingPlanes)
        {
            if (position == PositionType.Left)
            {
                return fourBoundingPlanes.Bottom;
            }
            if (position == PositionType.Right)
            {
                return fourBoundingPlanes.Top;
            }
            if (position == PositionType.Bottom)
            {
                return fourBoundingPlanes.Right;
            }
            return fourBoundingPlanes.Left;
        }

        /// <summary>
        /// Left and Top align right, while Right and Bottom align left, which swaps each flag in
        /// the clockwise table.
        /// </summary>
        private static Dictionary<PositionType, TextAlignFlags> GetPossitionToTextAllign()
        {
            return new Dictionary<PositionType, TextAlignFlags>()
            {
                {PositionType.Left, TextAlignFlags.TEF_ALIGN_RIGHT},
                {PositionType.Right, TextAlignFlags.TEF_ALIGN_LEFT},
                {PositionType.Bottom, TextAlignFlags.TEF_ALIGN_LEFT},
                {PositionType.Top, TextAlignFlags.TEF_ALIGN_RIGHT}
            };
        }

        /// <summary>
        /// Each vector is the negation of the clockwise one for the same side; for example, Left
        /// gets UpDirection.Negate() instead of UpDirection.
        /// </summary>
        private static Dictionary<PositionType, XYZ> GetPossitionToTextNoteLineDirection(View view)
        {
            return new Dictionary<PositionType, XYZ>()
            {
                {PositionType.Left, view.UpDirection.Negate()},
                {PositionType.Right, view.UpDirection},
                {PositionType.Bottom, view.RightDirection},
                {PositionType.Top, view.RightDirection.Negate()}
            };
        }
    }
}
