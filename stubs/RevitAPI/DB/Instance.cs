// Stand-in for Autodesk.Revit.DB.Instance (Revit API): an element placed by a transform.
namespace Autodesk.Revit.DB
{
    public abstract class Instance : Element
    {
        /// <summary>The transform from the instance's own coordinates to the project's.</summary>
        public abstract Transform GetTransform();
    }
}
