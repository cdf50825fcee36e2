using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    /// <summary>
    /// What a sheet holds: its views with their viewports, its schedules and its title block, and
    /// the boxes the sheet layout is measured by.
    /// </summary>
    public static class SheetUtilities
    {
        /// <summary>The views placed on the sheet through viewports, in the order they were placed.</summary>
        public static List<View> GetViewsOnSheet(this ViewSheet sheet)
        {
            if (sheet?.Document == null)
            {
                return new List<View>();
            }
            return sheet.GetAllViewports()
                .Select(id => sheet.Document.GetElement(id) as Viewport)
                .Where(vp => vp != null)
                .Select(vp => sheet.Document.GetElement(vp.ViewId) as View)
                .Where(v => v != null)
                .ToList();
        }

        /// <summary>The viewport that shows the view on the sheet, or null when the view isn't on it.</summary>
        public static Viewport GetViewport(this View view, ViewSheet sheet)
        {
            if (view == null || sheet?.Document == null)
            {
                return null;
            }
            return sheet.GetAllViewports()
                .Select(id => sheet.Document.GetElement(id) as Viewport)
                .FirstOrDefault(vp => vp != null && vp.ViewId == view.Id);
        }

        /// <summary>The schedules placed on the sheet.</summary>
        public static List<ScheduleSheetInstance> GetScheduleViewsOnSheet(ViewSheet sheet)
        {
            if (sheet?.Document == null)
            {
                return new List<ScheduleSheetInstance>();
            }
            return new FilteredElementCollector(sheet.Document)
                .OfClass(typeof(ScheduleSheetInstance))
                .Cast<ScheduleSheetInstance>()
                .Where(s => s.OwnerViewId == sheet.Id)
                .ToList();
        }

        /// <summary>The title block placed on the sheet, or null when it has none.</summary>
        public static FamilyInstance GetTitleBlockInstance(ViewSheet sheet)
        {
            if (sheet?.Document == null)
            {
                return null;
            }
            return new FilteredElementCollector(sheet.Document)
                .OfClass(typeof(FamilyInstance))
                .Cast<FamilyInstance>()
                .FirstOrDefault(fi => fi.OwnerViewId == sheet.Id && fi.Category != null
                    && fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_TitleBlocks);
        }

        /// <summary>
        /// The box of the viewport's view on the sheet, its title label left out; null for no
        /// viewport.
        /// </summary>
        public static BoundingBoxXYZ GetBoundingBoxWithoutLabel(Viewport viewport, ViewSheet sheet)
        {
            if (viewport == null)
            {
                return null;
            }
            var outline = viewport.GetBoxOutline();
            return new BoundingBoxXYZ { Min = outline.MinimumPoint, Max = outline.MaximumPoint };
        }

        /// <summary>The middle of the box on the sheet's plane.</summary>
        public static UV GetCenterPoint(BoundingBoxXYZ box)
        {
            if (box == null)
            {
                return UV.Zero;
            }
            return new UV((box.Min.X + box.Max.X) / 2.0, (box.Min.Y + box.Max.Y) / 2.0);
        }
    }
}
