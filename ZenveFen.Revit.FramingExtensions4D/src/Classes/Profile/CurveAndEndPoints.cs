/*
 * Wraps a Revit curve with its start and end points, which are read once in the constructor, so
 * reassigning Curve later leaves them unchanged; JoinsToPoint matches a point against either end.
 */
using ZenveFen.Geometry;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile {
	public class CurveAndEndPoints {
		public Curve Curve { get; set; }
		public XYZ StartPoint { get; set; }
		public XYZ EndPoint { get; set; }

		public CurveAndEndPoints(Curve curve) {
			Curve = curve;
			StartPoint = CurveUtils.GetEndPoint(curve, 0);
			EndPoint = CurveUtils.GetEndPoint(curve, 1);
		}

		public bool JoinsToPoint(XYZ point) {
			return PointUtils.IsTwoPointsEqual(StartPoint, point) || PointUtils.IsTwoPointsEqual(EndPoint, point);
		}
	}
}
