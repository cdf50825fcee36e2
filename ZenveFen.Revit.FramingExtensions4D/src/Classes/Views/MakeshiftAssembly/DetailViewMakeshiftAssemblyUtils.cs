/*
 * Finds and names section views that carry a persisted identity tying them to a host element.
 * GroupMakeshiftViewsByHost collects every section view with that schema and groups it by the
 * identity's Uid. GetHostViews then looks up a host's UniqueId in that map, either in a map the
 * caller built once or in a fresh map built on each call. GetDetailViewTypeId supplies the first
 * Detail view family type, and GetDetailViewName builds a view name from configured prefix, token
 * and suffix items.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model;
using ZenveFen.ElementUtils;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    public static class DetailViewMakeshiftAssemblyUtils
    {
        /// <summary>
        /// Passes a blank string and fixed flags to the selection manager and discards the stud
        /// list it outputs.
        /// </summary>
        public static List<WallAndFrames> GetFrameHosts(UIDocument uiDoc)
        {
            return FramedHostObjectSelectionManager
                .GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, out List<StudInfo> _, "", true, true, false, false, false);
        }

        /// <summary>
        /// Views without a persisted identity are skipped. Any exception is swallowed, so the
        /// caller gets whatever was grouped before the failure, possibly an empty map.
        /// </summary>
        public static Dictionary<string, List<ViewSection>> GroupMakeshiftViewsByHost(Document doc)
        {
            var dict = new Dictionary<string, List<ViewSection>>();
            try
            {
                var list = CollectorUtils.GetElementsWithSchema<ViewSection>(doc, MakeshiftAssemblyIdentityPersistance.SchemaGuid);
                foreach (var item in list)
                {
                    MakeshiftAssemblyIdentity identity = MakeshiftAssemblyIdentity.GetPersisted(item);
                    if (identity != null)
                    {
                        // The first view seen for a Uid creates its list and later ones are
                        // appended, so several views can share one host.
                        if (!dict.ContainsKey(identity.Uid))
                        {
                            dict.Add(identity.Uid, new List<ViewSection>() { item });
                        }
                        else
                        {
                            dict[identity.Uid].Add(item);
                        }
                    }
                }
            }
            catch { }
            return dict;
        }

        /// <summary>
        /// A host with no entry, or any exception such as a null map or element, yields an empty
        /// list rather than null.
        /// </summary>
        public static List<View> GetHostViews(Dictionary<string, List<ViewSection>> groupedMakeshiftViews, Element mainElement)
        {
            try
            {
                groupedMakeshiftViews.TryGetValue(mainElement.UniqueId, out List<ViewSection> list);
                if (list == null)
                {
                    list = new List<ViewSection>();
                }
                return list.Cast<View>().ToList();
            }
            catch { }
            return new List<View>();
        }

        /// <summary>
        /// Rebuilds the whole grouping from the document on every call. When looking up many hosts,
        /// build the map once and use the other overload. A null element gives an empty list.
        /// </summary>
        public static List<View> GetHostViews(Element mainElement)
        {
            List<View> list = new List<View>();
            try
            {
                if (mainElement != null)
                {
                    var dict = GroupMakeshiftViewsByHost(mainElement.Document);
                    list = GetHostViews(dict, mainElement);
                }
            }
            catch { }
            return list;
        }

        /// <summary>
        /// Takes the first Detail family type in collector order. If the document has none, the id
        /// -1 is returned, so check it before creating a view.
        /// </summary>
        public static ElementId GetDetailViewTypeId(Document doc)
        {
            ElementId viewTypeId = new ElementId(-1);
            var list = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).ToElements();
            foreach (var item in list)
            {
                var type = item as ViewFamilyType;
                if (type != null && type.ViewFamily == ViewFamily.Detail)
                {
                    viewTypeId = item.Id;
                    break;
                }
            }
            return viewTypeId;
        }

        /// <summary>
        /// Concatenates each selected item's prefix, token value and suffix in order. For example,
        /// the items ("", HostMark, "-") and ("", ViewName, "") with mark "W1" and view name "Sec"
        /// give "W1-Sec".
        /// </summary>
        internal static string GetDetailViewName(DetailViewNameModel detailViewNameSettings, Element mainElement, Element assembly, string viewName)
        {
            string result = "";
            try
            {
                if (detailViewNameSettings != null && detailViewNameSettings.SelectedItems != null)
                {
                    foreach (var arg in detailViewNameSettings.SelectedItems)
                    {
                        result += arg.Prefix;
                        switch (arg.Parameter)
                        {
                            case DetailViewNameParameterItemType.HostMark:
                                result += mainElement.GetMark();
                                break;
                            case DetailViewNameParameterItemType.AssemblyName:
                                // This break leaves only the switch, so the loop still appends the
                                // item's suffix.
                                if (assembly == null) break;
                                result += assembly.Name;
                                break;
                            case DetailViewNameParameterItemType.AssemblyMark:
                                // GetMark gives "" for a missing assembly, so, as with
                                // AssemblyName, the token is left out but its prefix and suffix
                                // are still appended.
                                result += assembly.GetMark();
                                break;
                            case DetailViewNameParameterItemType.ViewName:
                                result += viewName;
                                break;
                            default:
                                break;
                        }
                        result += arg.Suffix;
                    }
                }
            }
            catch { }
            // Missing settings, blank parts, or an exception before any text was added all fall
            // back to the host mark plus an underscore, for example "W1_". An exception after some
            // text was added keeps that partial name.
            if (string.IsNullOrWhiteSpace(result))
            {
                result = mainElement.GetMark() + "_";
            }
            return result;
        }
    }
}
