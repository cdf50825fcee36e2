// Stand-in for Autodesk.Revit.DB.TypeBinding (Revit API): a parameter bound to the types of some
// categories.
namespace Autodesk.Revit.DB
{
    public class TypeBinding : ElementBinding
    {
        public TypeBinding() : base(null) { }

        public TypeBinding(CategorySet categories) : base(categories) { }
    }
}
