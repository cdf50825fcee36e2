/*
 * Immutable holder that pairs a template view and its viewport with a list of views. The list is
 * stored as the same reference that was passed in, so changes made by the caller show through.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment
{
    public class ViewColumn
    {
        public View TemplateView { get;  }
        public Viewport TemplateViewPort { get; }
        public List<View> ViewsToApplyTo { get; }

        public ViewColumn(View templateView, Viewport templateViewPort, List<View> viewsToApplyTo)
        {
            TemplateView = templateView;
            TemplateViewPort = templateViewPort;
            ViewsToApplyTo = viewsToApplyTo;
        }
    }
}
