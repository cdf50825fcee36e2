/*
 * Two predicates on PartMergeType: merging is enabled for any value other than the enum's default,
 * and migration is required only for Invalid.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Merge
{
    public static class PartMergeTypeExtensions
    {
        public static bool IsMergeEnabled(this PartMergeType mergeType)
        {
            return mergeType != default(PartMergeType);
        }

        public static bool IsMigrationRequired(this PartMergeType mergeType)
        {
            return mergeType == PartMergeType.Invalid;
        }
    }
}
