/*
 * Computes the insert line of a vertical support stud from its start and end segments, oriented
 * bottom to top on the datum plane. In the inserted-point mode, the stud's existing profile curve
 * is clipped between the two segment beams. Otherwise, an origin on the start segment line is
 * shifted by DistanceFromLock along left-to-right, and a vertical line is dropped from the start
 * segment to the end segment there. GetOriginPoint exposes that origin for offset recalculation.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport
{
	public class VerticalSupportUtility
	{
		private readonly AdditionalVerticalAdditionalStudCreateData _createData;
		private readonly WallFramingManager _frameManager;

		public VerticalSupportUtility(AdditionalVerticalAdditionalStudCreateData createData,
			WallFramingManager frameManager)
		{
			_createData = createData;
			_frameManager = frameManager;
		}

		/// <summary>
		/// Returns null if any step throws, for example when a segment beam or line is missing.
		/// </summary>
		public Line GetVerticalSupportStudInsertLine()
		{
			Line result = null;
			try
			{
				if (_createData.Settings.LockToElementSettings.LockDirectionForm ==
				    MeasureDirection.FromInsertedPoint)
				{
					var curve = _createData.CreatedSegment.ProfileCurve.GetCurve();
					var startLocCurve = _createData.StartSegment.SegmentBeam.GetLocationCurveCurve();
					var endLocCurve = _createData.EndSegment.SegmentBeam.GetLocationCurveCurve();

					// The existing profile curve is cut back to where it meets the start and end
					// beam location curves.
					curve = _frameManager.DatumPlane.ClipCurveToCurveIntersections(curve, startLocCurve, endLocCurve);

					return CurveUtils.MakeCurveGoDirection(_frameManager.DatumPlane.PushCurveOnPlane(curve, false),
						_frameManager.DatumPlane.BottomToTop) as Line;
				}

				GetLongerCurveAndOriginPoints(out var endPoint, out var startPoint);
				// Both points move by the same DistanceFromLock along left-to-right, so the stud
				// stays vertical.
				startPoint = _frameManager.DatumPlane.OffsetPointOnLayerSurface(startPoint, _frameManager.DatumPlane.LeftToRight,
					_createData.Settings.LockToElementSettings.DistanceFromLock);
				endPoint = _frameManager.DatumPlane.OffsetPointOnLayerSurface(endPoint, _frameManager.DatumPlane.LeftToRight,
					_createData.Settings.LockToElementSettings.DistanceFromLock);
				// Each shifted point is snapped back onto its own segment line by intersecting a
				// vertical unbound line through it. Example: with DistanceFromLock 0.5, the stud
				// runs from the start segment to the end segment 0.5 to the right of the origin.
				startPoint = IntersectionUtils.GetCurvesIntersectionPoint(_createData.StartSegment.SegmentLine,
					LineUtils.NewLineUnbound(startPoint, _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop), null);
				endPoint = IntersectionUtils.GetCurvesIntersectionPoint(_createData.EndSegment.SegmentLine,
					LineUtils.NewLineUnbound(endPoint, _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop), null);

				var insertLine = LineUtils.NewLineBound(startPoint, endPoint);
				// Pushed onto the datum plane, then oriented bottom to top, so the first end is
				// always at the bottom.
				result = CurveUtils.MakeCurveGoDirection(_frameManager.DatumPlane.PushCurveOnPlane(insertLine, false),
					_frameManager.DatumPlane.BottomToTop) as Line;
			}
			catch
			{
				// ignored
			}
			return result;
		}

		/// <summary>
		/// Refreshes both segment beams first, so the segment lines read next are current. Then it
		/// finds the common line of the two segment lines relative to the frame's vectors.
		/// </summary>
		private Curve GetLongerCurveAndOriginPoints(out XYZ endPoint, out XYZ startPoint)
		{
			_createData.StartSegment.GetSegmentBeamAndRefreshInfo(_frameManager.FrameHost.Document, _frameManager);
			_createData.EndSegment.GetSegmentBeamAndRefreshInfo(_frameManager.FrameHost.Document, _frameManager);
			var line = _createData.StartSegment.SegmentLine;
			var line2 = _createData.EndSegment.SegmentLine;
			var commonLine = LineUtils.GetCommonLine2(line, line2, _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal,
				_frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop,
				_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, true);
			var originPoint = commonLine.GetEndPoint(0);
			// The origin switches to the other end of the common line when the vector between the
			// ends points along left-to-right. This fixes which end is used whatever way the
			// common line runs.
			if (commonLine.GetEndPoint(1).GetVector(originPoint).IsVectorPointingToSide(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight))
			{
				originPoint = commonLine.GetEndPoint(1);
			}
			// A plane with left-to-right as its normal passes through the origin; startPoint is
			// where it meets the start segment line, and endPoint where it meets the end segment
			// line.
			startPoint = IntersectionUtils.LinePlaneIntersection(PlaneUtils.NewPlane(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, originPoint), line);
			endPoint = IntersectionUtils.LinePlaneIntersection(PlaneUtils.NewPlane(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, originPoint), line2);
			return null;
		}

		/// <summary>
		/// Returns the unshifted origin on the start segment line, the point the picked-element
		/// offset is measured from.
		/// </summary>
		public XYZ GetOriginPoint()
		{
			GetLongerCurveAndOriginPoints(out var endPoint, out var startPoint);
			return startPoint;
		}
	}
}
