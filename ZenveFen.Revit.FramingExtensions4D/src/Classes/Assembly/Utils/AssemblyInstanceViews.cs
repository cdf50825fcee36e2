using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    /// <summary>
    /// The views of an assembly by kind: its section A views, its section B views and its plan
    /// views (as their persisted kind tells).
    /// </summary>
    public class AssemblyInstanceViews
    {
        public AssemblyInstanceViews(List<View> assemblyViews)
        {
            var views = (assemblyViews ?? new List<View>()).Where(v => v != null).ToList();
            ViewSectionA = Of(views, RevitAssemblyViewType.DetailSectionA, RevitAssemblyViewType.DetailSectionABack);
            ViewSectionB = Of(views, RevitAssemblyViewType.DetailSectionB, RevitAssemblyViewType.DetailSectionBRight);
            ElevationPlan = Of(views, RevitAssemblyViewType.PlanDetail, RevitAssemblyViewType.PlanDetailUp);
        }

        public List<View> ViewSectionA { get; }

        public List<View> ViewSectionB { get; }

        public List<View> ElevationPlan { get; }

        private static List<View> Of(List<View> views, params RevitAssemblyViewType[] kinds)
        {
            return views.Where(v => kinds.Contains(AssemblyViewConfigItem.GetViewType(v))).ToList();
        }
    }
}
