using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Marks a member's start or end as extended when the element it connects to there meets it in
    /// the kind of connection that the extension asks for: an L (at an end of that element) or a T
    /// (along it).
    /// </summary>
    public static class BeamEndExtendService
    {
        private const double Tolerance = 1e-3;

        public static void SetStartExtended(Element beam, FamilyInstance connectsTo, ExtendEndType extendEndType, XYZ normal)
        {
            SetExtended(beam, connectsTo, extendEndType, 0, GLOBAL_PARAMETERS.ExtendStart);
        }

        public static void SetEndExtended(Element beam, FamilyInstance connectsTo, ExtendEndType extendEndType, XYZ normal)
        {
            SetExtended(beam, connectsTo, extendEndType, 1, GLOBAL_PARAMETERS.ExtendEnd);
        }

        private static void SetExtended(Element beam, FamilyInstance connectsTo, ExtendEndType extendEndType, int end, string parameterName)
        {
            Curve beamCurve = (beam?.Location as LocationCurve)?.Curve;
            Curve otherCurve = (connectsTo?.Location as LocationCurve)?.Curve;
            bool extended = false;
            if (beamCurve != null && otherCurve != null && extendEndType != ExtendEndType.None)
            {
                XYZ point = beamCurve.GetEndPoint(end);
                XYZ onOther = otherCurve.Project(point)?.XYZPoint ?? point;
                bool isL = onOther.DistanceTo(otherCurve.GetEndPoint(0)) < Tolerance || onOther.DistanceTo(otherCurve.GetEndPoint(1)) < Tolerance;
                extended = extendEndType == ExtendEndType.ExtendWhenAnyConnection
                           || (extendEndType == ExtendEndType.ExtendWhenLConnection && isL)
                           || (extendEndType == ExtendEndType.ExtendWhenTConnection && !isL);
            }
            if (beam != null)
            {
                FramingParameterUtils.SetParameterValue(beam, parameterName, extended);
            }
        }
    }
}
