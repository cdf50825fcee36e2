using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.WallUtils
{
    /// <summary>
    /// The sweeps and reveals that run along a wall, which change the outline of its faces.
    /// </summary>
    public static class WallSweepUtils
    {
        /// <summary>Whether sweeps and reveals are looked for at all (a tool setting).</summary>
        public static bool CheckForWallSeepsAndReveals { get; set; } = true;

        /// <summary>
        /// Whether sweeps or reveals run along the wall; false while the setting is off.
        /// </summary>
        public static bool HasSweepsOrReveals(Wall wall)
        {
            return wall != null && CheckForWallSeepsAndReveals
                   && new FilteredElementCollector(wall.Document).OfClass(typeof(WallSweep)).Cast<WallSweep>().Any(x => x.GetHostIds().Contains(wall.Id));
        }

        /// <summary>
        /// Deletes the sweeps and reveals along the wall (inside the caller's transaction, which
        /// may roll it back); true when there were any. Nothing is looked for while the setting is
        /// off.
        /// </summary>
        public static bool RemoveSweepsAndReveals(Wall wall)
        {
            if (wall == null || !CheckForWallSeepsAndReveals)
            {
                return false;
            }

            var sweeps = new FilteredElementCollector(wall.Document).OfClass(typeof(WallSweep)).Cast<WallSweep>()
                .Where(x => x.GetHostIds().Contains(wall.Id))
                .Select(x => x.Id)
                .ToList();
            if (sweeps.Count == 0)
            {
                return false;
            }

            wall.Document.Delete(sweeps);
            return true;
        }
    }
}
