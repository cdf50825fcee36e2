/*
 * Runs a numbering setup in two phases. First each selected sorting type runs in list order, and a
 * cancelled sort stops everything. Then, for framing, connections, frame hosts and parts in that
 * order, each selected sort-mark configuration runs on that category's elements. Elements come
 * from the frames cache, except connections, which are collected from the whole project. A null
 * setup gives Failed; a run that finishes gives Succeeded.
 */
using System.Collections.Generic;
using System.Linq;
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort.SortMarkers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    /// <summary>
    /// Runs a numbering setup on the frames that the cache holds: the framing sort and the
    /// connections sort that it selects, then each sort-mark configuration that it selects for
    /// framing members, connections, frame hosts and parts.
    /// </summary>
    public class SortFrameElementsBySortMarkConfig
    {
        private readonly NumberingSetupConfiguration _config;
        private readonly Document _doc;
        private readonly string _libraryPath;
        private readonly string _progressCaption;
        private readonly NumberingSetupFramesCache _cache;

        public SortFrameElementsBySortMarkConfig(NumberingSetupConfiguration config, Document doc, string libraryPath,
            string progressCaption, NumberingSetupFramesCache cache)
        {
            _config = config;
            _doc = doc;
            _libraryPath = libraryPath;
            _progressCaption = progressCaption;
            _cache = cache;
        }

        public Result ProccessAllFrames()
        {
            // Failed is returned only for a missing setup. Results from the sorts and sort markers
            // below never turn into Failed.
            if (_config == null)
            {
                return Result.Failed;
            }
            foreach (var type in _config.SortAndNumbering.Items.Where(x => x.IsSelected).Select(x => x.Item))
            {
                // Only Cancelled stops the run; any other result lets the next selected type go
                // ahead.
                if (RunSort(type) == Result.Cancelled)
                {
                    return Result.Cancelled;
                }
            }

            // The list order sets the run order. The frame host category is read from GLOBAL_STATE
            // each time the method runs.
            var bySortMarkConfigs = new List<KeyValuePair<SortElementsBySortMarkConfiguration, BuiltInCategory>>
            {
                new KeyValuePair<SortElementsBySortMarkConfiguration, BuiltInCategory>(_config.SortStrFamings, BuiltInCategory.OST_StructuralFraming),
                new KeyValuePair<SortElementsBySortMarkConfiguration, BuiltInCategory>(_config.SortStrConnections, BuiltInCategory.OST_StructConnections),
                new KeyValuePair<SortElementsBySortMarkConfiguration, BuiltInCategory>(_config.SortFrameHosts, GLOBAL_STATE.GetBuiltinCategoryOfTool()),
                new KeyValuePair<SortElementsBySortMarkConfiguration, BuiltInCategory>(_config.SortParts, BuiltInCategory.OST_Parts),
            };
            foreach (var pair in bySortMarkConfigs)
            {
                foreach (var smConfig in GetSelectedSmConfigs(pair.Key, pair.Value))
                {
                    // Cancelling is checked before each configuration, and only while a progress
                    // bar is shown.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                    // Elements are fetched again for every configuration, so project connections
                    // are collected once per connection configuration.
                    new FrameElementsSortMarkerBySmConfig(smConfig, pair.Value, _doc, _progressCaption).SortMark(GetElements(pair.Value));
                }
            }
            return Result.Succeeded;
        }

        private Result RunSort(SortAndNumberingType type)
        {
            switch (type)
            {
                case SortAndNumberingType.SortStrFramingById:
                    return SortFraming(FrameElementsSortMarker.GetStrFamingByIdSortMarker(_doc, _libraryPath, _progressCaption));
                case SortAndNumberingType.SortStrFramingByWallMark:
                    return SortFraming(FrameElementsSortMarker.GetStrFamingByMarkSortMarker(_doc, _libraryPath, _progressCaption));
                case SortAndNumberingType.SortStrFramingByAssemblyName:
                    return SortFraming(FrameElementsSortMarker.GetStrFamingByAssemblyNameSortMarker(_doc, _libraryPath, _progressCaption));
                case SortAndNumberingType.SortStrConnectionsByMark:
                    return FrameElementsSortMarker.GetStrConnectionsByMarkSortMarker(_doc, _libraryPath, _progressCaption).SortMark();
                // Types without a case do nothing and count as success.
                default:
                    return Result.Succeeded;
            }
        }

        private Result SortFraming(FrameElementsSortMarker sortMarker)
        {
            // Each framing sort gets the cache's parts by host, elements by host and a new list of
            // all frame elements.
            return sortMarker.SortMarkWithProgress(_cache.AllFramesPartsByHost, _cache.AllFramesElementsByHost, _cache.AllFrameElementsInProject.ToList());
        }

        /// <summary>The elements of the category that the cache holds (the project's details for connections).</summary>
        private List<Element> GetElements(BuiltInCategory category)
        {
            switch (category)
            {
                case BuiltInCategory.OST_StructuralFraming:
                    return _cache.AllFrameElementsInProject.Where(x => x.IsElementOfCategory(category)).ToList();
                case BuiltInCategory.OST_StructConnections:
                    return new ProjectDetailsCollector().GetAllProjectDetails(_doc).ToList();
                case BuiltInCategory.OST_Parts:
                    // The parts of all hosts, taken from the second value of each cached pair, are
                    // joined into one list.
                    return _cache.AllFramesPartsByHost.SelectMany(x => x.Item2).Cast<Element>().ToList();
                default:
                    // Frame hosts include those that have not been framed.
                    return _cache.AllFrameHostsInProjectEvenNotFramed.ToList();
            }
        }

        /// <summary>
        /// The sort-mark configurations of the category that the setup selects, read from the setup's
        /// sort-mark folder, found by id, else by name.
        /// </summary>
        private List<SMConfig> GetSelectedSmConfigs(SortElementsBySortMarkConfiguration sortConfiguration, BuiltInCategory category)
        {
            // Items with the id "-1" are never looked up.
            var selected = sortConfiguration.Items.Where(x => x.IsSelected && x.Item.Id != "-1").ToList();
            // With nothing selected, the sort-mark folder is not read.
            if (selected.Count == 0)
            {
                return new List<SMConfig>();
            }
            // The repository is built anew on each call, for the category's Revit category.
            var configurations = new SMConfigRepository(_config.LinkToSortMark.GetPath(), Category.GetCategory(_doc, category), "", false, true, SmConfigType.SmForFoundation)
                .Configurations.Select(x => x.Item).Where(x => x != null).ToList();
            // A configuration is matched by its GUID first, then by name, and a selection with no
            // match is dropped. Example: with selections (id g1) and (id g2, name N), the first is
            // found by g1, and the second by N only if no configuration has g2.
            return selected
                .Select(s => configurations.FirstOrDefault(c => c.ConfigurationGUID == s.Item.Id) ?? configurations.FirstOrDefault(c => c.ConfigurationName == s.Item.Name))
                .Where(c => c != null)
                .ToList();
        }
    }
}
