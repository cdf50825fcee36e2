// Stand-in for Autodesk.Revit.DB.GeometryObject (Revit API): the base of curves, solids and other geometry.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
        /// <summary>The graphics style (line style, subcategory) the object is drawn with; invalid when none.</summary>
        public ElementId GraphicsStyleId { get; set; } = ElementId.InvalidElementId;
    }
}
