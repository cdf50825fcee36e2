// Stand-in for Autodesk.Revit.DB.ElementBinding (Revit API): a binding of a parameter to the elements
// of some categories.
namespace Autodesk.Revit.DB
{
    public abstract class ElementBinding : Binding
    {
        protected ElementBinding(CategorySet categories)
        {
            Categories = categories ?? new CategorySet();
        }

        public CategorySet Categories { get; set; }
    }
}
