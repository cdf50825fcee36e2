/*
 * Shared base for ridge updaters: the constructor caches the document, current layer width, frame
 * vectors, frame, level, host and opening boxes from the WallFramingManager. Insert curves for top
 * and bottom segments come from new profile insert-line calculators; GetInsertCurve picks the
 * curve end at a node through GetNeededEndPontForProfileNode and raises a vertical line to the
 * ridge's height, and the Fix methods move one end of a stud line onto a sloped segment's curve.
 * Get finds the segment two places along the plate list for a corner ridge, RotateRidge hands
 * beams to BeamRotator, and the opening checks read segment cut flags. Most helpers swallow
 * exceptions and fall back to a default result.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Utilities;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.Updaters;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges {
	public class RidgeUpdaterBase {
		protected readonly WallFramingManager _frameManager;

		protected readonly Document _doc;
		protected readonly double _currentLayerWidth;
		/// <summary>
		/// BottomToTop of these vectors is the up direction in every height test and projection
		/// below.
		/// </summary>
		protected readonly GeometryAnalyzer.ValueObjects.FrameVectorBase _fv;
		protected readonly TotalFrame _frame;
		protected readonly Level _frameLevel;
		protected readonly FramingHost _frameHost;


		protected readonly List<OrientedXYZBox> _frameOpeningBoxes;



		public RidgeUpdaterBase(
			WallFramingManager frameManager,
			List<OrientedXYZBox> openingBoxes) {
			_frameManager = frameManager;
			_frameOpeningBoxes = openingBoxes;

			_doc = _frameManager.FrameHost.Document;

			_currentLayerWidth = frameManager.Frame.GetCurrentLayerWidth();
			_fv = frameManager.FrameHost.Fv;

			_frame = _frameManager.Frame;
			_frameLevel = _frameManager.FrameHostLevel;
			_frameHost = _frameManager.FrameHost;
		}





		/// <summary>
		/// Builds a new calculator on each call and asks for the insert curve at the last
		/// connectable beam center.
		/// </summary>
		protected Curve GetTopSegmentCurve(ProfileSegment topSegment1) {
			var updater = new TopProfileInsertLineCalculator(_frameManager, 0);
			var lcTopSegment = updater.GetTopInsertCurve(topSegment1, PlateInsertLineType.LastConnectableBeamCenter);



			return lcTopSegment;
		}

		/// <summary>
		/// Returns its argument unchanged.
		/// </summary>
		protected static int GetPlateSubNumber(int mostTop) {
			return mostTop;
		}

		/// <summary>
		/// Bottom counterpart of GetTopSegmentCurve, using GetBottomSegmentInsertCurve2 with the
		/// same insert-line type.
		/// </summary>
		protected Curve GetBottomSegmentCurve(ProfileSegment topSegment1) {
			var updater = new BottomProfileInsertLineCalculator(_frameManager, 0);
			var lcTopSegment = updater.GetBottomSegmentInsertCurve2(topSegment1, PlateInsertLineType.LastConnectableBeamCenter);



			return lcTopSegment;
		}





		/// <summary>
		/// The ridge's line standing at the end of the top segment's insert line that lies at the
		/// node (or at the end given), from the height of the ridge's lower end up to that end.
		/// </summary>
		protected Line GetInsertCurve(Ridge ridge, TopProfileNode profileNode, ProfileSegment topSegment, XYZ direction, out int neededEndPoint, int givenEndPoint = -1) {
			var segmentCurve = GetTopSegmentCurve(topSegment);
			// A non-negative givenEndPoint skips the node lookup; the default -1 triggers it.
			neededEndPoint = givenEndPoint >= 0 ? givenEndPoint : GetNeededEndPontForProfileNode(profileNode, segmentCurve);
			var top = segmentCurve.GetEndPoint(neededEndPoint);
			var lower = GetRidgeEnd(ridge, false);
			// Only the vertical part of (lower - top) is used, so the line stays on the vertical
			// through top. Example: up (0,0,1), top (5,0,10), lower ridge end (3,0,4): dot product
			// -6, giving a line from (5,0,4) to (5,0,10).
			return LineUtils.NewLineBound(top + _fv.BottomToTop * (lower - top).DotProduct(_fv.BottomToTop), top);
		}

		/// <summary>
		/// The ridge's line standing on the end of the bottom segment's insert line that lies at
		/// the node (or at the end given), from that end up to the height of the ridge's upper end.
		/// </summary>
		protected Line GetInsertCurve(Ridge ridge, BottomProfileNode profileNode, ProfileSegment bottomSegment, XYZ direction, out int neededEndPoint, int givenEndPoint = -1) {
			var segmentCurve = GetBottomSegmentCurve(bottomSegment);
			neededEndPoint = givenEndPoint >= 0 ? givenEndPoint : GetNeededEndPontForProfileNode(profileNode, segmentCurve);
			var bottom = segmentCurve.GetEndPoint(neededEndPoint);
			var upper = GetRidgeEnd(ridge, true);
			// Same projection upward: bottom (2,0,0) with upper ridge end (4,0,7) and up (0,0,1)
			// gives a line from (2,0,0) to (2,0,7).
			return LineUtils.NewLineBound(bottom, bottom + _fv.BottomToTop * (upper - bottom).DotProduct(_fv.BottomToTop));
		}

		/// <summary>
		/// A ridge stud pushed aside from the node under a sloped top segment: its upper end moves
		/// along the stud onto the segment's insert line. Kept as it is where they do not meet.
		/// </summary>
		protected Line FixTopRidgeCurveWhenPushedToSide(Line line, Curve topSegmentCurve, Ridge ridge) {
			return MoveEndOntoCurve(line, topSegmentCurve, true);
		}

		/// <summary>
		/// A ridge stud pushed aside from the node over a sloped bottom segment: its lower end moves
		/// along the stud onto the segment's insert line.
		/// </summary>
		protected Line FixBottomRidgeCurveWhenPushedToSide(Line line, Curve bottomSegmentCurve, Ridge ridge) {
			return MoveEndOntoCurve(line, bottomSegmentCurve, false);
		}

		/// <summary>
		/// Intersects unbound copies of both curves and replaces the stud end asked for with the
		/// meeting point. Returns the line unchanged when either input is null, when there is no
		/// meeting point, or when the new line cannot be made. Example: line (0,0,0)-(0,0,8),
		/// upperEnd true, meeting (0,0,6) gives (0,0,0)-(0,0,6).
		/// </summary>
		private Line MoveEndOntoCurve(Line line, Curve curve, bool upperEnd) {
			if(line == null || curve == null) {
				return line;
			}
			var meeting = CurveUtils.MakeUnbound(line).GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(curve));
			if(meeting == null) {
				return line;
			}
			var p0 = line.GetEndPoint(0);
			var p1 = line.GetEndPoint(1);
			// For a line with no vertical extent the dot product is 0, so p1 counts as the lower
			// end.
			var p1IsUpper = (p1 - p0).DotProduct(_fv.BottomToTop) > 0;
			var moveP1 = p1IsUpper == upperEnd;
			return (moveP1 ? LineUtils.NewLineBound(p0, meeting) : LineUtils.NewLineBound(meeting, p1)) ?? line;
		}

		/// <summary>
		/// Picks the ridge end higher along BottomToTop; for two ends at the same height, upper
		/// returns p0 and lower returns p1.
		/// </summary>
		private XYZ GetRidgeEnd(Ridge ridge, bool upper) {
			var curve = ridge.ProfileCurve.GetCurve();
			var p0 = curve.GetEndPoint(0);
			var p1 = curve.GetEndPoint(1);
			var p1IsUpper = (p1 - p0).DotProduct(_fv.BottomToTop) > 0;
			return p1IsUpper == upper ? p1 : p0;
		}

		/// <summary>
		/// Returns 0 or 1, the end of the top insert curve that sits at the node. With both
		/// neighbouring segments found, the nearest pair of their endpoints marks the node by the
		/// left segment's point of that pair, and the insert-curve end closer to it wins. Example:
		/// left (0,0)-(4,3), right (4,3)-(8,0): p10 is 0, the node point is (4,3), and the insert
		/// end nearer (4,3) is returned.
		/// </summary>
		public int GetNeededEndPontForProfileNode(TopProfileNode node, Curve lcTopSegment) {
			try {
				if(node != null) {
					var leftBoxtomSegment = _frame.SearchTopProfileSegment(node.LeftSegmentUID);
					var rightBoxtomSegment = _frame.SearchTopProfileSegment(node.RightSegmentUID);

					if(leftBoxtomSegment != null && rightBoxtomSegment != null) {
						var p0_top_left = leftBoxtomSegment.ProfileCurve.GetStartPoint();
						var p1_top_left = leftBoxtomSegment.ProfileCurve.GetEndPoint();

						var p0_top_right = rightBoxtomSegment.ProfileCurve.GetStartPoint();
						var p1_top_right = rightBoxtomSegment.ProfileCurve.GetEndPoint();

						var p00 = p0_top_left.DistanceTo(p0_top_right);
						var p01 = p0_top_left.DistanceTo(p1_top_right);
						var p10 = p1_top_left.DistanceTo(p0_top_right);
						var p11 = p1_top_left.DistanceTo(p1_top_right);

						var minValue = new List<double>() { p00, p01, p10, p11 }.Min();
						XYZ findedPoint = null;

						// Later matches overwrite earlier ones, so on ties the last matching pair
						// decides; p00 and p01 select the left start, p10 and p11 the left end.
						if(p00.IsDoublesEqual(minValue)) {
							findedPoint = p0_top_left;
						}
						if(p01.IsDoublesEqual(minValue)) {
							findedPoint = p0_top_left;
						}
						if(p10.IsDoublesEqual(minValue)) {
							findedPoint = p1_top_left;
						}
						if(p11.IsDoublesEqual(minValue)) {
							findedPoint = p1_top_left;
						}

						var lc_t_p0 = lcTopSegment.GetEndPoint(0);
						var lc_t_p1 = lcTopSegment.GetEndPoint(1);

						var distanceToP0 = findedPoint.DistanceTo(lc_t_p0);
						var distanceToP1 = findedPoint.DistanceTo(lc_t_p1);

						// Equal distances return 1.
						if(distanceToP0 < distanceToP1) {
							return 0;
						} else {
							return 1;
						}
					} else {
						try {
							var resultSegment = leftBoxtomSegment ?? rightBoxtomSegment;
							if(resultSegment != null) {
								// With one neighbour only: a vertical segment (parallel to
								// BottomToTop either way) decides by which insert end coincides
								// with one of its endpoints, end 1 tested first, then by which end
								// lies nearer the segment curve, ties giving 0.
								var isVectorsEqual = resultSegment.ProfileCurve.GetVector().IsVectorsEqualAnySide(_fv.BottomToTop);
								if(isVectorsEqual) {
									if(lcTopSegment.GetEndPoint(1).IsTwoPointsEqual(resultSegment.ProfileCurve.GetStartPoint()) ||
										 lcTopSegment.GetEndPoint(1).IsTwoPointsEqual(resultSegment.ProfileCurve.GetEndPoint())) {
										return 1;
									}
									if(lcTopSegment.GetEndPoint(0).IsTwoPointsEqual(resultSegment.ProfileCurve.GetStartPoint()) ||
										 lcTopSegment.GetEndPoint(0).IsTwoPointsEqual(resultSegment.ProfileCurve.GetEndPoint())) {
										return 0;
									}
									var distP1 = resultSegment.ProfileCurve.GetCurve().Distance(lcTopSegment.GetEndPoint(1));
									var distP0 = resultSegment.ProfileCurve.GetCurve().Distance(lcTopSegment.GetEndPoint(0));

									if(distP1 < distP0) {
										return 1;
									} else {
										return 0;
									}


								} else if(GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame) {
									var sp_ = resultSegment.ProfileCurve.GetStartPoint();
									var ep_ = resultSegment.ProfileCurve.GetEndPoint();
									var loc = _frame.CommonWallFrameInfo.GetFrameHost(_doc).ParentHost.GetLocationCurveCurve();

									var pt_0 = loc.GetEndPoint(0);
									var pt_1 = loc.GetEndPoint(1);

									var loc_sp = loc.GetPointProjected(sp_);
									var loc_ep = loc.GetPointProjected(ep_);

									if(loc_sp.IsAlmostEqualTo(pt_0.GetXYZWithZ(loc_sp.Z))) {
										return 1;
									} else if(loc_sp.IsAlmostEqualTo(pt_1.GetXYZWithZ(loc_sp.Z))) {
										return 1;
									} else if(loc_ep.IsAlmostEqualTo(pt_0.GetXYZWithZ(loc_ep.Z))) {
										return 0;
									} else if(loc_ep.IsAlmostEqualTo(pt_1.GetXYZWithZ(loc_ep.Z))) {
										return 0;
									} else {
										if(resultSegment is RightTopProfileSegment) {
											return 0;
										} else {
											return 1;
										}
									}
								} else {
									// Outside wall frames a sloped single neighbour is decided by
									// type alone: RightTopProfileSegment gives 0, any other type
									// 1.
									if(resultSegment is RightTopProfileSegment) {
										return 0;
									} else {
										return 1;
									}
								}


							}
						} catch {
						}
					}
				}
			} catch {
			}


			// Reached on a null node, on no neighbour found, or on any exception.
			return 1;
		}
		/// <summary>
		/// Bottom counterpart: lcTopSegment here holds the bottom insert curve, and a sloped single
		/// neighbour is decided only by whether it is a BottomRightProfileSegment, with no wall-end
		/// test.
		/// </summary>
		public int GetNeededEndPontForProfileNode(BottomProfileNode node, Curve lcTopSegment) {
			try {
				if(node != null) {
					var leftBoxtomSegment = _frame.SearchBottomProfileSegment(node.LeftSegmentUID);
					var rightBoxtomSegment = _frame.SearchBottomProfileSegment(node.RightSegmentUID);

					if(leftBoxtomSegment != null && rightBoxtomSegment != null) {
						var p0_top_left = leftBoxtomSegment.ProfileCurve.GetStartPoint();
						var p1_top_left = leftBoxtomSegment.ProfileCurve.GetEndPoint();

						var p0_top_right = rightBoxtomSegment.ProfileCurve.GetStartPoint();
						var p1_top_right = rightBoxtomSegment.ProfileCurve.GetEndPoint();

						var p00 = p0_top_left.DistanceTo(p0_top_right);
						var p01 = p0_top_left.DistanceTo(p1_top_right);
						var p10 = p1_top_left.DistanceTo(p0_top_right);
						var p11 = p1_top_left.DistanceTo(p1_top_right);

						var minValue = new List<double>() { p00, p01, p10, p11 }.Min();
						XYZ findedPoint = null;

						if(p00.IsDoublesEqual(minValue)) {
							findedPoint = p0_top_left;
						}
						if(p01.IsDoublesEqual(minValue)) {
							findedPoint = p0_top_left;
						}
						if(p10.IsDoublesEqual(minValue)) {
							findedPoint = p1_top_left;
						}
						if(p11.IsDoublesEqual(minValue)) {
							findedPoint = p1_top_left;
						}

						var lc_t_p0 = lcTopSegment.GetEndPoint(0);
						var lc_t_p1 = lcTopSegment.GetEndPoint(1);

						var distanceToP0 = findedPoint.DistanceTo(lc_t_p0);
						var distanceToP1 = findedPoint.DistanceTo(lc_t_p1);

						if(distanceToP0 < distanceToP1) {
							return 0;
						} else {
							return 1;
						}
					} else {
						try {
							var resultSegment = leftBoxtomSegment ?? rightBoxtomSegment;
							if(resultSegment != null) {
								var isVectorsEqual = resultSegment.ProfileCurve.GetVector().IsVectorsEqualAnySide(this._fv.BottomToTop);
								if(isVectorsEqual) {
									if(lcTopSegment.GetEndPoint(1).IsTwoPointsEqual(resultSegment.ProfileCurve.GetStartPoint()) ||
										 lcTopSegment.GetEndPoint(1).IsTwoPointsEqual(resultSegment.ProfileCurve.GetEndPoint())) {
										return 1;
									}
									if(lcTopSegment.GetEndPoint(0).IsTwoPointsEqual(resultSegment.ProfileCurve.GetStartPoint()) ||
										 lcTopSegment.GetEndPoint(0).IsTwoPointsEqual(resultSegment.ProfileCurve.GetEndPoint())) {
										return 0;
									}
									var distP1 = resultSegment.ProfileCurve.GetCurve().Distance(lcTopSegment.GetEndPoint(1));
									var distP0 = resultSegment.ProfileCurve.GetCurve().Distance(lcTopSegment.GetEndPoint(0));

									if(distP1 < distP0) {
										return 1;
									} else {
										return 0;
									}


								} else {
									if(resultSegment is BottomRightProfileSegment) {
										return 0;
									} else {
										return 1;
									}

								}


							}
						} catch {
						}
					}
				}
			} catch {
			}


			return 1;
		}
		/// <summary>
		/// Builds the helper for a corner ridge from the node's non-vertical segment and the plate
		/// segment two places away from it, forward when it is the node's left side and backward
		/// when it is the right side. The list is the top plate segments, or the bottom ones for a
		/// bottom node. Returns null when neither side matches, the index falls outside the list,
		/// or anything throws.
		/// </summary>
		public CornerRidgeHelper Get(ProfileSegment leftSegment, ProfileSegment rightSegment, ProfileNode profileNode, XYZ vectorToHigherSide, FrameVectorBase fv) {
			CornerRidgeHelper result = null;

			try {
				var nonVerticalSegmentInCornerRidge = leftSegment;
				// The left segment is used unless its pitch is 90 or 270 degrees, in which case
				// the right one is taken.
				if(nonVerticalSegmentInCornerRidge.Pitch.Is90Or270Angle()) {
					nonVerticalSegmentInCornerRidge = rightSegment;
				}

				bool isRightRotateBySlopeDirection = true;
				ProfileSegment rightsegmentToRidge = null;
				// && binds tighter than ||, so the second test matches only a node without a left
				// UID whose non-vertical segment is the right one.
				if(nonVerticalSegmentInCornerRidge.UID == profileNode.LeftSegmentUID || profileNode.LeftSegmentUID == null && nonVerticalSegmentInCornerRidge.UID == rightSegment.UID) {
					isRightRotateBySlopeDirection = false;
					var newRidgeSegments = _frame.GetTopPlateSegments().Cast<ProfileSegment>().ToList();
					if(profileNode is BottomProfileNode) {
						newRidgeSegments = _frame.GetBottomPlateSegments(true);
					}

					var index = newRidgeSegments.FindIndex(x => x.UID == nonVerticalSegmentInCornerRidge.UID);
					try {
						// An index outside the list throws, is caught, and leaves
						// rightsegmentToRidge null, so no helper is built.
						rightsegmentToRidge = newRidgeSegments[index + 2];
					} catch {
					}
				} else if(nonVerticalSegmentInCornerRidge.UID == profileNode.RightSegmentUID || profileNode.RightSegmentUID == null && nonVerticalSegmentInCornerRidge.UID == leftSegment.UID) {
					var newRidgeSegments = _frame.GetTopPlateSegments().Cast<ProfileSegment>().ToList();
					if(profileNode is BottomProfileNode) {
						newRidgeSegments = _frame.GetBottomPlateSegments(true);
					}
					var index = newRidgeSegments.FindIndex(x => x.UID == nonVerticalSegmentInCornerRidge.UID);
					try {
						rightsegmentToRidge = newRidgeSegments[index - 2];
					} catch {
					}
				}


				if(rightsegmentToRidge != null) {
					var higherSideComparer = new XYZ_ByDirectionComparer(vectorToHigherSide);
					// The segment found higher by the comparer along vectorToHigherSide is passed
					// first; the far segment's end is compared with the near one's start in this
					// branch, and its start with the near one's end in the other, and the
					// direction is LeftToRight or its negation to match the order and branch.
					if(isRightRotateBySlopeDirection) {
						if(higherSideComparer.IsGreater(rightsegmentToRidge.ProfileCurve.GetEndPoint(), nonVerticalSegmentInCornerRidge.ProfileCurve.GetStartPoint())) {
							result = new CornerRidgeHelper(rightsegmentToRidge, nonVerticalSegmentInCornerRidge, fv.LeftToRight);
						} else {
							result = new CornerRidgeHelper(nonVerticalSegmentInCornerRidge, rightsegmentToRidge, fv.LeftToRight.Negate());
						}
					} else {
						if(higherSideComparer.IsGreater(rightsegmentToRidge.ProfileCurve.GetStartPoint(), nonVerticalSegmentInCornerRidge.ProfileCurve.GetEndPoint())) {
							result = new CornerRidgeHelper(rightsegmentToRidge, nonVerticalSegmentInCornerRidge, fv.LeftToRight.Negate());
						} else {
							result = new CornerRidgeHelper(nonVerticalSegmentInCornerRidge, rightsegmentToRidge, fv.LeftToRight);
						}
					}
				}


			} catch {
			}

			return result;
		}


		/// <summary>
		/// Any node that is not a BottomProfileNode goes to the top path; a node of neither type
		/// reaches it as null, throws inside, and yields false.
		/// </summary>
		protected bool RotateRidge(ProfileNode profileNode, FamilyInstance beam) {
			if(profileNode is BottomProfileNode) {
				return RotateBottomRidge(profileNode as BottomProfileNode, beam);
			} else {
				return RotateTopRidge(profileNode as TopProfileNode, beam);
			}
		}
		/// <summary>
		/// A missing right UID is filled with the segment after the left one, then a missing left
		/// UID with the segment after the (possibly filled) right one, before both are looked up.
		/// Bottom ridges pass isRightSide true, top ridges false; any exception gives false.
		/// </summary>
		private bool RotateBottomRidge(BottomProfileNode profileNode, FamilyInstance beam) {
			var isOk = false;
			try {
				var isRightSide = true;
				var isRotateHorSheathing = _frame.IsBottomRotateBySlope();
				var segmentUID_0 = profileNode.LeftSegmentUID;
				var segmentUID_1 = profileNode.RightSegmentUID;
				if(string.IsNullOrWhiteSpace(segmentUID_1)) {
					segmentUID_1 = _frame.SearchNextBottomProfileSegment(segmentUID_0);
				}
				if(string.IsNullOrWhiteSpace(segmentUID_0)) {
					segmentUID_0 = _frame.SearchNextBottomProfileSegment(segmentUID_1);
				}

				var segment_0 = _frame.SearchBottomProfileSegment(segmentUID_0);
				var segment_1 = _frame.SearchBottomProfileSegment(segmentUID_1);

				isOk = BeamRotator.RotateIfRidgeIsPartOfProfile(isRotateHorSheathing, segment_0, _frame.CommonWallFrameInfo.FrameV, isRightSide, segment_1, beam, _frame.GetCreateBeamData());
			} catch {
			}

			return isOk;
		}
		private bool RotateTopRidge(TopProfileNode profileNode, FamilyInstance beam) {
			var isOk = false;
			try {
				var isRightSide = false;
				var isRotateHorSheathing = _frame.IsTopRotateBySlope();
				var segmentUID_0 = profileNode.LeftSegmentUID;
				var segmentUID_1 = profileNode.RightSegmentUID;
				if(string.IsNullOrWhiteSpace(segmentUID_1)) {
					segmentUID_1 = _frame.SearchNextTopProfileSegment(segmentUID_0);
				}
				if(string.IsNullOrWhiteSpace(segmentUID_0)) {
					segmentUID_0 = _frame.SearchNextTopProfileSegment(segmentUID_1);
				}

				var segment_0 = _frame.SearchTopProfileSegment(segmentUID_0);
				var segment_1 = _frame.SearchTopProfileSegment(segmentUID_1);

				isOk = BeamRotator.RotateIfRidgeIsPartOfProfile(isRotateHorSheathing, segment_0, _frame.CommonWallFrameInfo.FrameV, isRightSide, segment_1, beam, _frame.GetCreateBeamData());
			} catch {
			}

			return isOk;
		}





		/// <summary>
		/// True when the left segment is cut by an opening at the chosen end, or the right segment,
		/// if any, is cut at the opposite end: end 0 checks the right segment's end, end 1 its
		/// start. leftSegment must not be null.
		/// </summary>
		protected static bool IsRidgeOnCutByOpeningProfileEnds(int neededEndPoint, ProfileSegment leftSegment, ProfileSegment rightSegment) {
			return
					(neededEndPoint == 0 && leftSegment.StartIsCuttedByOpening) ||
					(neededEndPoint == 1 && leftSegment.EndIsCuttedByOpening) ||
					((neededEndPoint + 1) % 2 == 0 && rightSegment != null && rightSegment.StartIsCuttedByOpening) ||
					((neededEndPoint + 1) % 2 == 1 && rightSegment != null && rightSegment.EndIsCuttedByOpening);
		}

		/// <summary>
		/// Single-segment form: checks only the connecting segment's cut flag at the chosen end;
		/// any end other than 0 or 1 gives false.
		/// </summary>
		protected static bool IsRidgeOnCutByOpeningProfileEnds(ProfileSegment connectingSegment, int neededEndPoint) {
			return
					(neededEndPoint == 0 && connectingSegment.StartIsCuttedByOpening) ||
					(neededEndPoint == 1 && connectingSegment.EndIsCuttedByOpening);
		}
	}
}
