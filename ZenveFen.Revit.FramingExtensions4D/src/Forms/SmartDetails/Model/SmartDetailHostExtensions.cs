using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public static class SmartDetailHostExtensions
    {
        /// <summary>
        /// The element as a smart details host, with what it keeps of its inserted details.
        /// </summary>
        public static SmartDetailHost GetPersisteDetailHost(this Element host) => IHInfo.GetPersisteDetailHost(host);
    }
}
