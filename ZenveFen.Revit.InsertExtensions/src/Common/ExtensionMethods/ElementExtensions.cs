/*
 * Finds the faces of an element that do not lie inside an opening of another face, and reads an
 * element's location curve. GetOutsideFaces takes every face with references, lets
 * GetInnerCurveLoops gather the lines of each clockwise loop of all faces into one set, and then
 * tests each face's counterclockwise loops against that set. A face is matched against every
 * face's inner loops, its own included, so the set must be complete before any face is tested.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.InsertExtensions.Common.EqualityComparers;

namespace ZenveFen.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class ElementExtensions
    {
        /// <summary>
        /// Null when the element's Location is null or is not a LocationCurve.
        /// </summary>
        public static Curve GetLocationCurve(this Element element)
        {
            var locationCurve = element.Location as LocationCurve;
            if (locationCurve == null)
            {
                return null;
            }
            return locationCurve.Curve;
        }

        /// <summary>
        /// Drops any face whose outer loop shares a line, in either direction, with another face's
        /// inner loop. This removes faces that sit inside openings. Every face, kept or not, gets
        /// the element assigned.
        /// </summary>
        public static IList<FaceAndTransfom> GetOutsideFaces(this Element element)
        {
            var opt = new Options { ComputeReferences = true };
            var faces = FaceUtils.GetFacesAll(element, opt, true);
            // Built once from all faces before the loop, so the order of the faces does not change
            // which are dropped.
            var innerCurves = GetInnerCurveLoops(faces.Select(f => f.Face));
            var otsideFaces = new List<FaceAndTransfom>();
            foreach (var faceAndTransform in faces)
            {
                // The normal at UV (0,0) is the reference for the loop's turning sense:
                // counterclockwise about it counts as outer, clockwise as inner.
                var faceNormal = faceAndTransform.Face.ComputeNormal(UV.Zero);
                var curveLoops = faceAndTransform.Face.GetEdgesAsCurveLoops();
                var skip = false;
                foreach (var curveLoop in curveLoops)
                {
                    if (curveLoop.IsCounterclockwise(faceNormal))
                    {
                        // Only Line edges are compared, so a loop made only of arcs or other
                        // curves never causes its face to be dropped.
                        skip = curveLoop.Where(c => c is Line).Any(c => innerCurves.Contains(c as Line));
                        if (skip)
                        {
                            break;
                        }
                    }
                }

                faceAndTransform.Element = element;
                if (!skip)
                {
                    otsideFaces.Add(faceAndTransform);
                }
            }

            return otsideFaces;
        }

        /// <summary>
        /// Collects lines from clockwise loops only. The comparer ignores direction, so a reversed
        /// edge still matches.
        /// </summary>
        private static HashSet<Line> GetInnerCurveLoops(IEnumerable<Face> faces)
        {
            var innerCurves = new HashSet<Line>(new IgnoreDirectionLineEqualityComparer());
            foreach (var face in faces)
            {
                var normal = face.ComputeNormal(UV.Zero);
                foreach (var curveLoop in face.GetEdgesAsCurveLoops())
                {
                    if (!curveLoop.IsCounterclockwise(normal))
                    {
                        foreach (var curve in curveLoop.Where(c => c is Line))
                        {
                            innerCurves.Add(curve as Line);
                        }
                    }
                }
            }
            return innerCurves;
        }
    }
}
