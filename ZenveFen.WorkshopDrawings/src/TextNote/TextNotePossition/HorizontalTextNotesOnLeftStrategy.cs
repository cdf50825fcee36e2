/*
 * Configures the shared strategy so notes for the Left and Right sides sit on the Top plane, left
 * aligned along the view's up direction. Notes for Bottom and Top both sit on the Left plane,
 * right aligned, and read toward the view's left.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.WorkshopDrawings.Model;

namespace ZenveFen.WorkshopDrawings.TextNote.TextNotePossition
{
    public class HorizontalTextNotesOnLeftStrategy : TextNotePossitionStrategyBase
    {
        public HorizontalTextNotesOnLeftStrategy(View view, FourBoundingPlanes textNotePlacementBounds, FourBoundingPlanes elementBoundingPlanes) : base(textNotePlacementBounds, elementBoundingPlanes, GetPlaneByPossition, GetPossitionToTextAllign(), GetPossitionToTextNoteLineDirection(view))
        {
        }

        /// <summary>
        /// Bottom, Top and any other value all share the Left plane.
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
            return fourBoundingPlanes.Left;
        }

        /// <summary>
        /// Sides are split by axis: Left and Right align left, while Bottom and Top align right.
        /// </summary>
        private static Dictionary<PositionType, TextAlignFlags> GetPossitionToTextAllign()
        {
            return new Dictionary<PositionType, TextAlignFlags>()
            {
                {PositionType.Left, TextAlignFlags.TEF_ALIGN_LEFT},
                {PositionType.Right, TextAlignFlags.TEF_ALIGN_LEFT},
                {PositionType.Bottom, TextAlignFlags.TEF_ALIGN_RIGHT},
                {PositionType.Top, TextAlignFlags.TEF_ALIGN_RIGHT}
            };
        }

        /// <summary>
        /// Both Bottom and Top take the negated right direction, so their text reads toward the
        /// view's left.
        /// </summary>
        private static Dictionary<PositionType, XYZ> GetPossitionToTextNoteLineDirection(View view)
        {
            return new Dictionary<PositionType, XYZ>()
            {
                {PositionType.Left, view.UpDirection},
                {PositionType.Right, view.UpDirection},
                {PositionType.Bottom, view.RightDirection.Negate()},
                {PositionType.Top, view.RightDirection.Negate()}
            };
        }
    }
}
