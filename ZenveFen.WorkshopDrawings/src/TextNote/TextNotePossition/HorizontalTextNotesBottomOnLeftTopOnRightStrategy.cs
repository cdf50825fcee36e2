/*
 * Configures the shared strategy so notes for the Left and Right sides both sit on the Top plane,
 * left aligned, reading along the view's up direction. Bottom notes go on the Left plane, right
 * aligned and reading toward the view's left. Top notes go on the Right plane, left aligned and
 * reading toward the view's right.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.WorkshopDrawings.Model;

namespace ZenveFen.WorkshopDrawings.TextNote.TextNotePossition
{
    public class HorizontalTextNotesBottomOnLeftTopOnRightStrategy : TextNotePossitionStrategyBase
    {
        public HorizontalTextNotesBottomOnLeftTopOnRightStrategy(View view, FourBoundingPlanes textNotePlacementBounds, FourBoundingPlanes elementBoundingPlanes) : base(textNotePlacementBounds, elementBoundingPlanes, GetPlaneByPossition, GetPossitionToTextAllign(), GetPossitionToTextNoteLineDirection(view))
        {
        }

        /// <summary>
        /// Only Bottom reaches the Left plane; Top and any unlisted value fall through to Right.
        /// </summary>
        private static Plane GetPlaneByPossition(PositionType position, FourBoundingPlanes fourBoundingPlanes)
        {
            if (position == PositionType.Left)
            {
                return fourBoundingPlanes.Top;
            }
            if (position == PositionType.Right)
            {
                return fourBoundingPlanes.Top;
            }
            if (position == PositionType.Bottom)
            {
                return fourBoundingPlanes.Left;
            }
            return fourBoundingPlanes.Right;
        }

        /// <summary>
        /// Bottom is the single right-aligned side; the other three use TEF_ALIGN_LEFT.
        /// </summary>
        private static Dictionary<PositionType, TextAlignFlags> GetPossitionToTextAllign()
        {
            return new Dictionary<PositionType, TextAlignFlags>()
            {
                {PositionType.Left, TextAlignFlags.TEF_ALIGN_LEFT},
                {PositionType.Right, TextAlignFlags.TEF_ALIGN_LEFT},
                {PositionType.Bottom, TextAlignFlags.TEF_ALIGN_RIGHT},
                {PositionType.Top, TextAlignFlags.TEF_ALIGN_LEFT}
            };
        }

        /// <summary>
        /// Only Bottom reverses the view's right direction; the other three sides use the view axes
        /// unchanged.
        /// </summary>
        private static Dictionary<PositionType, XYZ> GetPossitionToTextNoteLineDirection(View view)
        {
            return new Dictionary<PositionType, XYZ>()
            {
                {PositionType.Left, view.UpDirection},
                {PositionType.Right, view.UpDirection},
                {PositionType.Bottom, view.RightDirection.Negate()},
                {PositionType.Top, view.RightDirection}
            };
        }
    }
}
