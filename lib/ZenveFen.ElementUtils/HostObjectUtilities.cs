using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static class HostObjectUtilities
    {
        /// <summary>
        /// The direction a wall's exterior faces; null for a host that is not a wall.
        /// </summary>
        public static XYZ GetHostObjectNormal(this HostObject host)
        {
            return (host as Wall)?.Orientation;
        }

        /// <summary>
        /// The type (wall, floor or roof type) of the host; null when it has none.
        /// </summary>
        public static HostObjAttributes GetHostObjectType(this HostObject host)
        {
            return host?.Document?.GetElement(host.GetTypeId()) as HostObjAttributes;
        }
    }
}
