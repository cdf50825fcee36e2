using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// How families are hosted.
    /// </summary>
    public static class HostUtils
    {
        /// <summary>
        /// What the family of the type is hosted by, as the family says; None when it does not say.
        /// </summary>
        public static FamilyHostingBehavior GetFamilyHostingBehavior(this FamilySymbol symbol)
        {
            Parameter parameter = symbol.Family.get_Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
            return parameter == null ? FamilyHostingBehavior.None : (FamilyHostingBehavior)parameter.AsInteger();
        }
    }
}
