// Stand-in for Autodesk.Revit.DB.Dimension (Revit API): a dimension in a view, holding its line,
// its references and its type.
namespace Autodesk.Revit.DB
{
    public class Dimension : Element
    {
        public Dimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            View = view;
            Curve = line;
            References = references;
            DimensionType = dimensionType;
            OwnerViewId = view?.Id ?? ElementId.InvalidElementId;
            Category = new Category(BuiltInCategory.OST_Dimensions);
            if (dimensionType != null)
            {
                TypeId = dimensionType.Id;
            }
        }

        public View View { get; }

        public Curve Curve { get; internal set; }

        public ReferenceArray References { get; }

        public DimensionType DimensionType { get; set; }
    }
}
