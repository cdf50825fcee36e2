namespace ZenveFen.Revit.Extentions.MEP.Common
{
    /// <summary>
    /// Hangers of MEP elements: the parameters of hanger families.
    /// </summary>
    public static class HangersManager
    {
        /// <summary>
        /// The hanger family's angle parameter: how far its connection is turned from standing
        /// square to the element that it carries.
        /// </summary>
        public const string ConnectionRotated_ParameterName = "Connection Rotated";
    }
}
