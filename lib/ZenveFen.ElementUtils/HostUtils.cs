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
    }
}
