using System;
using System.Collections.Generic;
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
        /// Each dimension without the references that close a segment of zero length: a dimension
        /// that has such segments is made again along its line, of its type, in the view, from the
        /// references left (with deleteOriginal the old one is deleted); one without them, or with
        /// fewer than two references left, stays as it is.
        /// </summary>
        public static List<Dimension> RemoveZeroSegments(List<Dimension> dimensions, View view, bool deleteOriginal)
        {
            var result = new List<Dimension>();
            foreach (Dimension dimension in dimensions)
            {
                DimensionSegmentArray segments = dimension?.Segments;
                if (segments == null || segments.Size == 0 || !(dimension.Curve is Line line))
                {
                    result.Add(dimension);
                    continue;
                }

                var kept = new ReferenceArray();
                kept.Append(dimension.References.get_Item(0));
                int i = 0;
                foreach (DimensionSegment segment in segments)
                {
                    i++;
                    if (segment.Value == null || Math.Abs(segment.Value.Value) > ZeroLength)
                    {
                        kept.Append(dimension.References.get_Item(i));
                    }
                }

                if (kept.Size == dimension.References.Size || kept.Size < 2)
                {
                    result.Add(dimension);
                    continue;
                }

                Dimension replacement = CreateDimension(view, line, kept, dimension.DimensionType);
                if (deleteOriginal)
                {
                    dimension.Document.Delete(dimension.Id);
                }
                result.Add(replacement);
            }
            return result;
        }

        /// <summary>Whether the dimension is of an ordinate type.</summary>
        public static bool IsDimensionOrdinate(Dimension dimension)
        {
            return dimension?.DimensionType?.StyleType == DimensionStyleType.Ordinate;
        }

        private const double ZeroLength = 1e-9;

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
