namespace ZenveFen.Revit.FramingExtensions4D.Classes.Bounding
{
    public static class ElementIntersectsBoundingBoxResolveTypeUtils
    {
        /// <summary>
        /// The choices that the settings offer: delete, move or leave in place. None (shown as
        /// Move) and IgnoreAll are not offered.
        /// </summary>
        public static bool IsSupportedEnumForDeleteStud(ElementIntersectsBoundingBoxResolveType resolveType)
        {
            return resolveType == ElementIntersectsBoundingBoxResolveType.Delete
                   || resolveType == ElementIntersectsBoundingBoxResolveType.Move
                   || resolveType == ElementIntersectsBoundingBoxResolveType.NoneForReal;
        }

        /// <summary>The same choices for the studs that vertical noggings meet.</summary>
        public static bool IsSupportedEnumForDeleteStudInVerticalNoggings(this ElementIntersectsBoundingBoxResolveType resolveType)
        {
            return IsSupportedEnumForDeleteStud(resolveType);
        }
    }
}
