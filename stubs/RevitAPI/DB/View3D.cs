// Stand-in for Autodesk.Revit.DB.View3D (Revit API): a 3D view.
namespace Autodesk.Revit.DB
{
    public class View3D : View
    {
        public View3D()
        {
            ViewType = ViewType.ThreeD;
        }

        /// <summary>The view's orientation: its origin as the eye, its up direction, and forward against its view direction.</summary>
        public ViewOrientation3D GetOrientation() => new ViewOrientation3D(Origin, UpDirection, ViewDirection.Negate());

        public void SetOrientation(ViewOrientation3D orientation)
        {
            Origin = orientation.EyePosition;
            UpDirection = orientation.UpDirection.Normalize();
            ViewDirection = orientation.ForwardDirection.Negate().Normalize();
            RightDirection = UpDirection.CrossProduct(ViewDirection).Normalize();
        }
    }
}
