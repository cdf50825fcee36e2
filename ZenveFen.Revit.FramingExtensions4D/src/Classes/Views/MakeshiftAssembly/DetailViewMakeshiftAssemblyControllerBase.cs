/*
 * Finds and tags the section views that belong to a host element in a Revit document. Views are
 * grouped by host on first use, and each lookup or tag uses either the given host or an override
 * element set beforehand through SetMainElementForLinkBetweenViewAndElement. Setting that override
 * lets several elements share one set of views.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Debug = System.Diagnostics.Debug;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    public class DetailViewMakeshiftAssemblyControllerBase
    {
        protected readonly UIDocument UiDoc;

        private Dictionary<string, List<ViewSection>> _groupedMakeshiftViews;
        protected Dictionary<string, List<ViewSection>> GroupedMakeshiftViews
        {
            get
            {
                // The grouping is built on first access and then reused for the controller's
                // lifetime, because nothing here rebuilds it.
                if (_groupedMakeshiftViews == null)
                {
                    _groupedMakeshiftViews = DetailViewMakeshiftAssemblyUtils.GroupMakeshiftViewsByHost(UiDoc.Document);
                }
                return _groupedMakeshiftViews;
            }
        }

        protected Element ElementForPersistance;

        public DetailViewMakeshiftAssemblyControllerBase(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
        }

        public void SetMainElementForLinkBetweenViewAndElement(Element elementForPersistance)
        {
            ElementForPersistance = elementForPersistance;
        }

        public List<View> GetAllViewsOfHost(Element host, bool useThisHost = false)
        {
            // The override element wins unless useThisHost is true, so a caller can still query
            // the passed host directly.
            if (ElementForPersistance != null && !useThisHost)
            {
                return DetailViewMakeshiftAssemblyUtils.GetHostViews(GroupedMakeshiftViews, ElementForPersistance);
            }
            return DetailViewMakeshiftAssemblyUtils.GetHostViews(GroupedMakeshiftViews, host);
        }

        protected void PersistLinkBetweenViewAndElement(Element host, ViewSection section)
        {
            // Tags the section with the UniqueId of the override element if one is set, and
            // otherwise with the host's, which is the same choice GetAllViewsOfHost makes by
            // default.
            if (ElementForPersistance != null)
            {
                new MakeshiftAssemblyIdentity(ElementForPersistance.UniqueId).PersistOn(section);
            }
            else
            {
                new MakeshiftAssemblyIdentity(host.UniqueId).PersistOn(section);
            }
        }
    }
}
