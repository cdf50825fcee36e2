/*
 * Picks two edges from the faces of given elements as shown in a view, for use as dimension
 * references. Both methods collect faces from FaceUtils.GetFacesAll, fill each face's Edges, and
 * flatten them into EdgeAndTransfom pairs carrying the face transform. They then sort twice with a
 * triple-direction comparer, once on the coordinate system's BasisX and once on its negation, and
 * take the first edge of each sort. The plane variant first keeps only edges lying along the given
 * plane.
 */
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    public static class EdgeDimensionUtils
    {
        /// <summary>
        /// Both outputs start as null, and the empty catch hides any exception, so callers get null
        /// whenever a step fails.
        /// </summary>
        public static void GetMostSideRefeneces<T>(List<T> elements, View view, Transform coordinateSystem,
            out PointAndReference left, out PointAndReference right) where T : Element
        {
            left = null; right = null;
            try
            {
                List<FaceAndTransfom> faces = new List<FaceAndTransfom>();
                elements.ForEach(element => faces.AddRange(FaceUtils.GetFacesAll(element, view)));
                faces.ForEach(face => face.Edges = FaceUtils.GetEdges(face.Face));

                List<EdgeAndTransfom> edges = new List<EdgeAndTransfom>();
                faces.ForEach(face => face.Edges.ForEach(edge => edges.Add(new EdgeAndTransfom(edge, face.T))));

                EdgeAndTransfomByTripleDirectionComparer comparer = new EdgeAndTransfomByTripleDirectionComparer(coordinateSystem.BasisX, coordinateSystem.BasisY, coordinateSystem.BasisZ);
                edges.Sort(comparer);
                // First throws InvalidOperationException on an empty edge list; the catch swallows
                // it and both outputs stay null.
                EdgeAndTransfom leftEdge = edges.First();

                // Only the X basis is reversed, so the two sorts differ only in X direction;
                // leftEdge was read before this in-place re-sort.
                comparer = new EdgeAndTransfomByTripleDirectionComparer(coordinateSystem.BasisX.Negate(), coordinateSystem.BasisY, coordinateSystem.BasisZ);
                edges.Sort(comparer);
                EdgeAndTransfom righEdge = edges.First();


                // Each point is the midpoint of Edge.AsCurve(), not passed through the face
                // transform T.
                left = new PointAndReference(leftEdge.Edge.AsCurve().GetMiddlePointOfCurve(), leftEdge.Edge.Reference, "");
                right = new PointAndReference(righEdge.Edge.AsCurve().GetMiddlePointOfCurve(), righEdge.Edge.Reference, "");

            }
            catch
            {
            }
        }



        public static void GetMostSideRefenecesOnPlane<T>(List<T> elements, View view, Transform coordinateSystem,
            out PointAndReference left, out PointAndReference right, XYZ planeNormal) where T : Element
        {
            left = null; right = null;
            try
            {
                List<FaceAndTransfom> faces = new List<FaceAndTransfom>();
                elements.ForEach(element => faces.AddRange(FaceUtils.GetFacesAll(element, view)));
                faces.ForEach(face => face.Edges = FaceUtils.GetEdges(face.Face));

                List<EdgeAndTransfom> edges = new List<EdgeAndTransfom>();
                faces.ForEach(face => face.Edges.ForEach(edge => edges.Add(new EdgeAndTransfom(edge, face.T))));

                // Walks backwards so RemoveAt(i) shifts only already-checked items. Example:
                // normal (0,0,1) with curve vector (1,0,0) gives dot 0 and the edge stays, while
                // vector (0,0,1) gives 1 and it is removed. Edges whose model curve is null are
                // kept.
                for (int i = edges.Count - 1; i >= 0; i--)
                {
                    Curve curve = edges[i].GetCurveInModelCoordinates();
                    if (curve != null)
                    {
                        bool isOnSamePlane = planeNormal.DotProduct(curve.GetVectorOfCurve()).IsDoublesEqual(0);
                        if (!isOnSamePlane)
                        {
                            edges.RemoveAt(i);
                        }
                    }
                }


                // If the filter removed every edge, First below throws and both outputs stay null.
                EdgeAndTransfomByTripleDirectionComparer comparer = new EdgeAndTransfomByTripleDirectionComparer(coordinateSystem.BasisX, coordinateSystem.BasisY, coordinateSystem.BasisZ);
                edges.Sort(comparer);
                EdgeAndTransfom leftEdge = edges.First();

                comparer = new EdgeAndTransfomByTripleDirectionComparer(coordinateSystem.BasisX.Negate(), coordinateSystem.BasisY, coordinateSystem.BasisZ);
                edges.Sort(comparer);
                EdgeAndTransfom righEdge = edges.First();


                left = new PointAndReference(leftEdge.Edge.AsCurve().GetMiddlePointOfCurve(), leftEdge.Edge.Reference, "");
                right = new PointAndReference(righEdge.Edge.AsCurve().GetMiddlePointOfCurve(), righEdge.Edge.Reference, "");

            }
            catch
            {
            }
        }


    }
}
