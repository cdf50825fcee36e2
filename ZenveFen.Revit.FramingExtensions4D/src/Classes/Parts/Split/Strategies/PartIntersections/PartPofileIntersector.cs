/*
 * Tests curves against one part's outline, projected onto a plane normal to the frame, and turns
 * element location curves into SplittingCurve objects. The constructor reads the outer loop and
 * inner loops through PartAnalyzer, places the plane at the first outer curve's start point and
 * prepares a bounds checker; every later call reuses these. Curves are lengthened at both ends
 * (100 mm by default) and projected onto that plane before intersection, so ends that stop just
 * short of the outline still register. Point containment counts outer-loop crossings of a ray
 * along the frame's bottom-to-top direction.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Utilities;
using ZenveFen.WorkshopDrawings.Model;
using JetBrains.Annotations;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections
{
 
    /// <summary>
    /// The virtual GetSplitingCurve overloads let subclasses change how crossing ends are extended.
    /// </summary>
    public class PartPofileIntersector
    {
        private readonly Part _part;
        protected readonly FrameVectorBase _fv;
       
        /// <summary>
        /// Outer profile loop, shared with subclasses for bounds and intersection work.
        /// </summary>
        protected readonly List<Curve> _partProfile;
        /// <summary>
        /// Inner loops are filled through the analyzer's out parameter and are only consulted by
        /// IsCurveIntersectingProfile.
        /// </summary>
        private readonly List<List<Curve>> _partInnerProfiles;
        private readonly Plane _partPlane;
        /// <summary>
        /// Used only by the bounds check in IsCurveInsideProfileRetired.
        /// </summary>
        private PartIntersectionCheckerOnlyBounds _boundsIntersector;

        
        public Part Part => _part;
        public PartPofileIntersector(Part part, FrameVectorBase fv)
        {
            _part = part;
            _fv = fv;
            _partProfile = PartAnalyzer.GetPartProfile(part, fv,out _partInnerProfiles);
            
            // First() throws when the analyzer returns no outer curves, so a part without a
            // profile cannot be wrapped.
            _partPlane = Plane.CreateByNormalAndOrigin(fv.Normal,_partProfile.First().GetEndPoint(0));
            _boundsIntersector = new PartIntersectionCheckerOnlyBounds(part, fv);

        }

        /// <summary>
        /// Intersections are found on a copy lengthened by explicitLengthenDistance (or 100 mm) and
        /// projected; each end that CloserEndToPoint reports as nearest to a hit is then extended
        /// by 2 feet on the original, unprojected curve. Example: a beam crossing the outline only
        /// near its end gets f0 = 0 and f1 = 2.
        /// </summary>
        public virtual SplittingCurve GetSplitingCurve([NotNull]Curve curve, string tag , double  explicitLengthenDistance = -1,
            Element splitCurveGeneratingElement = null)
        {
            var intersectPoints = GetCurveIntersectionsWithProfile(curve, explicitLengthenDistance);

            if (intersectPoints.Any())
            {
                double f0 = 0; double f1 = 0;

                var sides = intersectPoints.Select(p => curve.CloserEndToPoint(p)).Distinct().ToList();

                if (sides.Contains(0))
                    f0 = 2;
                if (sides.Contains(1))
                    f1 = 2;
 
                return new SplittingCurve(curve.LenthenCurve(f0, f1), tag,false,false,splitCurveGeneratingElement);
            }

            return new SplittingCurve(curve, tag, false, false, splitCurveGeneratingElement);
        }

        /// <summary>
        /// The tag is the element's integer "Split Part Priority" parameter; -1 makes FixCurve use
        /// its 100 mm default.
        /// </summary>
        public virtual SplittingCurve GetSplitingCurve(Element element)
        {
            var curve = element.GetLocationCurveCurve();
            if (curve!=null)
            {
				var tag = element.GetParameterValueInstaceOrTypeIntegerNotNulable("Split Part Priority").ToString();
				double explicitLengthenDistance = -1;
				
                return GetSplitingCurve(curve,tag,explicitLengthenDistance, element);
            }

            // Without a location curve, the result wraps a null curve with an empty tag and no
            // element.
            return new SplittingCurve(curve, string.Empty, false, false, null);

        }

       

        private List<XYZ> GetCurveIntersectionsWithProfile(Curve c, double explicitLengthenDistance = -1)
        {

            var lenthened = FixCurve(c, explicitLengthenDistance);
            return _partProfile.Select(x => x.GetCurvesIntersectionPoint(lenthened)).Where(x=> x!=null).ToList();
        }

        /// <summary>
        /// Same test as the private overload, but against any supplied list of curves instead of
        /// the part's own outer loop.
        /// </summary>
        public List<XYZ> GetCurveIntersectionsWithProfile(List<Curve> partProfile, Curve c, double explicitLengthenDistance = -1)
        {

            var lenthened = FixCurve(c, explicitLengthenDistance);
            return partProfile.Select(x => x.GetCurvesIntersectionPoint(lenthened)).Where(x => x != null).ToList();
        }

        /// <summary>
        /// Each hit on the lengthened, projected curve is credited to the nearer end, with ties
        /// going to the end point; a hit on an inner loop sets both the general flag and the inner
        /// flag for that end. Example: for a curve running from (0,0) to (10,0), a hit at (2,0)
        /// marks the start. Returns true if either end was hit.
        /// </summary>
        protected bool IsCurveIntersectingProfile(Curve c, out bool startIsIntersecting, out bool endIsIntersecting
            , out bool startIsIntersectingInnerProfile,  out bool endIsIntersectingInnerProfile)
        {
            var lenthened = FixCurve(c);

            startIsIntersecting = false;
            endIsIntersecting = false;
            startIsIntersectingInnerProfile = endIsIntersectingInnerProfile = false;

            foreach (var curve in _partProfile)
            {
                var point = curve.GetCurvesIntersectionPoint(lenthened);
                if (point !=null)
                {
                    if (lenthened.GetEndPoint(0).DistanceTo(point) < lenthened.GetEndPoint(1).DistanceTo(point))
                    {
                        startIsIntersecting = true;
                    }
                    else
                    {
                        endIsIntersecting = true;
                    }
                }
            }

            // Null check is needed because the inner loops come from the analyzer's out parameter.
            if (_partInnerProfiles?.Any()==true)
            {
                foreach (var partInnerProfile in _partInnerProfiles)
                {
                    foreach (var curve in partInnerProfile)
                    {
                        var point = curve.GetCurvesIntersectionPoint(lenthened);
                        if (point != null)
                        {
                            if (lenthened.GetEndPoint(0).DistanceTo(point) < lenthened.GetEndPoint(1).DistanceTo(point))
                            {
                                startIsIntersecting = true;
                                startIsIntersectingInnerProfile = true;
                            }
                            else
                            {
                                endIsIntersecting = true;
                                endIsIntersectingInnerProfile = true;
                            }
                        }
                    }
                }
            }

            return (startIsIntersecting || endIsIntersecting);
        }


        /// <summary>
        /// An explicit distance of 0 or more, including 0, replaces the 100 mm default; -1 or any
        /// negative value keeps the default.
        /// </summary>
        private Curve FixCurve(Curve c, double explicitLengthenDistance = -1)
        {
            double lengthenDistance = 0.32808399;// 0.32808399 feet --> 100 mm

            if (DoubleUtilities.IsMoreOrEqual(explicitLengthenDistance,0))
            {
                lengthenDistance = explicitLengthenDistance;
            }

            var lenthened = c.LenthenCurve(lengthenDistance, lengthenDistance);
             
            lenthened = ProjectOnPartPlane(lenthened);
            return lenthened;
        }

        protected Curve ProjectOnPartPlane(Curve lenthened)
        {
            lenthened = lenthened.CurveProjectionOnPlane(_partPlane);
            return lenthened;
        }

        public bool IsCurveInsideProfile(SplittingCurve curve)
        {
            return IsCurveInsideProfileRetired(curve.SplitCurve);
        }
        /// <summary>
        /// Rejects a curve that touches the outline at one end while its other end lies outside.
        /// Otherwise it needs the midpoint, an end or one of 11 evenly spaced samples to be inside,
        /// and then the bounds checker must report partial containment or a line intersection. A
        /// null or unbound curve, or any exception, gives false.
        /// </summary>
        private bool IsCurveInsideProfileRetired([NotNull] Curve curve)
        {
            try
            {
                if (curve?.IsBound == true)
                {
                    var p1 = curve.GetEndPoint(0);
                    var p2 = curve.GetEndPoint(1);
                    var middle = PointUtils.GetMiddlePoint(p1, p2);

                    //There are cases that beams are one pixel reaching another part border , causing split beam
                    //so we are filtering this case
                    bool p1IsOnProfileCurve = IsPointOnProfileCurve(p1);
                    bool p2IsOnProfileCurve = IsPointOnProfileCurve(p2);

                    if ((p1IsOnProfileCurve && !IsPointInProfile(p2)) || (p2IsOnProfileCurve && !IsPointInProfile(p1)))
                    {
                        return false;
                    }

                    if (IsPointInProfile(middle) || IsPointInProfile(p1) || IsPointInProfile(p2) || IsPointInProfileByDivison(curve, 10))
                    {
                        return _boundsIntersector.IsPartlyInsideBounds(curve) || 
                               _boundsIntersector.Intersects(curve as Line);
                    }
                }
            }
            catch
            {
            }

            return false;
        }
        /// <summary>
        /// Projects the curve onto the first outer curve's plane and suggests how far each end
        /// should be lengthened. With more than one crossing (counted on the curve lengthened by
        /// 100 mm), both ends get 2. Otherwise, if some end is inside and not on the outline, an
        /// inside end off the outline gets 0.03 and any other end gets 2. Example: p1 strictly
        /// inside and p2 outside gives start 0.03 and end 2. The projection runs before the try
        /// block, so its exceptions reach the caller.
        /// </summary>
        public bool IsCurveInsideProfile([NotNull] Curve curve, out double startLenghter, out double endLenghter)
        {
            startLenghter = 0;
            endLenghter = 0;
            double lenthenSmall = 0.03;
            double lenthenBig = 2;

            var plane = PlaneUtils.GetCurvePlane(_partProfile.FirstOrDefault(), _fv.Normal);
            curve = curve.CurveProjectionOnPlane(plane);

            try
            {
                if (curve?.IsBound == true)
                {
                    var p1 = curve.GetEndPoint(0);
                    var p2 = curve.GetEndPoint(1);

                    //There are cases that beams are one pixel reaching another part border , causing split beam
                    //so we are filtering this case
                    bool p1IsOnProfileCurve = IsPointOnProfileCurve(p1);
                    bool p2IsOnProfileCurve = IsPointOnProfileCurve(p2);

                    var count = GetCurveIntersectionsWithProfile(_partProfile, curve).Count();
                    if (count > 1)
                    {
                        startLenghter = lenthenBig;
                        endLenghter = lenthenBig;

                        return true;
                    }

                    if (
                        (IsPointInProfile(p1) && !p1IsOnProfileCurve)
                        ||
                        (IsPointInProfile(p2)  && !p2IsOnProfileCurve)
                        )

                    {
                        startLenghter = IsPointInProfile(p1)? (p1IsOnProfileCurve ? lenthenBig : lenthenSmall) : lenthenBig;
                        endLenghter = IsPointInProfile(p2)? (p2IsOnProfileCurve ? lenthenBig : lenthenSmall) : lenthenBig;

                       
                        return true;
                    }
                    return false;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Samples divisions + 1 normalized parameters from 0 to 1 inclusive; 10 divisions give 11
        /// points spaced 0.1 apart.
        /// </summary>
        private bool IsPointInProfileByDivison([NotNull] Curve curve, int divisions)
        {
            try
            {
                var step = 1d/divisions;
                for (int i = 0; i <= divisions; i++)
                {
                    if (IsPointInProfile(curve.Evaluate(i*step, true)))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }
        /// <summary>
        /// Casts a segment 1000 feet long from the point along BottomToTop, projects it onto the
        /// part plane and counts outer-loop crossings; an odd count means inside (1 crossing is
        /// inside, 2 is outside). Inner loops are not counted, so a point in an opening still reads
        /// as inside.
        /// </summary>
        private bool IsPointInProfile([CanBeNull] XYZ point)
        {
            if (point!=null)
            {
                var topToBottom = _fv.BottomToTop;
                Line testLine = LineUtils.NewLineBound(point, point + topToBottom * 1000);
                testLine = ProjectOnPartPlane(testLine) as Line;

                var res = _partProfile.Count(x => x.GetCurvesIntersectionPoint(testLine) != null);

                return res % 2 != 0;
            }

            return false;
        }
        /// <summary>
        /// A point counts as on the outline when it lies on any outer curve within a tolerance of
        /// 0.01.
        /// </summary>
        private bool IsPointOnProfileCurve([CanBeNull] XYZ point)
        {
            return point != null && _partProfile.IsPointOnAnyOfCurves(point, 0.01);
        }

     
       

   
     

    }
}
