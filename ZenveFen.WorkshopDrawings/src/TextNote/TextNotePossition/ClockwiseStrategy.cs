/*
 * Configures the shared strategy so each side's note sits on the boundary plane one step
 * clockwise: Left uses Top, Top uses Right, Right uses Bottom and Bottom uses Left. The line
 * directions turn the same way: up on the left, down on the right, toward the view's left along
 * the bottom, and toward its right along the top. Left and Top are left aligned; Right and Bottom
 * are right aligned.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.WorkshopDrawings.Model;

namespace ZenveFen.WorkshopDrawings.TextNote.TextNotePossition
{
    public class ClockwiseStrategy : TextNotePossitionStrategyBase
    {
        public ClockwiseStrategy(View view, FourBoundingPlanes textNotePlacementBounds, FourBoundingPlanes elementBoundingPlanes) : base(textNotePlacementBounds, elementBoundingPlanes, GetPlaneByPossition, GetPossitionToTextAllign(), GetPossitionToTextNoteLineDirection(view))
        {
        }

        /// <summary>
        /// Bottom and any value other than the four named sides both end up on the Left plane.
        /// </summary>
        private static Plane GetPlaneByPossition(PositionType position, FourBoundingPlanes fourBoundingPlanes)
        {
            if (position == PositionType.Left)
            {
                return fourBoundingPlanes.Top;
            }
            if (position == PositionType.Right)
            {
                return fourBoundingPlanes.Bottom;
            }
            if (position == PositionType.Bottom)
            {
                return fourBoundingPlanes.Left;
            }
            if (position == PositionType.Top)
            {
                return fourBoundingPlanes.Right;
            }
            return fourBoundingPlanes.Left;
        }

        /// <summary>
        /// Each side that the base class is asked about must appear here, otherwise the dictionary
        /// lookup throws KeyNotFoundException.
        /// </summary>
        private static Dictionary<PositionType, TextAlignFlags> GetPossitionToTextAllign()
        {
            return new Dictionary<PositionType, TextAlignFlags>()
            {
                {PositionType.Left, TextAlignFlags.TEF_ALIGN_LEFT},
                {PositionType.Right, TextAlignFlags.TEF_ALIGN_RIGHT},
                {PositionType.Bottom, TextAlignFlags.TEF_ALIGN_RIGHT},
                {PositionType.Top, TextAlignFlags.TEF_ALIGN_LEFT}
            };
        }

        /// <summary>
        /// Negate reverses a view axis, so Right reads down the view and Bottom reads toward the
        /// view's left.
        /// </summary>
        private static Dictionary<PositionType, XYZ> GetPossitionToTextNoteLineDirection(View view)
        {
            return new Dictionary<PositionType, XYZ>()
            {
                {PositionType.Left, view.UpDirection},
                {PositionType.Right, view.UpDirection.Negate()},
                {PositionType.Bottom, view.RightDirection.Negate()},
                {PositionType.Top, view.RightDirection}
            };
        }
    }
}
