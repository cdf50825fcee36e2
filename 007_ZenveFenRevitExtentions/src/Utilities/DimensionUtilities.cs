using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.Utilities
{
    public static class DimensionUtilities
    {
        /// <summary>
        /// Creates a dimension of the references along the line in the view, of the given type when
        /// one is given; null when there are fewer than two references to dimension.
        /// </summary>
        public static Dimension CreateDimension(View view, Line dimensionLine, ReferenceArray references, DimensionType dimensionType)
        {
            if (references == null || references.Size < 2)
            {
                return null;
            }

            var creator = view.Document.Create;
            return dimensionType == null
                ? creator.NewDimension(view, dimensionLine, references)
                : creator.NewDimension(view, dimensionLine, references, dimensionType);
        }
    }
}
