/*
 * Sort marks the given detail elements with one sort-mark XML file from the library folder. The
 * factory builds that single path, and SortMark shows a progress bar while
 * SortMarkHellper.SortMarkByXml does the work. The bar is hidden in a finally block, so it also
 * closes when the sort throws.
 */
using System.Collections.Generic;
using System.IO;
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    /// <summary>
    /// Sort marks the details of frames (the structural connections) with the connections'
    /// configuration of the component library.
    /// </summary>
    public class FrameDetailsSortMarker
    {
        private readonly Document _doc;
        private readonly List<Element> _details;
        private readonly List<string> _xmlPaths;
        private readonly string _progressCaption;

        private FrameDetailsSortMarker(Document doc, List<Element> details, List<string> xmlPaths, string progressCaption)
        {
            _doc = doc;
            _details = details;
            _xmlPaths = xmlPaths;
            _progressCaption = progressCaption;
        }

        public static FrameDetailsSortMarker GetFrameDetailsSortMarker(Document doc, List<Element> details, string libraryPath, string progressCaption)
        {
            return new FrameDetailsSortMarker(doc, details,
                new List<string> { Path.Combine(libraryPath, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Connections-FM SortMark.xml") },
                progressCaption);
        }

        public Result SortMark()
        {
            try
            {
                Progress.Show(_progressCaption, true);
                return SortMarkHellper.SortMarkByXml(_doc, _xmlPaths, _details);
            }
            finally
            {
                // The bar is hidden only when it is still shown at the end.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }
        }
    }
}
