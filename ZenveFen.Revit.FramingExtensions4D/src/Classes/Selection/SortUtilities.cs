/*
 * Extension methods that reorder lists of hosts, elements and assembly info by level elevation
 * with element id as the tie-breaker, or by host mark. Sorting builds a new list rather than
 * reordering the input in place. If any key lookup throws, the exception is swallowed and the list
 * comes back as it was passed.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public static class SortUtilities
    {
        public static List<WallAndFrames> SortByLevelAndId(this List<WallAndFrames> selectedFrameHosts)
        {
            try
            {
                // Null, empty and one-item lists are returned as passed, without sorting.
                if (!ZenveFen.Utilities.CollectionUtils.IsNullOrEmptyIList(selectedFrameHosts) && selectedFrameHosts.Count > 1)
                {
                    // Lower levels come first, and hosts on the same level follow ascending
                    // integer id: for example, ids 512 and 300 at elevation 0 come out as 300,
                    // then 512.
                    selectedFrameHosts = selectedFrameHosts.OrderBy(x => x.FrameHost.DirectFrameHost.Level().Elevation).ThenBy(y => y.FrameHost.DirectFrameHost.Id.IntegerValue).ToList();
                }
            }
            catch { }
            return selectedFrameHosts;
        }

        public static List<WallAndFrames> SortByFrameHostMark(List<WallAndFrames> selectedFrameHosts)
        {
            try
            {
                if (!ZenveFen.Utilities.CollectionUtils.IsNullOrEmptyIList(selectedFrameHosts) && selectedFrameHosts.Count > 1)
                {
                    selectedFrameHosts = selectedFrameHosts.OrderBy(x => x.FrameHost.DirectFrameHost.GetMark()).ToList();
                }
            }
            catch { }
            return selectedFrameHosts;
        }

        public static List<T> SortByLevelAndId<T>(this List<T> elements) where T : Element
        {
            try
            {
                // This overload has no null or count check, so a null list throws inside the try
                // and is returned as null.
                elements = elements.OrderBy(x => x.GetLevel().Elevation).ThenBy(y => y.Id.IntegerValue).ToList();
            }
            catch { }
            return elements;
        }

        public static List<FramingHost> SortByLevelAndId(this List<FramingHost> elements)
        {
            try
            {
                elements = elements.OrderBy(x => x.DirectFrameHost.GetLevel().Elevation).ThenBy(y => y.DirectFrameHost.Id.IntegerValue).ToList();
            }
            catch { }
            return elements;
        }

        public static List<MultiHostAssemblyInstanceInfo> SortByLevelAndId(this List<MultiHostAssemblyInstanceInfo> assemblies)
        {
            try
            {
                // The null-conditional turns a missing level into a null key, and null keys sort
                // before any elevation, so assemblies without a level come first.
                assemblies = assemblies.OrderBy(x =>  x.Assembly.Level()?.Elevation).ThenBy(y => y.Assembly.Id.IntegerValue).ToList();
            }
            catch { }
            return assemblies;
        }
    }
}
