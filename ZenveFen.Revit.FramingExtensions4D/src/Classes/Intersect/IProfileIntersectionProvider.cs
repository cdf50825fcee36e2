/*
 * From a document, a line start point and a bottom-to-top direction, yields a start and end point
 * through out parameters.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Intersect
{
    using Autodesk.Revit.DB;

    public interface IProfileIntersectionProvider
    {
        void ProvideIntersection(Document doc, XYZ lineStartPoint, XYZ frameBottomToTopDirection, out XYZ startPoint, out XYZ endPoint);
    }
}
