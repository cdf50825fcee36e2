using System.Collections.Generic;
using System.Windows;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportReport
{
    /// <summary>
    /// Collects, while frames are checked for the CNC export, an entry per member that the export
    /// would leave out; the report shows them and lets the user go on without them or stop.
    /// </summary>
    public static class FrameCncExportLogger
    {
        public static List<CncExportLogItem> LogItems { get; private set; } = new List<CncExportLogItem>();

        /// <summary>Starts a check: the entries of the last one are dropped.</summary>
        public static void Init()
        {
            LogItems = new List<CncExportLogItem>();
        }

        public static void Log(CncExportLogItem item)
        {
            LogItems.Add(item);
        }

        /// <summary>
        /// Shows the entries with the frame counts; continueVisibility shows or hides the button
        /// that goes on without the logged members. The button pressed is left in
        /// CncExportLogMainView.DResult. True when the report was shown.
        /// </summary>
        public static bool ShowReport(int totalFramesCount, int validFramesCount, int invalidFramesCount, Visibility continueVisibility)
        {
            using (var view = new CncExportLogMainView(LogItems, totalFramesCount, validFramesCount, invalidFramesCount,
                       continueVisibility == Visibility.Visible))
            {
                view.ShowDialog();
            }
            return true;
        }
    }
}
