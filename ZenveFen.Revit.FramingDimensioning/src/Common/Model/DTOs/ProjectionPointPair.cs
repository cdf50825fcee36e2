/*
 * Pairs a point with its projected counterpart; both properties are settable and start as null
 * with the parameterless constructor.
 */
namespace ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs
{
    public class ProjectionPointPair
    {
        public ProjectionPointPair()
        { }

        public ProjectionPointPair(Autodesk.Revit.DB.XYZ original, Autodesk.Revit.DB.XYZ projected)
        {
            Original = original;
            Projected = projected;
        }

        public Autodesk.Revit.DB.XYZ Original { get; set; }
        public Autodesk.Revit.DB.XYZ Projected { get; set; }
    }
}
