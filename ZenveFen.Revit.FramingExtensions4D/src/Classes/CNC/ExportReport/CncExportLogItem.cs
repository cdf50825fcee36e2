using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportReport
{
    /// <summary>
    /// One entry of the CNC export report: a member (or the frame's host itself) that the export
    /// leaves out or warns about, with the frame's host and the reason.
    /// </summary>
    public class CncExportLogItem
    {
        public CncExportLogItem(Element host, Element element)
        {
            Host = host;
            Element = element;
        }

        public Element Host { get; }

        public Element Element { get; }

        public string Message { get; set; } = string.Empty;
    }
}
