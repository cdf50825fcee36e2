// Stand-in for Autodesk.Revit.DB.LocationCurve (Revit API): an element placed along a curve.
namespace Autodesk.Revit.DB
{
    public class LocationCurve : Location
    {
        public LocationCurve(Curve curve)
        {
            Curve = curve;
        }

        public Curve Curve { get; set; }

        private readonly JoinType[] _joinTypes = { JoinType.Abut, JoinType.Abut };

        /// <summary>How the curve meets the curves joined at its end (0 or 1); Abut until set.</summary>
        public JoinType get_JoinType(int end) => _joinTypes[end];

        public void set_JoinType(int end, JoinType joinType)
        {
            _joinTypes[end] = joinType;
        }
    }
}
