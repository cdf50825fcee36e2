/*
 * Variant of the profile intersector for curves that cross the outline. Each crossing end whose
 * hits are all on the outer loop is moved out to the bounding planes of the outer profile. Every
 * crossing end is then lengthened by another 2 feet, and true is passed as the third
 * SplittingCurve argument where the base class passes false. Ends that hit an inner loop keep
 * their position and get only the 2-foot extension.
 */
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.WorkshopDrawings.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections
{
    public class PartProfileIntersectorForNRounds : PartPofileIntersector
    {
        /// <summary>
        /// Built lazily on first use from the outer profile's end points along BottomToTop and
        /// LeftToRight, then reused for later curves.
        /// </summary>
        private HeightAndWidthBoundingPlanes _heightWidthBound;
        public PartProfileIntersectorForNRounds(Part part, GeometryAnalyzer.ValueObjects.FrameVectorBase fv)
            : base(part, fv)
        {
            
        }
        /// <summary>
        /// Crossing is decided by IsCurveIntersectingProfile, which includes inner loops. The curve
        /// is extended to the bounds first and then by 2 feet. Example: a start that hits only the
        /// outer loop is moved to the bound plus 2 feet, while a non-crossing end stays where it
        /// is.
        /// </summary>
        public override SplittingCurve GetSplitingCurve(Curve curve, string tag, double explicitLengthenDistance = -1, Element splitCurveGeneratingElement = null)
        {
            bool startIsIntersecting, endIsIntersecting, startIsIntersectingInnerProfile, endIsIntersectingInnerProfile;
            if (IsCurveIntersectingProfile(curve, out startIsIntersecting, out endIsIntersecting, out startIsIntersectingInnerProfile, out endIsIntersectingInnerProfile))
            {
                double startLenght = 0;
                double endLenghter = 0;
                 //getting the Start or End point of curve that intersect part Profile

                if (startIsIntersecting)
                {
                    startLenght =  2;
                }

                if (endIsIntersecting)
                {
                    endLenghter =  2;
                }

                
                var lengthened = LengthenToMostDistantOuterProfilePoint(curve, startIsIntersecting, endIsIntersecting, startIsIntersectingInnerProfile, endIsIntersectingInnerProfile);

                return  new SplittingCurve(lengthened.LenthenCurve(startLenght, endLenghter),tag,true, false,splitCurveGeneratingElement);
            }
            
            return new SplittingCurve(curve, tag, false, false, splitCurveGeneratingElement);
        }

        private Curve LengthenToMostDistantOuterProfilePoint(Curve curve, bool startIsIntersecting,
            bool endIsIntersecting
            , bool startIsIntersectingInnerProfile, bool endIsIntersectingInnerProfile)
        {
            if (_heightWidthBound == null)
            {
                _heightWidthBound =
                    FourBoundingPlanesExtensions
                        .GetFromPointsByDirection(_partProfile.GetEndPoints(), _fv.BottomToTop,
                            _fv.LeftToRight);
            }

            //The intersect point of Inner profiles are preserved (intersectEndPoints treated as false)

            if (startIsIntersecting && !startIsIntersectingInnerProfile)
            {
                //changes curve start point
                curve = _heightWidthBound.LengthenCurveEndPointToBound(curve,0);
            }

            if (endIsIntersecting && !endIsIntersectingInnerProfile)
            {
                //changes curve end point
                curve = _heightWidthBound.LengthenCurveEndPointToBound(curve, 1);
            }

            return curve;
        }

        /// <summary>
        /// Behaves like the base version; in both, the curve overload called is this class's
        /// override.
        /// </summary>
        public override SplittingCurve GetSplitingCurve(Element element)
        {
            var curve = element.GetLocationCurveCurve();
            if (curve != null)
            {
                var tag = element.GetParameterValueInstaceOrTypeIntegerNotNulable("Split Part Priority").ToString();
                double explicitLengthenDistance = -1;

                return GetSplitingCurve(curve, tag, explicitLengthenDistance, element);
            }

            return new SplittingCurve(curve, string.Empty, false, false, null);
        }
       
    }
}
