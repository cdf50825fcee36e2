// Stand-in for Autodesk.Revit.DB.ViewOrientation3D (Revit API): where a 3D view looks from, which way
// is up and which way it looks.
namespace Autodesk.Revit.DB
{
    public class ViewOrientation3D
    {
        public ViewOrientation3D(XYZ eyePosition, XYZ upDirection, XYZ forwardDirection)
        {
            EyePosition = eyePosition;
            UpDirection = upDirection;
            ForwardDirection = forwardDirection;
        }

        public XYZ EyePosition { get; }

        public XYZ UpDirection { get; }

        public XYZ ForwardDirection { get; }
    }
}
