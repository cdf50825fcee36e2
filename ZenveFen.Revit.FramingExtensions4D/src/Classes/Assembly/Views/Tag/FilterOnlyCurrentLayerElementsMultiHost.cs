/*
 * Combines per-host layer filters so that an element passes if it lies on the viewed layer of any
 * host. One filter is built for each host, all using the same view. A null host list produces no
 * filters, and Passes then returns false.
 */
using Autodesk.Revit.DB;

using System.Linq;
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Tag
{
    public class FilterOnlyCurrentLayerElementsMultiHost
    {
        private readonly List<FilterOnlyCurrentLayerElements> _filters;

        public FilterOnlyCurrentLayerElementsMultiHost(List<WallAndFrames> hostsAndFrames, View v,
            AssemblyViewConfigItem config)
        {
            _filters = new List<FilterOnlyCurrentLayerElements>();

            if (hostsAndFrames != null)
            {
                foreach (var hf in hostsAndFrames)
                {
                    _filters.Add(new FilterOnlyCurrentLayerElements(hf, v, config));
                }
            }
        }

        public bool Passes(Element element)
        {
            try
            {
                // Stops at the first host filter that accepts the element. An exception here also
                // counts as passing.
                return _filters.Any(x=>x.Passes(element));
            }
            catch
            {
            }

            return true;
        }
    }
}
