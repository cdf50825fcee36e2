using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// The sheet settings of the assembly views window: the sheet item that it edits, in the
    /// document whose title blocks it offers.
    /// </summary>
    public class AssemblyViewSheetConfigItemVM
    {
        public AssemblyViewSheetConfigItemVM(Document doc, AssemblyViewSheetConfigItem item)
        {
            Document = doc;
            Item = item;
        }

        public Document Document { get; }

        public AssemblyViewSheetConfigItem Item { get; }
    }
}
