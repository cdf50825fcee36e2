// Stand-in for Autodesk.Revit.DB.WallUtils (Revit API): whether a wall may join other walls at
// each end of its location curve; joining is allowed at both ends until disallowed.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class WallUtils
    {
        private static readonly HashSet<KeyValuePair<Wall, int>> Disallowed = new HashSet<KeyValuePair<Wall, int>>();

        public static bool IsWallJoinAllowedAtEnd(Wall wall, int end)
        {
            return !Disallowed.Contains(new KeyValuePair<Wall, int>(wall, end));
        }

        public static void AllowWallJoinAtEnd(Wall wall, int end)
        {
            Disallowed.Remove(new KeyValuePair<Wall, int>(wall, end));
        }

        public static void DisallowWallJoinAtEnd(Wall wall, int end)
        {
            Disallowed.Add(new KeyValuePair<Wall, int>(wall, end));
        }
    }
}
