using ZenveFen.ElementUtils.ReflectionUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Frames saved before joined openings had kings and trimmers of their own kept those of the
    /// outer sides on the openings at the two ends. This gives each joined opening its own: where
    /// one is missing, the joined opening takes that of the opening at that end (the same
    /// members, so the studs already in the model stay theirs). Joined openings that have their
    /// own are left as they are, so running it again changes nothing.
    /// </summary>
    public static class JoinedOpeningSideMembersMigration
    {
        public static void MigrateKingsTrimmersToOwnFromMostSideOpenings(this TotalFrame frame)
        {
            if (frame?.FrameOpenings == null)
            {
                return;
            }
            foreach (var opening in frame.FrameOpenings)
            {
                try
                {
                    if (opening != null && opening.IsJoinedOpening())
                    {
                        Migrate(opening.JoinedOpening);
                    }
                }
                catch
                {
                    // ignored: the next opening is tried
                }
            }
        }

        /// <summary>Fills the joined opening's missing outer kings and trimmers from its end openings.</summary>
        public static void Migrate(JoinedFrameOpening joined)
        {
            if (joined == null)
            {
                return;
            }
            var left = joined.GetMostLeftOpening();
            var right = joined.GetMostRightOpening();
            if (joined.LeftKingManager == null && left?.KingStudsManager != null)
            {
                joined.LeftKingManager = ToCustomBlockKings(left);
            }
            if (joined.RightKingManager == null && right?.KingStudsManager != null)
            {
                joined.RightKingManager = ToCustomBlockKings(right);
            }
            if (joined.LeftTrimmerManager == null && left?.TrimmerStudsManager != null)
            {
                joined.LeftTrimmerManager = left.TrimmerStudsManager;
            }
            if (joined.RightTrimmerManager == null && right?.TrimmerStudsManager != null)
            {
                joined.RightTrimmerManager = right.TrimmerStudsManager;
            }
        }

        /// <summary>
        /// The opening's kings as kings with a custom type: the manager itself when it already is
        /// one, else a copy of it carrying the opening's custom king type.
        /// </summary>
        private static KingStudManagerWithCustomBlock ToCustomBlockKings(FrameOpening opening)
        {
            if (opening.KingStudsManager is KingStudManagerWithCustomBlock withBlock)
            {
                return withBlock;
            }
            var result = new KingStudManagerWithCustomBlock();
            opening.KingStudsManager.CopyBaseClassValuesToDerivedClass(result);
            result.CustomKingType = opening.OpeningSettings?.CustomKingType ?? new CustomKingType();
            return result;
        }
    }
}
