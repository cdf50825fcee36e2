/*
 * Prism event that passes a selected row's Revit elements from mapping entries to their parent
 * view model.
 */
using Autodesk.Revit.DB;
using Prism.Events;
using System.Collections.Generic;

namespace ZenveFen.CncWood.ExporterConfiguration.ExportConfigMapping
{
    public class ElementsSelectionChangedEvent : PubSubEvent<IEnumerable<Element>>
    {
    }
}
