/*
 * Sorts placement locations into groups (top, bottom, side face, edge, front edge) by plain enum
 * comparisons, and rewrites the closed and open face locations of a wood configuration to top and
 * bottom. The groups overlap: an edge location also counts as top or bottom, so TopAndFrontEdge
 * passes IsLocationTop, IsLocationOnEdge and IsLocationOnFrontEdge. Only FixOpenClosed has side
 * effects, and it changes the settings object in place.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>The faces and edges of a member that a detail is placed at.</summary>
    public static class InsertLocationUtils
    {
        /// <summary>
        /// A location counts as top if it is Top or one of the two top edges; Bottom and the bottom
        /// edges never count.
        /// </summary>
        public static bool IsLocationTop(InsertLocation location)
        {
            return location == InsertLocation.Top || location == InsertLocation.TopAndRearEdge || location == InsertLocation.TopAndFrontEdge;
        }

        public static bool IsLocationBottom(InsertLocation location)
        {
            return location == InsertLocation.Bottom || location == InsertLocation.BottomAndRearEdge || location == InsertLocation.BottomAndFrontEdge;
        }

        /// <summary>The closed or open face of a channel member.</summary>
        public static bool IsLocationClosedOpenFace(InsertLocation location)
        {
            return location == InsertLocation.ClosedFace || location == InsertLocation.OpenFace;
        }

        /// <summary>A face along the side of the member: the closed, open or a flange face.</summary>
        public static bool IsLocationOnSideFaces(InsertLocation location)
        {
            return IsLocationClosedOpenFace(location) || location == InsertLocation.ExternalFlangeFace || location == InsertLocation.InternalFlangeFace;
        }

        /// <summary>
        /// True only for the four combined face-and-edge locations, so a plain Top or Bottom is not
        /// an edge.
        /// </summary>
        public static bool IsLocationOnEdge(InsertLocation location)
        {
            return location == InsertLocation.TopAndRearEdge || location == InsertLocation.TopAndFrontEdge
                   || location == InsertLocation.BottomAndRearEdge || location == InsertLocation.BottomAndFrontEdge;
        }

        /// <summary>
        /// A front edge may be on the top or the bottom; both rear edges return false.
        /// </summary>
        public static bool IsLocationOnFrontEdge(InsertLocation location)
        {
            return location == InsertLocation.TopAndFrontEdge || location == InsertLocation.BottomAndFrontEdge;
        }

        /// <summary>
        /// A wooden member has no closed or open face: details set there go to its top and bottom
        /// face instead.
        /// </summary>
        public static void FixOpenClosed(VerticalHolesInfo settings, StudType studsType)
        {
            // Null settings or a non-wood configuration leave every location as it was.
            if (settings == null || !settings.IsWoodConfiguration())
            {
                return;
            }
            // Each of the nine member locations is mapped on its own: a header set to ClosedFace
            // becomes Top, while a nogging set to TopAndRearEdge stays as it is.
            settings.BottomInsertLocation = Fixed(settings.BottomInsertLocation);
            settings.TopInsertLocation = Fixed(settings.TopInsertLocation);
            settings.SillInsertLocation = Fixed(settings.SillInsertLocation);
            settings.HeaderInsertLocation = Fixed(settings.HeaderInsertLocation);
            settings.TopSupportHeaderInsertLocation = Fixed(settings.TopSupportHeaderInsertLocation);
            settings.TopCoverInsertLocation = Fixed(settings.TopCoverInsertLocation);
            settings.BottomPadInsertLocation = Fixed(settings.BottomPadInsertLocation);
            settings.AdditionalHorInsertLocation = Fixed(settings.AdditionalHorInsertLocation);
            settings.NoggingInsertLocation = Fixed(settings.NoggingInsertLocation);
        }

        /// <summary>
        /// ClosedFace maps to Top and OpenFace maps to Bottom. Every other value, edges and flange
        /// faces included, passes through unchanged, so applying the mapping twice gives the same
        /// result as applying it once.
        /// </summary>
        private static InsertLocation Fixed(InsertLocation location)
        {
            switch (location)
            {
                case InsertLocation.ClosedFace:
                    return InsertLocation.Top;
                case InsertLocation.OpenFace:
                    return InsertLocation.Bottom;
                default:
                    return location;
            }
        }
    }
}
