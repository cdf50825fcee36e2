using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    /// <summary>
    /// Hides, in the views of assemblies, what a view is not meant to show: the elements of the
    /// layers it does not show, and the other views' section marks. Hiding needs an open transaction.
    /// </summary>
    public static class ViewSectionHidingUtils
    {
        public static void HideViewsInAllAssemblyViews(Document doc, List<ElementId> assemblyIds, AssemblyViewConfig assemblyConfig,
            IAssemblyViewLayerElementVisibility visibility)
        {
            List<View> views = new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .Where(v => assemblyIds.Contains(v.AssociatedAssemblyInstanceId)).ToList();
            HideViewsInAllAssemblyViews(assemblyConfig, doc, views, visibility);
        }

        /// <summary>Hides in each view the elements of the layers that the item it was made by does not show.</summary>
        public static void HideViewsInAllAssemblyViews<T>(AssemblyViewConfig assemblyConfig, Document doc, List<T> views,
            IAssemblyViewLayerElementVisibility visibility) where T : View
        {
            foreach (T view in views)
            {
                AssemblyViewConfigItem item = assemblyConfig.GetViewParameters(view);
                if (item == null) continue;
                List<ElementId> ids = visibility.GetElementsToHide(item).Where(e => e != null && e.Id != view.Id).Select(e => e.Id).ToList();
                if (ids.Any()) view.HideElements(ids);
            }
        }

        /// <summary>Hides in each view the marks of the other sections and elevations.</summary>
        public static void HideViewsInViews<T>(List<T> views, AssemblyViewConfig assemblyConfig) where T : View
        {
            foreach (T view in views)
            {
                List<ElementId> others = views.Where(v => v.Id != view.Id && v is ViewSection).Select(v => v.Id).ToList();
                if (others.Any()) view.HideElements(others);
            }
        }
    }
}
