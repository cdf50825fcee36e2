// Stand-in for Autodesk.Revit.DB.ReferencePlane (Revit API): a named plane of reference.
namespace Autodesk.Revit.DB
{
    public class ReferencePlane : Element
    {
        public XYZ BubbleEnd { get; set; } = XYZ.Zero;

        public XYZ FreeEnd { get; set; } = XYZ.BasisX;

        public XYZ Normal { get; set; } = XYZ.BasisY;

        public Plane GetPlane() => Plane.CreateByNormalAndOrigin(Normal, BubbleEnd);

        public Reference GetReference() => new Reference(this);
    }
}
