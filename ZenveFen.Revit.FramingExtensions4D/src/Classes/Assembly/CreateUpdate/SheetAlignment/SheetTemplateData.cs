using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment
{
    /// <summary>
    /// How the views of a template sheet stand on it: the columns of views whose boxes share their
    /// left edge (the top one leading), and the rows of views whose boxes share their top edge (the
    /// left one leading). The views of an assembly sheet are placed the same way.
    /// </summary>
    public class SheetTemplateData
    {
        private const double Tolerance = 1.0 / 256;

        public SheetTemplateData(ViewSheet templateSheet, List<View> templateSheetViews)
        {
            Document doc = templateSheet.Document;
            var boxes = templateSheet.GetAllViewports().Select(id => doc.GetElement(id)).OfType<Viewport>()
                .Where(vp => templateSheetViews.Any(v => v.Id == vp.ViewId))
                .Select(vp => new { Viewport = vp, View = (View)doc.GetElement(vp.ViewId), Box = vp.GetBoxOutline() })
                .ToList();
            ColumnsOfViews = Group(boxes, b => b.Box.MinimumPoint.X, b => -b.Box.MaximumPoint.Y, b => b.View, b => b.Viewport);
            RowsOfViews = Group(boxes, b => b.Box.MaximumPoint.Y, b => b.Box.MinimumPoint.X, b => b.View, b => b.Viewport);
        }

        public List<ViewColumn> ColumnsOfViews { get; }

        public List<ViewColumn> RowsOfViews { get; }

        /// <summary>Whether the view stands in a column that a template view leads, which places it across already.</summary>
        public bool IsRowViewInColumnWithAlignToView(View view) =>
            ColumnsOfViews.Any(c => c.TemplateView != null && c.ViewsToApplyTo.Any(v => v.Id == view.Id));

        /// <summary>Groups of at least two boxes at the same edge, the first along the group leading.</summary>
        private static List<ViewColumn> Group<T>(List<T> boxes, Func<T, double> edge, Func<T, double> along, Func<T, View> view, Func<T, Viewport> viewport)
        {
            var groups = new List<List<T>>();
            foreach (T box in boxes.OrderBy(edge))
            {
                List<T> group = groups.LastOrDefault();
                if (group != null && Math.Abs(edge(group[0]) - edge(box)) < Tolerance) group.Add(box);
                else groups.Add(new List<T> { box });
            }
            return groups.Where(g => g.Count > 1).Select(g =>
            {
                List<T> ordered = g.OrderBy(along).ToList();
                return new ViewColumn(view(ordered[0]), viewport(ordered[0]), ordered.Skip(1).Select(view).ToList());
            }).ToList();
        }
    }
}
