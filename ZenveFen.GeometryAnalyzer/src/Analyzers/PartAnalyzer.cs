/*
 * Static helpers that find a part's front face from the frame's normal and turn it into profile
 * curves: a ProfileCurveModel oriented by the frame's left-to-right and bottom-to-top vectors, the
 * outer loop as a CurveArray or list, or that list plus inner loops. No state is kept, and every
 * call looks up the face again.
 */
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using ZenveFen.ElementUtils.PartUtilities;

namespace ZenveFen.GeometryAnalyzer.Analyzers {
    public static class PartAnalyzer {
        public static ProfileCurveModel GetPartProfileCurveModel(Part part, FrameVectorBase fv) {
            return ProfileCurveUtils.GetFaceProfileModel(PartUtilities.GetPartFrontFace(fv.Normal, part), fv.LeftToRight, fv.BottomToTop, true);
        }
        public static List<Curve> GetPartProfile(Part part, FrameVectorBase fv) {
            // Delegates to the CurveArray method, so both overloads return the same outer loop.
            return GetPartOuterEdgeLoopCurveArray(part, fv).ToList();
        }
        public static List <Curve> GetPartProfile(Part part, FrameVectorBase fv, out List<List<Curve>> innerLoops) {
            // The face is fetched once so that the outer profile and the inner loops come from the
            // same face.
            var face = PartUtilities.GetPartFrontFace(fv.Normal, part);
            var profile = BaseProfileManager.CalculateProfileFromFace(face);
            innerLoops = BaseProfileManager.CalculateInnerLoopsFromFace(face);
            return profile.ToList();
        }
        public static CurveArray GetPartOuterEdgeLoopCurveArray(Part part, FrameVectorBase fv) {
            return BaseProfileManager.CalculateProfileFromFace(PartUtilities.GetPartFrontFace(fv.Normal, part));
        }
    }
}
