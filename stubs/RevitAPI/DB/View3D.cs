// Stand-in for Autodesk.Revit.DB.View3D (Revit API): a 3D view.
namespace Autodesk.Revit.DB
{
    public class View3D : View
    {
        public View3D()
        {
            ViewType = ViewType.ThreeD;
        }
    }
}
