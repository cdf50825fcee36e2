// Stand-in for Autodesk.Revit.DB.DimensionType (Revit API): a type of dimensions.
namespace Autodesk.Revit.DB
{
    public class DimensionType : ElementType
    {
        public DimensionStyleType StyleType { get; set; } = DimensionStyleType.Linear;
    }
}
