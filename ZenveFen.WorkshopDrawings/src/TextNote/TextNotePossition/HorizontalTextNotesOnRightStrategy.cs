/*
 * Configures the shared strategy so notes for the Left and Right sides sit on the Top plane along
 * the view's up direction. Notes for Bottom and Top both sit on the Right plane along the view's
 * right direction. Every side is left aligned. The plane choice, alignment and directions match
 * DefaultSmartDimesnionsTextNotePossitionStrategy entry for entry.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.WorkshopDrawings.Model;

namespace ZenveFen.WorkshopDrawings.TextNote.TextNotePossition
{
    public class HorizontalTextNotesOnRightStrategy : TextNotePossitionStrategyBase
    {
        public HorizontalTextNotesOnRightStrategy(View view, FourBoundingPlanes textNotePlacementBounds, FourBoundingPlanes elementBoundingPlanes) : base(textNotePlacementBounds, elementBoundingPlanes, GetPlaneByPossition, GetPossitionToTextAllign(), GetPossitionToTextNoteLineDirection(view))
        {
        }

        /// <summary>
        /// Bottom, Top and any other value all share the Right plane.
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
                return fourBoundingPlanes.Right;
            }
            return fourBoundingPlanes.Right;
        }

        /// <summary>
        /// All four entries are TEF_ALIGN_LEFT.
        /// </summary>
        private static Dictionary<PositionType, TextAlignFlags> GetPossitionToTextAllign()
        {
            return new Dictionary<PositionType, TextAlignFlags>()
            {
                {PositionType.Left, TextAlignFlags.TEF_ALIGN_LEFT},
                {PositionType.Right, TextAlignFlags.TEF_ALIGN_LEFT},
                {PositionType.Bottom, TextAlignFlags.TEF_ALIGN_LEFT},
                {PositionType.Top, TextAlignFlags.TEF_ALIGN_LEFT}
            };
        }

        /// <summary>
        /// No vector is negated, so opposite sides read in the same direction.
        /// </summary>
        private static Dictionary<PositionType, XYZ> GetPossitionToTextNoteLineDirection(View view)
        {
            return new Dictionary<PositionType, XYZ>()
            {
                {PositionType.Left, view.UpDirection},
                {PositionType.Right, view.UpDirection},
                {PositionType.Bottom, view.RightDirection},
                {PositionType.Top, view.RightDirection}
            };
        }
    }
}
