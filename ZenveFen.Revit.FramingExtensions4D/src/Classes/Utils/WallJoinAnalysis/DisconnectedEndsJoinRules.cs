/*
 * Decides whether a wall may take part in a disconnected T or L join by reading the "Ignore
 * Disallowed Joint Connection" flag from the wall's instance or type parameters and negating it.
 */
using ZenveFen.ElementUtils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public static class DisconnectedEndsJoinRules
    {
        public static bool IsDisconnectedTJoinAllowed(Wall tJoiner)
        {
            // A wall whose flag is true is reported as not allowed.
            var ignoreDisallowedJoin = ParameterUtils.GetParameterValueAsBooleanNotNullableInstanceOrType(tJoiner, "Ignore Disallowed Joint Connection");

            bool isAllowed = !ignoreDisallowedJoin;

            return isAllowed;
        }

        /// <summary>
        /// This check uses the same parameter and logic as the T-join check, so for a given wall
        /// the two always give the same answer.
        /// </summary>
        public static bool IsDisconnectedLJoinAllowed(Wall tJoiner)
        {
            var ignoreDisallowedJoin = ParameterUtils.GetParameterValueAsBooleanNotNullableInstanceOrType(tJoiner, "Ignore Disallowed Joint Connection");

            bool isAllowed = !ignoreDisallowedJoin;

            return isAllowed;
        }


        public static bool IsDisconnectedLJoinAllowed(Wall wall0, Wall wall1)
        {
            // Both walls must allow the join, and the check stops early: wall1 is not read when
            // wall0 already disallows it.
            return IsDisconnectedLJoinAllowed(wall0) && IsDisconnectedLJoinAllowed(wall1);
        }
    }
}
