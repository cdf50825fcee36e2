namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// Makes custom join items from what older joins held.
    /// </summary>
    public static class MigrateTJoinsToCustom
    {
        /// <summary>
        /// An item as a join holds it by default: one member at the standard position, of the
        /// default type; callers set what the old settings said.
        /// </summary>
        public static CustomJoinItemWithType CreateStandard()
        {
            var item = new CustomJoinItemWithType();
            item.JoinItemDefinition.Position = JoinItemPossition.Standart;
            item.JoinItemDefinition.Count = 1;
            return item;
        }
    }
}
