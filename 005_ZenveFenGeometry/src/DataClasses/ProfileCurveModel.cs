using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Geometry.DataClasses
{
    /// <summary>
    /// A profile's outline split into its bottom, left side, right side and top curves.
    /// </summary>
    public class ProfileCurveModel
    {
        public List<Curve> BottomCurves { get; set; }

        public List<Curve> LeftSideCurves { get; set; }

        public List<Curve> RightSideCurves { get; set; }

        public List<Curve> TopCurves { get; set; }

        public ProfileCurveModel(List<Curve> bottomCurves, List<Curve> leftSideCurves, List<Curve> rightSideCurves, List<Curve> topCurves)
        {
            BottomCurves = bottomCurves;
            LeftSideCurves = leftSideCurves;
            RightSideCurves = rightSideCurves;
            TopCurves = topCurves;
        }
    }
}
