using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.GravityPoint;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    /// <summary>
    /// The views of frame assemblies: which view stands for a configured one (the same kind of view
    /// of the same layer), and the gravity point in them.
    /// </summary>
    public static class FramingAssemblyUtils
    {
        /// <summary>The view of the list that the configuration item stands for; null when none does.</summary>
        public static View FindFramingViewEqualToConfig(List<View> views, AssemblyViewConfigItem configItem)
        {
            return views?.Find(v => UniqueComparer.IsEqual(configItem, v));
        }

        /// <summary>The view of the list that stands for the same view as the one given (kind, layer, template and number); null when none does.</summary>
        public static T FindFramingViewEqualToView<T>(List<T> views, T view) where T : View
        {
            var info = AssemblyViewInfo.GetPersisted(view);
            return views?.Find(v => UniqueComparer.IsEqualFraming(info, AssemblyViewInfo.GetPersisted(v), view, v));
        }

        /// <summary>
        /// Shows the assembly's gravity point in its views when the configuration inserts one, and
        /// hides it otherwise.
        /// </summary>
        public static void SetGravityPointVisibility(AssemblyInstance assembly, AssemblyViewConfig config, List<View> views)
        {
            var gravityPoints = assembly.GetMembers().Where(GravityPointManager.IsElementPelreLiaGravityPoint).Select(e => e.Id).ToList();
            if (gravityPoints.Count == 0 || views == null)
            {
                return;
            }
            foreach (var view in views.Where(v => v != null && !(v is ViewSheet) && !(v is ViewSchedule) && !v.IsTemplate))
            {
                if (config?.InsertGravityPoint == true)
                {
                    view.UnhideElements(gravityPoints);
                }
                else
                {
                    view.HideElements(gravityPoints);
                }
            }
        }
    }
}
