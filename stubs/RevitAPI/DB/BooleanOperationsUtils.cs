// Stand-in for Autodesk.Revit.DB.BooleanOperationsUtils (Revit API): union, difference and intersection
// of two solids. The stand-in's solids are convex; a result that is not is kept as convex pieces
// (its faces are the faces of the pieces, so volume and centroid add up), and the pieces are used
// again when the result takes part in a further operation.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public static class BooleanOperationsUtils
    {
        private static readonly ConditionalWeakTable<Solid, List<Solid>> PiecesOfResults = new ConditionalWeakTable<Solid, List<Solid>>();

        public static Solid ExecuteBooleanOperation(Solid solid0, Solid solid1, BooleanOperationsType booleanType)
        {
            List<Solid> first = Pieces(solid0), second = Pieces(solid1);
            List<Solid> result;
            switch (booleanType)
            {
                case BooleanOperationsType.Intersect:
                    result = first.SelectMany(a => second.Select(b => Intersect(a, b))).Where(s => s != null).ToList();
                    break;
                case BooleanOperationsType.Difference:
                    result = Subtract(first, second);
                    break;
                default:
                    result = first.Concat(Subtract(second, first)).ToList();
                    break;
            }
            var solid = new Solid(result.SelectMany(s => s.Faces.Cast<Face>()).ToList());
            PiecesOfResults.Add(solid, result);
            return solid;
        }

        private static List<Solid> Pieces(Solid solid) =>
            PiecesOfResults.TryGetValue(solid, out var pieces) ? pieces : new List<Solid> { solid };

        private static IEnumerable<KeyValuePair<XYZ, double>> Planes(Solid solid) =>
            solid.Faces.Cast<PlanarFace>().Select(f => new KeyValuePair<XYZ, double>(f.FaceNormal, f.Origin.DotProduct(f.FaceNormal))).ToList();

        /// <summary>The first convex solid clipped by the face planes of the second.</summary>
        private static Solid Intersect(Solid a, Solid b)
        {
            Solid rest = a;
            foreach (var plane in Planes(b))
            {
                rest = rest?.ClipByPlane(plane.Key, plane.Value);
            }
            return rest;
        }

        /// <summary>
        /// Each piece less each convex solid of the others: the parts of the piece outside one face
        /// plane of the other, while inside the planes before it.
        /// </summary>
        private static List<Solid> Subtract(List<Solid> pieces, List<Solid> others)
        {
            foreach (Solid other in others)
            {
                var next = new List<Solid>();
                foreach (Solid piece in pieces)
                {
                    Solid rest = piece;
                    foreach (var plane in Planes(other))
                    {
                        Solid outside = rest.ClipByPlane(plane.Key.Negate(), -plane.Value);
                        if (outside != null && outside.Volume > 1e-9) next.Add(outside);
                        rest = rest.ClipByPlane(plane.Key, plane.Value);
                        if (rest == null) break;
                    }
                }
                pieces = next;
            }
            return pieces;
        }
    }
}
