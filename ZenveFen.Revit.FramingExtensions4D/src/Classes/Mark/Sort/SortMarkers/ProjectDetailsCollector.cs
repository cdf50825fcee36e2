/*
 * Finds structural connection instances in a document whose instance or type "Framing" parameter
 * matches the frame host string from GLOBAL_STATE.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using static ZenveFen.Revit.FramingExtensions4D.GLOBAL_STATE;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort.SortMarkers
{
    public class ProjectDetailsCollector
    {
        /// <summary>
        /// Read once when the collector is created.
        /// </summary>
        readonly string _frameHostString = GetToolFrameHostString();

        public IEnumerable<Element> GetAllProjectDetails(Document doc)
        {
            // Where is deferred, so the filter runs only when the result is enumerated.
            return new FilteredElementCollector(doc)
                .OfCategory(BuiltInCategory.OST_StructConnections)
                .WhereElementIsNotElementType()
                .Where(IsDetailPassingFilterForSortMark);
        }

        public bool IsDetailPassingFilterForSortMark(Element detail)
        {
            return detail.GetParameterValueString("Framing") == _frameHostString ||
                   detail.GetTypeParameterValueString("Framing") == _frameHostString;
        }
    }
}
