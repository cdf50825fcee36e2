/*
 * Returns the active schedule view as the only export source, after checking that it is a schedule
 * and that the injected selection filter accepts at least one of its elements. Callers get a list
 * of zero or one view and must handle the empty case themselves.
 */
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Utilities;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

using System.Collections.Generic;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;

namespace ZenveFen.CncWood.Service.Frame.CncFrameDataProvider
{
    public class ScheduleViewDataProvider : ICncFrameDataProvider<View>
    {
        /// <summary>
        /// Decides which scheduled elements count as exportable; it is set once by the constructor
        /// and read only in Provide.
        /// </summary>
        private ISelectionFilter _scheduleElementsFilter;
        public ScheduleViewDataProvider (ISelectionFilter scheduleElementsFilter) 
        {
            _scheduleElementsFilter = scheduleElementsFilter;
        }
        /// <summary>
        /// Yields the active view only when it is a schedule with at least one element the filter
        /// allows. Otherwise it yields an empty list, with a message unless the schedule has no
        /// elements at all.
        /// </summary>
        public List<View> Provide(DocumentContainer docH)
        {
            List<View> result = new List<View>();
            if (docH.Doc.ActiveView.ViewType == ViewType.Schedule)
            {
                List<Element> scheduledElements = CollectorUtils.GetElementsOfView(docH.Doc.ActiveView);

                if (!scheduledElements.IsNullOrEmptyIList())
                {
                    // The filtered list serves only to test whether any element passes; the view
                    // itself, not these elements, is returned.
                    scheduledElements.RemoveAll(x => !_scheduleElementsFilter.AllowElement(x));
                    if (scheduledElements.IsNullOrEmptyIList())
                    {
                        Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(Ac.Mui.Localization.GetString("messageScheduleDoesNotContainStructuralFramingElements"), MessageBoxIcon.Information, true, false);
                    }
                    else
                        result.Add(docH.Doc.ActiveView);
                }
            }
            else
            {
                Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(Ac.Mui.Localization.GetString("messageNotAScheduleViewForFunction"), MessageBoxIcon.Information, true, false);
            }

            return result;
        }
    }
}
