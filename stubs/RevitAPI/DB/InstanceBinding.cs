// Stand-in for Autodesk.Revit.DB.InstanceBinding (Revit API): a parameter bound to the instances of
// some categories.
namespace Autodesk.Revit.DB
{
    public class InstanceBinding : ElementBinding
    {
        public InstanceBinding() : base(null) { }

        public InstanceBinding(CategorySet categories) : base(categories) { }
    }
}
