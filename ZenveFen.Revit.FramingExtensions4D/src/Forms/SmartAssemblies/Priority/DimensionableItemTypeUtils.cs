namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    public static class DimensionableItemTypeUtils
    {
        /// <summary>
        /// Whether the items are openings or closed-loop holes, the items measured by their sides.
        /// </summary>
        public static bool IsOpeningOrClosedLoopHole(DimensionableItemType itemType)
        {
            return itemType == DimensionableItemType.Openings || itemType == DimensionableItemType.ClosedLoopHoles;
        }
    }
}
