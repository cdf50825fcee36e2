// Stand-in for Autodesk.Revit.DB.ViewSheet (Revit API): a drawing sheet with the views placed on it
// through viewports (and schedules through schedule sheet instances).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ViewSheet : View
    {
        public ViewSheet()
        {
            ViewType = ViewType.DrawingSheet;
        }

        public string SheetNumber { get; set; } = string.Empty;

        /// <summary>A sheet with the title block of the type given (none for an invalid id), numbered after the sheets the document holds.</summary>
        public static ViewSheet Create(Document document, ElementId titleBlockTypeId)
        {
            document.EnsureModifiable();
            var sheet = new ViewSheet();
            sheet.SheetNumber = (new FilteredElementCollector(document).OfClass(typeof(ViewSheet)).Count() + 1).ToString("000");
            document.AddElement(sheet);
            sheet.Name = "Sheet " + sheet.SheetNumber;
            if (titleBlockTypeId != null && titleBlockTypeId != ElementId.InvalidElementId)
            {
                var symbol = document.GetElement(titleBlockTypeId) as FamilySymbol;
                var titleBlock = new FamilyInstance(symbol) { OwnerViewId = sheet.Id, Category = symbol?.Category };
                document.AddElement(titleBlock);
            }
            return sheet;
        }

        private IEnumerable<Viewport> Viewports() =>
            new FilteredElementCollector(Document).OfClass(typeof(Viewport)).Cast<Viewport>().Where(v => v.SheetId == Id);

        public ICollection<ElementId> GetAllViewports() => Viewports().Select(v => v.Id).ToList();

        public ISet<ElementId> GetAllPlacedViews() => new HashSet<ElementId>(Viewports().Select(v => v.ViewId));
    }
}
