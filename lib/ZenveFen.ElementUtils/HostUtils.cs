using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static class HostUtils
    {
        /// <summary>
        /// The element that hosts a family instance; null for any other element and for an
        /// instance without a host.
        /// </summary>
        public static Element GetHost(this Element element)
        {
            return (element as FamilyInstance)?.Host;
        }

        /// <summary>
        /// The element that hosts a family instance or that an opening is cut in; null for any
        /// other element.
        /// </summary>
        public static Element GetHostElement(this Element element)
        {
            return (element as FamilyInstance)?.Host ?? (element as Opening)?.Host;
        }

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
