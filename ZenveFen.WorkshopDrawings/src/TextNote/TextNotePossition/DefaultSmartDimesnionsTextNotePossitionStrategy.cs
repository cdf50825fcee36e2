/*
 * Configures the shared strategy so notes for the Left and Right sides both sit on the Top plane
 * and read along the view's up direction. Notes for Bottom and Top both sit on the Right plane and
 * read along the view's right direction. Every side is left aligned. The plane choice, alignment
 * and directions match HorizontalTextNotesOnRightStrategy entry for entry.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.WorkshopDrawings.Model;

namespace ZenveFen.WorkshopDrawings.TextNote.TextNotePossition
{
    public class DefaultSmartDimesnionsTextNotePossitionStrategy : TextNotePossitionStrategyBase
    {
        public DefaultSmartDimesnionsTextNotePossitionStrategy(View view, FourBoundingPlanes textNotePlacementBounds, FourBoundingPlanes elementBoundingPlanes) : base(textNotePlacementBounds, elementBoundingPlanes, GetPlaneByPossition, GetPossitionToTextAllign(), GetPossitionToTextNoteLineDirection(view))
        {
        }

        /// <summary>
        /// Sides are paired by axis: Left and Right go to Top; Bottom, Top and any unlisted value
        /// go to Right.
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
        /// All four entries are TEF_ALIGN_LEFT, so a lookup for any listed side returns left
        /// alignment.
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
        /// No vector is negated, so notes on opposite sides read the same way; for example, Left
        /// and Right both follow UpDirection.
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
