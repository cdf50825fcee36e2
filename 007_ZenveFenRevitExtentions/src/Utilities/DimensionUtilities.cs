using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Common.StorageClasses;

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

        /// <summary>
        /// The first line of the grid's geometry that carries a reference, with its transform; null
        /// when the grid's geometry has none.
        /// </summary>
        public static LineAndTransform GetLineWithReferenceFromGrid(Document document, Grid grid)
        {
            var options = new Options { ComputeReferences = true, IncludeNonVisibleObjects = true };
            foreach (GeometryObject geometryObject in grid.get_Geometry(options))
            {
                if (geometryObject is Line line && line.Reference != null)
                {
                    return new LineAndTransform(line, Transform.Identity);
                }
            }

            return null;
        }
    }
}
