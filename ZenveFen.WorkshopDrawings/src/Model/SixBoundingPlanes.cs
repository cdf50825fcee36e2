/*
 * Adds Start and End planes to the four side planes of FourBoundingPlanes and builds all six from
 * element geometry points along three direction vectors. Each plane passes through an extreme
 * point of the sorted points. The top, right and front planes take the given vectors as normals,
 * and the bottom, left and back planes take the negated vectors, so every normal faces away from
 * the points. GetMostDistinctPoints sorts the shared point list in place and is called twice per
 * direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using System.Collections;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.WorkshopDrawings.Model
{
    public class SixBoundingPlanes : FourBoundingPlanes
    {
        public Plane Start { get; set; }
        public Plane End { get; set; }

        public SixBoundingPlanes(Plane top, Plane bottom, Plane left, Plane right, Plane start, Plane end) : base(top, bottom, left, right)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// Yields only pairs with both planes set, in the order top/bottom, left/right, start/end,
        /// so there can be zero to three pairs.
        /// </summary>
        public IEnumerable<TwoBoundingPlanes> GetPlanePairs()
        {
            if (Top != null && Bottom != null)
                yield return new TwoBoundingPlanes(Top, Bottom);
            if (Left != null && Right != null)
                yield return new TwoBoundingPlanes(Left, Right);
            if (Start != null && End != null)
                yield return new TwoBoundingPlanes(Start, End);
        }

        /// <summary>
        /// Always has six entries in constructor order, and unset planes appear as nulls.
        /// </summary>
        public List<Plane> GetAllPlanes() => new List<Plane>() { Top, Bottom, Left, Right, Start, End };
        
        /// <summary>
        /// The assembly transform's BottomToTop, LeftToRight and Normal vectors serve as the up,
        /// right and back-to-front directions.
        /// </summary>
        public static SixBoundingPlanes GetBoundingPlanesOfAssemblie(AssemblyInstance assemblie)
        {
            var transformVectors = FrameVectorBase.FromTransform(assemblie.GetTransform(), false);
            var elements = AssemblyUtils.GetAllAssemblyElements(assemblie);
            return GetBoundingPlanesOfElements(elements, transformVectors.BottomToTop, transformVectors.LeftToRight, transformVectors.Normal);
        }

        /// <summary>
        /// For each direction the last sorted point gives the positive-side plane and the first
        /// gives the negative-side plane.
        /// </summary>
        public static SixBoundingPlanes GetBoundingPlanesOfElements(List<Element> elements, XYZ upVector, XYZ rightVector, XYZ backToFront)
        {
            var allGeometryPoints = elements.GetAllPointsInGeometry();
            
            // UP BOUND PLANE
            GetMostDistinctPoints(allGeometryPoints, upVector, out var _, out var upPoint);
            var top = Plane.CreateByNormalAndOrigin(upVector, upPoint);
            
            // DOWN BOUND PLANE
            GetMostDistinctPoints(allGeometryPoints, upVector, out var lowPoint, out var _);
            var bot = Plane.CreateByNormalAndOrigin(upVector.Negate(), lowPoint);

            // RIGHT BOUND PLANE
            GetMostDistinctPoints(allGeometryPoints, rightVector, out var _, out var rightPoint);
            var right = Plane.CreateByNormalAndOrigin(rightVector, rightPoint);
        
            // LEFT BOUND PLANE
            GetMostDistinctPoints(allGeometryPoints, rightVector, out var leftPoint, out var _);
            var left = Plane.CreateByNormalAndOrigin(rightVector.Negate(), leftPoint);
        
            // FRONT BOUND PLANE
            GetMostDistinctPoints(allGeometryPoints, backToFront, out var _, out var front);
            var rear = Plane.CreateByNormalAndOrigin(backToFront, front);

            // BACK BOUND PLANE
            GetMostDistinctPoints(allGeometryPoints, backToFront, out var back, out var _);
            var begin = Plane.CreateByNormalAndOrigin(backToFront.Negate(), back);

            // Start receives the plane through the front extreme, named rear here, and End
            // receives the plane through the back extreme, named begin.
            return new SixBoundingPlanes(top, bot, left, right, rear, begin);
        }

        /// <summary>
        /// Sorts the given list in place with the comparer for measureVector and returns its first
        /// and last items. A null list leaves both outputs null, an empty list gives nulls, and a
        /// single point gives the same point twice.
        /// </summary>
        public static void GetMostDistinctPoints(List<XYZ> allGeometryPoints, XYZ measureVector, out XYZ p1, out XYZ p2)
        {
            allGeometryPoints?.Sort(new XYZ_ByDirectionComparer(measureVector));
            p1 = allGeometryPoints?.FirstOrDefault();
            p2 = allGeometryPoints?.LastOrDefault();
        }
    }
}
