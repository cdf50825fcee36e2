// Stand-in for Autodesk.Revit.DB.Viewport (Revit API): a view placed on a sheet, at the centre of its box.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Viewport : Element
    {
        private XYZ _boxCenter = XYZ.Zero;

        public ElementId SheetId { get; private set; }

        public ElementId ViewId { get; private set; }

        /// <summary>How the view is turned on the sheet.</summary>
        public ViewportRotation Rotation { get; set; } = ViewportRotation.None;

        /// <summary>
        /// As in Revit, a view can stand on one sheet only, and neither a sheet nor a schedule stands
        /// through a viewport.
        /// </summary>
        public static bool CanAddViewToSheet(Document document, ElementId viewSheetId, ElementId viewId)
        {
            View view = document.GetElement(viewId) as View;
            if (view == null || view is ViewSheet || view is ViewSchedule || view.IsTemplate) return false;
            if (!(document.GetElement(viewSheetId) is ViewSheet)) return false;
            return view.ViewType == ViewType.Legend
                   || !new FilteredElementCollector(document).OfClass(typeof(Viewport)).Cast<Viewport>().Any(v => v.ViewId == viewId);
        }

        public static Viewport Create(Document document, ElementId viewSheetId, ElementId viewId, XYZ point)
        {
            document.EnsureModifiable();
            if (!CanAddViewToSheet(document, viewSheetId, viewId))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The view can't be added to the sheet.");
            var viewport = new Viewport { SheetId = viewSheetId, ViewId = viewId, OwnerViewId = viewSheetId, _boxCenter = point };
            document.AddElement(viewport);
            return viewport;
        }

        public XYZ GetBoxCenter() => _boxCenter;

        public void SetBoxCenter(XYZ point)
        {
            XYZ before = _boxCenter;
            Document?.RecordChange(() => _boxCenter = before);
            _boxCenter = point;
        }

        /// <summary>The box of the view on the sheet: its crop box at the view's scale, around the box centre.</summary>
        public Outline GetBoxOutline()
        {
            View view = Document.GetElement(ViewId) as View;
            BoundingBoxXYZ crop = view?.CropBox;
            double halfWidth = 0, halfHeight = 0;
            if (crop != null && view.Scale > 0)
            {
                halfWidth = (crop.Max.X - crop.Min.X) / view.Scale / 2;
                halfHeight = (crop.Max.Y - crop.Min.Y) / view.Scale / 2;
            }
            return new Outline(new XYZ(_boxCenter.X - halfWidth, _boxCenter.Y - halfHeight, 0),
                new XYZ(_boxCenter.X + halfWidth, _boxCenter.Y + halfHeight, 0));
        }
    }
}
