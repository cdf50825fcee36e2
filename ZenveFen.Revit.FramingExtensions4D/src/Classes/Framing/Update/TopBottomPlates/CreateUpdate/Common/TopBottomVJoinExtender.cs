using System;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common
{
    /// <summary>
    /// How far top and bottom plates move along their wall where two walls meet at an angle (V
    /// joins): the members meet on the bisector of the angle between the walls.
    /// </summary>
    public static class TopBottomVJoinExtender
    {
        /// <summary>The angle of the join from its half.</summary>
        public static double RecalculateJoinAngleT(double halfAngle)
        {
            return halfAngle * 2;
        }

        /// <summary>
        /// How far along its wall an edge of a member of height h, half of h off the member's line,
        /// lies from where the line meets the bisector of the join angle: the outer edge (plus)
        /// ahead of that point, the inner edge (minus) behind it.
        /// </summary>
        public static double CalculateVMoveDelta(double angleT, double h, WallJoinType joinType, bool isPlus)
        {
            var delta = h / 2 / Math.Tan(angleT / 2);
            return isPlus ? delta : -delta;
        }
    }
}
