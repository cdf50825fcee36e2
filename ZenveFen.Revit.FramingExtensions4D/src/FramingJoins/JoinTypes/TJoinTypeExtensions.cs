namespace ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    public static class TJoinTypeExtensions
    {
        /// <summary>
        /// Whether the T join takes its studs from a custom joint.
        /// </summary>
        public static bool IsCustomJoin(this TJoinType joinType)
        {
            return joinType == TJoinType._CustomJoin;
        }
    }
}
