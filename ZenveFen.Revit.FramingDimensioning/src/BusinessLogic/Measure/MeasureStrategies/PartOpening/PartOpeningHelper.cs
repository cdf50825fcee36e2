/*
 * Builds a new measure list from scratch and only reads the input. For each element with a face
 * system, every face is cut down to the edges of its non-outer loops, each wrapped with the face's
 * transform, and kept as a filtered face that carries the original directions.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.PartOpening
{
    /// <summary>
    /// Measures parts by their openings only: each face keeps the edges of its inner loops (all loops
    /// but the longest, which runs round the outside). Faces without openings are dropped, and so is
    /// an element none of whose faces has one.
    /// </summary>
    public class PartOpeningHelper
    {
        public List<ElementWithFaceMeasure> LeaveOnlyOpeningLoopFaceReferences(List<ElementWithFaceMeasure> measureElements)
        {
            var result = new List<ElementWithFaceMeasure>();
            foreach (var measureElement in measureElements)
            {
                // Elements whose measure is not a face system are dropped entirely.
                if (!(measureElement.FacesMeasure is FaceSystemMeasure faceSystem))
                {
                    continue;
                }

                var openingFaces = new List<FaceMeasure>();
                foreach (var faceMeasure in faceSystem.FaceMeasures)
                {
                    var openingEdges = GetOpeningEdges(faceMeasure.Face)
                        .Select(e => new EdgeWithTransform(e, faceMeasure.FaceTransform))
                        .ToList();
                    if (openingEdges.Count > 0)
                    {
                        openingFaces.Add(new FilteredFaceEdgesMeasure(faceMeasure.Face, faceMeasure.FaceTransform, faceMeasure.RightDirection, faceMeasure.UpDirection, openingEdges));
                    }
                }

                if (openingFaces.Count > 0)
                {
                    result.Add(new ElementWithFaceMeasure(measureElement.Element, measureElement.RightDirection, measureElement.UpDirection,
                        new FaceSystemMeasure(openingFaces, faceSystem.RightDirection, faceSystem.UpDirection)));
                }
            }

            return result;
        }

        private static IEnumerable<Edge> GetOpeningEdges(Face face)
        {
            // Each loop is copied into its own list so that loops can be summed and compared more
            // than once.
            var loops = face.EdgeLoops.Cast<EdgeArray>().Select(loop => loop.Cast<Edge>().ToList()).ToList();
            if (loops.Count < 2)
            {
                return Enumerable.Empty<Edge>();
            }

            // The outer loop is taken to be the one with the greatest total approximate length:
            // for a face with an outer loop of length 10 and a hole of length 2, the hole's edges
            // are returned. On a tie the earlier loop counts as outer, because the ordering is
            // stable.
            var outer = loops.OrderByDescending(loop => loop.Sum(e => e.ApproximateLength)).First();
            // Comparison is by list reference, so only the one chosen outer loop is left out, even
            // if another loop has the same length.
            return loops.Where(loop => loop != outer).SelectMany(loop => loop);
        }
    }
}
