using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>
    /// Deletes the detail views of makeshift assemblies that no longer have their element, and
    /// those of an assembly taken apart and of its elements.
    /// </summary>
    public class DetailViewMakeshiftAssemblyPurger
    {
        private readonly Document _doc;

        public DetailViewMakeshiftAssemblyPurger(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Deletes the grouped views whose element is gone; with removeFromGroups, their groups
        /// are dropped too; with regenerate, the document is regenerated after.
        /// </summary>
        public void PurgeViewsWithNoHost(Dictionary<string, List<ViewSection>> groupedViews, bool removeFromGroups, bool regenerate)
        {
            var orphans = groupedViews.Keys.Where(uid => _doc.GetElement(uid) == null).ToList();
            DocumentUtils.Delete(orphans.SelectMany(uid => groupedViews[uid]), _doc);
            if (removeFromGroups)
            {
                orphans.ForEach(uid => groupedViews.Remove(uid));
            }
            if (regenerate)
            {
                _doc.RegenerateDocument();
            }
        }

        /// <summary>
        /// Deletes the views made for the assembly and for its elements, and the views whose element
        /// is gone.
        /// </summary>
        public void PurgeFreeViewsOfHostAndOtherViewsWithoutHost(AssemblyInstance assembly)
        {
            var groupedViews = DetailViewMakeshiftAssemblyUtils.GroupMakeshiftViewsByHost(_doc);
            if (assembly != null)
            {
                var members = assembly.GetMemberIds().Select(_doc.GetElement).Where(e => e != null).Select(e => e.UniqueId).ToList();
                // The assembly's own free detail views are linked to it (MultiAssemblyPlusFreeDetailViewsManager).
                members.Add(assembly.UniqueId);
                DocumentUtils.Delete(members.Where(groupedViews.ContainsKey).SelectMany(uid => groupedViews[uid]), _doc);
                members.ForEach(uid => groupedViews.Remove(uid));
            }
            PurgeViewsWithNoHost(groupedViews, true, false);
        }
    }
}
