/*
 * Trims the plate beams on either side of a ridge back to planes through the ridge's first two
 * beams, leaving a gap at the ridge when the ridge settings do not connect the top plates. The
 * constructor takes the document and the optional disallow-joins setting from the manager's frame.
 * CreateUpdateRidgeGap acts only for a non-zero even count of ridge beams and only when the ridge
 * has at least two beams. Any exception inside it is swallowed, so beams changed before a failure
 * keep their new curves.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities.NumericalUtils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges {
	public class PlatesGapWhenRidgesBetweenManager {
		private readonly WallFramingManager _frameManager;
		private readonly Document _doc;
		/// <summary>
		/// Stays false when the tool settings leave DissallowJoins without a value; passed to every
		/// AssignLocationCurve call.
		/// </summary>
		private readonly bool _disallowJoins;

		public PlatesGapWhenRidgesBetweenManager(WallFramingManager frameManager) {
			this._frameManager = frameManager;
			_doc = _frameManager.FrameHost.Document;

			if(_frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.HasValue) {
				_disallowJoins = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
			}
		}


		public void CreateUpdateRidgeGap(RidgeGapInfo ridgeGap) {
			try {
				if(ridgeGap.CountOfRidgeBeams.IsEven() && ridgeGap.CountOfRidgeBeams != 0) {
					if(!_frameManager.Frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.TopPlatesConnected) {
						var ridgeAllBeams = ridgeGap.Ridge.GetAllBeams(_doc);
						if(ridgeAllBeams.Count >= 2) {
							var leftRidgeBeam = ridgeAllBeams[0];
							var rightRidgeBeam = ridgeAllBeams[1];

							var leftBoxtomSegment = ridgeGap.SegmentOnLeft?.GetAllBeams(_doc);
							var rightBoxtomSegment = ridgeGap.SegmentOnRight?.GetAllBeams(_doc);


							// The left plane faces against LeftToRight and passes through the
							// start of the first ridge beam; the right plane faces along
							// LeftToRight and passes through the start of the second.
							var leftRidgePlane = PlaneUtils.NewPlane(this._frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), leftRidgeBeam.GetLocationCurveCurve().GetEndPoint(0));
							var rightRidgePlane = PlaneUtils.NewPlane(this._frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, rightRidgeBeam.GetLocationCurveCurve().GetEndPoint(0));

							// Beams of the left segment are cut back to the left plane, flagged
							// RIGHT_SIDE, and get their end slope recomputed from the new curve;
							// the right segment mirrors this with LEFT_SIDE and the start slope.
							leftBoxtomSegment?.ForEach(x => {
								UtilsWallPlus.AssignLocationCurve(x, x.GetLocationCurveLine().TrimLineToPlane(leftRidgePlane, false), null, null, _disallowJoins);
								x.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, true);
								x.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_END, x.GetSlope(this._frameManager.Frame.CommonWallFrameInfo.FrameV, true));
							});
							rightBoxtomSegment?.ForEach(x => {
								UtilsWallPlus.AssignLocationCurve(x, x.GetLocationCurveLine().TrimLineToPlane(rightRidgePlane, false), null, null, _disallowJoins);
								x.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, true);
								x.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_START, x.GetSlope(this._frameManager.Frame.CommonWallFrameInfo.FrameV, true));
							});
						}
					}
				}
			} catch {
			}
		}
  }
}
