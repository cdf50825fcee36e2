using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    /// <summary>
    /// An element that smart details are placed on, with what it keeps of the details already
    /// inserted on it.
    /// </summary>
    public class SmartDetailHost
    {
        public Element Host { get; set; }

        public IHInfo HostInfo { get; set; }
    }
}
