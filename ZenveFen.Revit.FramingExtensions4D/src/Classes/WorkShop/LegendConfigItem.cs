using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The legends of the project, which a sheet configuration places on its sheets.
    /// </summary>
    public static class LegendConfigItem
    {
        public static List<VM.ElementAndIdAndName> GetAllLegendsInProject(Document doc, bool addNone = true)
        {
            // As for the other templates, the cache key is fixed; doc and addNone matter only when
            // the list is made.
            return Cache.GlobalCache.CacheManager.Get<List<VM.ElementAndIdAndName>>(WorkshopCache.AllLegendsViewTemplatesKey, () => GetAllLegendsInProjectInner(doc, addNone));
        }

        private static List<VM.ElementAndIdAndName> GetAllLegendsInProjectInner(Document doc, bool addNone)
        {
            var legends = new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .Where(x => x.ViewType == ViewType.Legend && !x.IsTemplate)
                .Select(x => new VM.ElementAndIdAndName(x, x.Id, x.Name)).ToList();
            if (addNone)
            {
                legends.Add(new VM.ElementAndIdAndName(null, ElementId.InvalidElementId, Localization.GetString("globalCaptionNoTemplate", "-- No Template --")));
            }

            return legends.OrderBy(x => x.Name).ToList();
        }
    }
}
