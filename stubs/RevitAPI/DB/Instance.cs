// Stand-in for Autodesk.Revit.DB.Instance (Revit API): the base of elements placed as instances.
namespace Autodesk.Revit.DB
{
    public class Instance : Element
    {
        /// <summary>The transform from the instance's own coordinates to the project's; the identity unless the kind of instance places itself.</summary>
        public virtual Transform GetTransform() => Transform.Identity;
    }
}
