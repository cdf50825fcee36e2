/*
 * Models a frame host's datum, which is either a flat plane or a cylindrical face built from an
 * arc, and offers projection, intersection, offset and distance operations that branch on which
 * kind is set. The static factories choose the kind: an arc gives a cylindrical datum, with both a
 * bound face and a face extended almost to a full circle, while any other curve gives a plane
 * through its start point with the host's normal. In PointProjectionOnPlane and
 * CurvePlaneIntersection, FramePlane is checked before FrameFace, and the extended face is
 * preferred over the bound one. Many methods catch exceptions and then return null, the input
 * unchanged, or a straight-line fallback, so callers must expect those results.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.ElementUtils;
using ZenveFen.GeometryAnalyzer.ValueObjects;

using Curve = Autodesk.Revit.DB.Curve;
using XYZ = Autodesk.Revit.DB.XYZ;
using Line = Autodesk.Revit.DB.Line;
using System;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile {
	/// <summary>
	/// Inherits LeftToRight, BottomToTop and Normal from FrameVectors; these orient CurrentArc and
	/// serve as straight fallbacks.
	/// </summary>
	public class FrameDatumPlane : FrameVectors {
		public FramingHost FrameHost { get; private set; }
		public Plane FramePlane { get; internal set; }
		public CylindricalFace FrameFace { get; private set; }
		/// <summary>
		/// Null when building the extended face threw, in which case projections and intersections
		/// use FrameFace.
		/// </summary>
		public CylindricalFace FrameFaceUnbound { get; private set; }
		/// <summary>
		/// Oriented by the constructor to run along LeftToRight when reversal succeeds, so arc
		/// parameters grow from left to right.
		/// </summary>
		public Arc CurrentArc { get; private set; }
		public XYZ ArcVector { get; private set; }


		/// <summary>
		/// A flat datum whose plane the caller sets.
		/// </summary>
		public FrameDatumPlane(FramingHost frameHost) : base(frameHost.ParentHost) {
			FrameHost = frameHost;
		}

		public FrameDatumPlane(FramingHost frameHost, Plane framePlane) : base(frameHost.ParentHost) {
			FrameHost = frameHost;
			FramePlane = framePlane;
		}

		public FrameDatumPlane(FramingHost frameHost, CylindricalFace cylindricalOnLayer, CylindricalFace cylindricalOnLayerUnbound, Arc arc) : base(frameHost.ParentHost) {
			FrameHost = frameHost;
			FrameFace = cylindricalOnLayer;
			FrameFaceUnbound = cylindricalOnLayerUnbound;
			ArcVector = VectorUtils.GetVectorOfCurve(arc);
			// The arc is reversed when its direction differs from LeftToRight; if reversal throws,
			// the original arc is kept.
			if (!VectorUtils.IsVectorsEqual(LeftToRight, ArcVector)) {
				try {
					arc = CurveUtils.ReverseCurve(arc) as Arc;
				} catch {
				}
			}
			CurrentArc = arc;
			// Recomputed after the possible reversal so that ArcVector describes CurrentArc as
			// stored.
			ArcVector = VectorUtils.GetVectorOfCurve(arc);
		}

		public static FrameDatumPlane GetArcFrameDatumPlane(Arc currentLayerArc, FramingHost frameHost) {
			FrameDatumPlane layerFrameDatumPlane = null;
			CylindricalFace cylindricalOnLayer = HostObjectUtilities.GetCylindricalFaceOnArc(currentLayerArc);
			CylindricalFace cylindricalOnLayerUnbound = null;
			try {
				Arc layerArcClonedUnbound = currentLayerArc.Clone() as Arc;
				layerArcClonedUnbound.MakeUnbound();
				double layerArcClonedUnboundLength = layerArcClonedUnbound.ApproximateLength;
				// The extension is the full-circle length minus the arc length minus 0.002, split
				// evenly over both ends. For example, with a circle of 10 and an arc of 4, each
				// end grows by 2.999, giving 9.998 and leaving a 0.002 gap.
				double lengthenDoubleStart = (layerArcClonedUnboundLength - currentLayerArc.ApproximateLength - 0.002);
				Arc barCurve = CurveUtils.LenthenCurveArc(currentLayerArc.Clone(), lengthenDoubleStart / 2, lengthenDoubleStart / 2) as Arc;
				cylindricalOnLayerUnbound = HostObjectUtilities.GetCylindricalFaceOnArc(barCurve);
			} catch {
			}
			layerFrameDatumPlane = new FrameDatumPlane(frameHost, cylindricalOnLayer, cylindricalOnLayerUnbound, currentLayerArc);
			return layerFrameDatumPlane;
		}

		public static FrameDatumPlane GetLocationCurveDatumnPlane(HostObject frameHost) {
			return GetLocationCurveDatumnPlane(new FramingHost(frameHost));
		}
		public static FrameDatumPlane GetCoreLayerDatumnPlane(HostObject frameHost, Curve coreLayerCurve) {
			return GetCurveDatumnPlane(new FramingHost(frameHost), coreLayerCurve);
		}

		/// <summary>
		/// Works on a copy of the host's location curve; returns null when the curve can't be read
		/// or the datum can't be built.
		/// </summary>
		public static FrameDatumPlane GetLocationCurveDatumnPlane(FramingHost frameHost) {
			try {
				Curve locationCurveCurve = LocationUtils.GetLocationCurveCurve(frameHost.ParentHost);
				locationCurveCurve = locationCurveCurve.Clone();
				return GetCurveDatumnPlane(frameHost, locationCurveCurve);
			} catch {
			}
			return null;
		}

		/// <summary>
		/// Arcs give a cylindrical datum; any other curve gives a plane with the host's normal
		/// through the curve's start point. Returns null on failure.
		/// </summary>
		public static FrameDatumPlane GetCurveDatumnPlane(FramingHost frameHost, Curve curve) {
			try {
				if (curve is Arc) {
					return GetArcFrameDatumPlane(curve as Arc, frameHost);
				} else {
					var locationCurvePlane = PlaneUtils.NewPlane(frameHost.Fv.Normal, CurveUtils.GetEndPoint(curve, 0));
					return new FrameDatumPlane(frameHost, locationCurvePlane);
				}
			} catch {
			}
			return null;
		}

		/// <summary>
		/// Returns the input curve when it is null or when any step throws, including arc creation.
		/// </summary>
		public Curve PushCurveOnPlane(Curve curve, bool isHorizontal = false) {
			try {
				if (curve != null) {
					XYZ startCurvePoint = null;
					XYZ endCurvePoint = null;
					if (curve.IsBound) {
						startCurvePoint = CurveUtils.GetEndPoint(curve, 0);
						endCurvePoint = CurveUtils.GetEndPoint(curve, 1);
					} else {
						startCurvePoint = curve.Evaluate(0, false);
						endCurvePoint = curve.Evaluate(1, false);
					}
					XYZ startProj = PointProjectionOnPlane(startCurvePoint);
					XYZ endProj = PointProjectionOnPlane(endCurvePoint);
					if (curve is Arc) {
						// Only the start point's offset is measured, and the arc is shifted by
						// that amount within its own plane. The sign is positive when the offset
						// runs along tangent × arc normal, which is the direction CreateOffset
						// treats as positive.
						XYZ offsetVector = VectorUtils.GetVector(startCurvePoint, startProj);
						double offsetValue = PointUtils.GetDistanceInVerctorWithSign(startProj, startCurvePoint, offsetVector);
						if (!DoubleUtilities.IsDoublesEqual(offsetValue, 0)) {
							XYZ crossVec = curve.ComputeDerivatives(0, true).BasisX.Normalize().CrossProduct((curve as Arc).Normal);
							if (VectorUtils.IsVectorsEqual(crossVec, offsetVector)) {
								offsetValue = Math.Abs(offsetValue);
							} else {
								offsetValue = -Math.Abs(offsetValue);

							}
							return curve.CreateOffset(offsetValue, (curve as Arc).Normal);
						}
						return curve;
					} else if (FrameFace != null && (VectorUtils.IsVectorsEqualAnySide(VectorUtils.GetVectorOfCurve(curve), LeftToRight) || isHorizontal)) {

						// On a cylindrical datum, a curve along LeftToRight (or one flagged
						// horizontal) becomes an arc through its projected ends and a third point
						// on the datum.
						XYZ basePoint = null;
						Arc arc;
						try {
							// The third point sits at the mean of the two end parameters on
							// CurrentArc. For example, 0.2 and 0.8 give 0.5 in either order. It
							// takes the start projection's Z and is then projected back onto the
							// datum.
							var arcFactor1 = CurveUtils.GetRawParameterByPoint(CurrentArc,
								ProjectionUtils.GetPointProjected(CurrentArc, startProj));
							var arcFactor2 = CurveUtils.GetRawParameterByPoint(CurrentArc,
								ProjectionUtils.GetPointProjected(CurrentArc, endProj));
							arcFactor1 = CurveUtils.GetArcStartEndDegree(CurrentArc, arcFactor1, ref arcFactor2);
							double selectedArcFactor = 0;
							if (arcFactor1 < arcFactor2) {
								double addHalfDistanceDouble = (System.Math.Abs(arcFactor2 - arcFactor1)) / 2;
								selectedArcFactor = arcFactor1 + addHalfDistanceDouble;
							} else {
								double addHalfDistanceDouble = (System.Math.Abs(arcFactor1 - arcFactor2)) / 2;
								selectedArcFactor = arcFactor1 - addHalfDistanceDouble;
							}
							basePoint = CurrentArc.Evaluate(selectedArcFactor, false);
							basePoint = PointUtils.GetXYZWithZ(basePoint, startProj.Z);
							basePoint = PushPointsOnPlane(basePoint);
						} catch {
						}
						// Used when the arc-parameter route threw or its projection returned null:
						// the chord midpoint is pushed onto the datum instead.
						if (basePoint == null) {
							basePoint = PushPointsOnPlane(PointUtils.GetMiddlePoint(startProj, endProj));
						}
						arc = Arc.Create(startProj, endProj, basePoint);
						if (!curve.IsBound) {
							arc.MakeUnbound();
						}
						return arc;
					} else {
						// Remaining cases (a plane datum, or a cylindrical datum with a
						// non-horizontal curve) become a straight line between the projections,
						// keeping the input's boundedness.
						if (curve.IsBound) {
							return LineUtils.NewLineBound(startProj, endProj);
						} else {
							return LineUtils.NewLineUnbound(startProj, VectorUtils.GetVector(startProj, endProj));
						}
					}
				}
			} catch {
			}
			return curve;
		}

		/// <summary>
		/// Translates the whole curve so that its start point lands where a vertical line through
		/// it meets FramePlane, keeping the curve's shape. The search line reaches 100 units above
		/// and below the start point. Cylindrical datums get the curve back unchanged, and
		/// exceptions propagate because nothing here catches them.
		/// </summary>
		public Curve PushCurveOnPlaneShaftLike(Curve curve) {
			if ((curve != null) && (this.FramePlane != null)) {
				XYZ startPoint;
				if (curve.IsBound) {
					startPoint = CurveUtils.GetEndPoint(curve, 0);
				} else {
					startPoint = curve.Evaluate(0, false);
				}
				XYZ startProj = IntersectionUtils.LinePlaneIntersectionRealNotProjection(FramePlane, LineUtils.NewLineBound((startPoint + XYZ.BasisZ.Negate() * 100), (startPoint + XYZ.BasisZ * 100)));
				XYZ offsetVector = VectorUtils.GetVector(startPoint, startProj);
				double offsetValue = PointUtils.GetDistanceInVerctorWithSign(startPoint, startProj, offsetVector);
				Transform transform = Transform.CreateTranslation(offsetVector * offsetValue);
				return curve.CreateTransformed(transform);
			}
			return curve;
		}

		/// <summary>
		/// Works on a clone so CurrentArc keeps its bounds; throws when CurrentArc is null, and
		/// both callers catch that.
		/// </summary>
		public Curve GetCurrentArcUnbound() {
			Curve returnCurve = CurrentArc.Clone();
			returnCurve.MakeUnbound();
			return returnCurve;
		}

		/// <summary>
		/// Uses FramePlane only, so it is meant for flat datums.
		/// </summary>
		public XYZ GetLinesIntersectionPointOnPlane(Line sillLcUnbound, Line line) {
			return IntersectionUtils.GetLinesIntersectionPointOnPlane(FramePlane, sillLcUnbound, line);
		}

		/// <summary>
		/// Returns null on failure; PushCurveOnPlane checks for this and falls back to the chord
		/// midpoint.
		/// </summary>
		public XYZ PushPointsOnPlane(XYZ p) {
			try {
				return PointProjectionOnPlane(p);
			} catch {
			}
			return null;
		}

		/// <summary>
		/// Points whose projection throws are skipped, so the result can be shorter than the input
		/// and indices may not line up.
		/// </summary>
		public List<XYZ> PushPointsOnPlane(List<XYZ> intersect) {
			List<XYZ> pushedPoints = new List<XYZ>();
			try {
				foreach (var point in intersect) {
					try {
						pushedPoints.Add(PointProjectionOnPlane(point));
					} catch {
					}
				}
			} catch {
			}
			return pushedPoints;
		}

		/// <summary>
		/// Projecting onto the extended face lets points beyond the arc's ends still land on the
		/// cylinder. Returns null when neither FramePlane nor FrameFace is set.
		/// </summary>
		public XYZ PointProjectionOnPlane(XYZ point) {
			try {
				if (FramePlane != null) {
					return ProjectionUtils.PointProjectionOnPlane(FramePlane, point);
				} else if (FrameFace != null) {
					if (FrameFaceUnbound != null) {
						return ProjectionUtils.GetPointProjected(FrameFaceUnbound, point);
					} else {
						return ProjectionUtils.GetPointProjected(FrameFace, point);
					}
				}
			} catch {
			}
			return null;
		}

		/// <summary>
		/// With extend the curve is extended to unbound first, so the hit may lie
		/// outside its ends. On a cylinder with several hits on a bound curve, the one closest to
		/// either original end wins.
		/// </summary>
		public XYZ CurvePlaneIntersection(Curve curve, bool extend = true) {
			try {
				// Cloned so that extending does not alter the caller's curve.
				Curve curveToProject = curve.Clone();
				if (extend)
					curveToProject = CurveUtils.MakeUnbound(curveToProject);
				if (FramePlane != null) {
					return IntersectionUtils.CurvePlaneIntersection(curveToProject, FramePlane, curve);
				} else if (FrameFace != null) {
					List<XYZ> intersectionList = new List<XYZ>();
					if (FrameFaceUnbound != null) {
						intersectionList = IntersectionUtils.GetIntersections(curveToProject, FrameFaceUnbound);
					} else {
						intersectionList = IntersectionUtils.GetIntersections(curveToProject, FrameFace);
					}
					if (intersectionList.Count > 1 && curve.IsBound) {
						try {
							XYZ start = CurveUtils.GetEndPoint(curve, 0);
							XYZ end = CurveUtils.GetEndPoint(curve, 1);
							var pfirst = intersectionList.Select(x => new { Distance = start.DistanceTo(x), Intersection = x }).OrderBy(x => x.Distance).FirstOrDefault();
							var psecond = intersectionList.Select(x => new { Distance = end.DistanceTo(x), Intersection = x }).OrderBy(x => x.Distance).FirstOrDefault();
							if (pfirst.Distance < psecond.Distance) {
								return pfirst.Intersection;
							} else {
								return psecond.Intersection;
							}
						} catch {
						}
					}
					// With one hit, or with an unbound input, the first hit is returned; an empty
					// list gives null.
					return intersectionList.FirstOrDefault();
				}
			} catch {
			}
			return null;
		}

		/// <summary>
		/// Only flat datums project the line; otherwise, and on failure, the line is returned as
		/// given. An unbound line is rebuilt from raw parameters 0 and 1, then made unbound again.
		/// </summary>
		public Line LineProjectationOnPlane(Line line) {
			try {
				if (FramePlane != null && line != null) {
					if (line.IsBound) {
						return LineUtils.NewLineBound(PointProjectionOnPlane(LineUtils.GetEndPoint(line, 0)), PointProjectionOnPlane(LineUtils.GetEndPoint(line, 1)));
					} else {
						Line helpLine = LineUtils.NewLineBound(PointProjectionOnPlane(line.Evaluate(0, false)), PointProjectionOnPlane(line.Evaluate(1, false)));
						return LineUtils.MakeLineUnbound(helpLine);
					}
				}
			} catch {
			}
			return line;

		}
		/// <summary>
		/// Keeps the hit only when the vectors from the two line ends to it are not almost equal;
		/// otherwise, or on failure, it returns null. The line needs end points.
		/// </summary>
		public XYZ LinePlaneIntersectionRealNotProjection(Line line) {
			try {
				XYZ origin = IntersectionUtils.LinePlaneIntersection(FramePlane, line);
				if (origin != null) {
					if (!VectorUtils.GetVector(CurveUtils.GetEndPoint(line, 0), origin).IsAlmostEqualTo(VectorUtils.GetVector(CurveUtils.GetEndPoint(line, 1), origin))) {
						return origin;
					}
				}
			} catch {
			}
			return null;
		}

		/// <summary>
		/// On a cylindrical datum, the straight midpoint is moved to where a line along frameNormal
		/// meets the face.
		/// </summary>
		internal XYZ GetMiddlePoint(XYZ leftP, XYZ rightP, XYZ frameNormal) {
			XYZ mid = PointUtils.GetMiddlePoint(leftP, rightP);
			return RecalculateMiddlePointIfArc(mid, frameNormal);
		}

		/// <summary>
		/// Flat datums, or a line that misses the face, keep the straight midpoint.
		/// </summary>
		public XYZ RecalculateMiddlePointIfArc(XYZ mid, XYZ frameNormal) {
			if (FrameFace != null) {
				XYZ helpMid = CurvePlaneIntersection(LineUtils.NewLineUnbound(mid, frameNormal));
				if (helpMid != null) {
					return helpMid;
				}
			}
			return mid;
		}

		/// <summary>
		/// Moves along CurrentArc when one exists; otherwise moves in a straight line.
		/// </summary>
		public XYZ OffsetPointOnLayerSurfaceLineary(XYZ point, XYZ direction, double offset) {
			if (CurrentArc != null) {
				return CurveUtils.PushOnCurveLineary(CurrentArc, point, direction, offset);
			}
			return point + direction * offset;
		}

		/// <summary>
		/// Vertical offsets and flat datums move straight. On a cylinder the point follows
		/// CurrentArc and is then projected, which can return null if projection fails; a thrown
		/// error falls back to the straight move.
		/// </summary>
		public XYZ OffsetPointOnLayerSurface(XYZ point, XYZ direction, double offset, bool isVertical = false, bool pushOnPlane = true) {
			try {
				if (FrameFace != null && !isVertical) {
					XYZ helpPoint = CurveUtils.PushOnCurveByCurve(CurrentArc, point, direction, offset);
					if (pushOnPlane) {
						return PushPointsOnPlane(helpPoint);
					} else {
						return helpPoint;
					}
				}
			} catch {
			}
			return point + direction * offset;
		}

		/// <summary>
		/// Cylindrical datums measure along CurrentArc; otherwise, or on failure, the distance is
		/// measured along measureVec.
		/// </summary>
		public double GetDistanceOnSurface(XYZ leftP, XYZ rightP, XYZ measureVec) {
			try {
				if (FrameFace != null && CurrentArc != null) {
					return CurveUtils.GetDistanceOnArc(CurrentArc, leftP, rightP);
				}
			} catch {
			}
			return PointUtils.GetDistance(leftP, rightP, measureVec, 0);
		}

		/// <summary>
		/// Converts a straight length to a length along CurrentArc on cylindrical datums; otherwise
		/// the value is returned unchanged.
		/// </summary>
		public double GetDistanceOnSurface(double linearLength) {
			try {
				if (FrameFace != null && CurrentArc != null) {
					return CurveUtils.GetLengthOnArc(CurrentArc, linearLength);
				}
			} catch {
			}
			return linearLength;
		}

		/// <summary>
		/// Cylindrical datums return the whole unbound arc and ignore startPoint and direction.
		/// </summary>
		public Curve GetUnboundCurveOnSurface(XYZ startPoint, XYZ direction) {
			try {
				if (FrameFace != null && CurrentArc != null) {
					return GetCurrentArcUnbound();
				}
			} catch {
			}
			return LineUtils.NewLineUnbound(startPoint, direction);
		}

		/// <summary>
		/// Returns the arc tangent at the element's projection onto CurrentArc. It is negated when
		/// ArcVector differs from LeftToRight, as happens when the constructor's reversal failed,
		/// so the result follows LeftToRight. Flat datums get LeftToRight.
		/// </summary>
		public XYZ GetRotateVector(XYZ elementStartPoint) {
			try {
				if (FrameFace != null && CurrentArc != null) {
					XYZ arcVector = ArcVector;
					bool isSameAsRight = VectorUtils.IsVectorsEqual(arcVector, LeftToRight);
					var p = CurveUtils.GetRawParameterByPoint(CurrentArc, ProjectionUtils.GetPointProjected(CurrentArc, elementStartPoint));
					Transform trans = CurrentArc.ComputeDerivatives(p, false);
					if (trans != null) {
						XYZ v = trans.BasisX.Normalize();
						if (isSameAsRight) {
							return v;
						} else {
							return v.Negate();
						}
					}
				}
			} catch {
			}
			return LeftToRight;
		}

		/// <summary>
		/// A line on an arc datum is moved by a rotation around the arc so it follows the
		/// curvature. Other curves, or a null rotation, are translated instead, and failure returns
		/// the curve unchanged.
		/// </summary>
		public Curve GetCurvePushedAlongsideCurve(Curve curve, XYZ pushVector, double offset) {
			try {
				if (CurrentArc != null && curve is Line) {
					Transform arcRotateTransform = CurveUtils.GetArcRotateTransform(CurrentArc, pushVector, offset);
					if (arcRotateTransform != null) {
						return curve.CreateTransformed(arcRotateTransform);
					}
				}
				return curve.CreateTransformed(Transform.CreateTranslation(pushVector * offset));
			} catch {
			}
			return curve;
		}

		/// <summary>
		/// Projects onto the full circle of CurrentArc; flat datums (null CurrentArc) and failures
		/// return the point unchanged.
		/// </summary>
		public XYZ PointProjectionOnUnboundArc(XYZ point) {
			try {
				Curve unBoundArc = GetCurrentArcUnbound();
				return ProjectionUtils.GetPointProjected(unBoundArc, point);
			} catch {
			}
			return point;
		}

		/// <summary>
		/// All three curves are pushed onto the datum first. The result is a straight line between
		/// the two intersections even on a cylinder. If either intersection is missing, the pushed
		/// curve is returned, not the original.
		/// </summary>
		internal Curve ClipCurveToCurveIntersections(Curve curve, Curve curveToClipTo1, Curve curveToClipTo2) {
			try {
				if (curve != null && curveToClipTo1 != null && curveToClipTo2 != null) {
					curve = PushCurveOnPlane(curve);
					curveToClipTo1 = PushCurveOnPlane(curveToClipTo1);
					curveToClipTo2 = PushCurveOnPlane(curveToClipTo2);
					if (curve != null && curveToClipTo1 != null && curveToClipTo2 != null) {
						XYZ point1 = IntersectionUtils.GetCurvesIntersectionPoint(curve, curveToClipTo1);
						XYZ point2 = IntersectionUtils.GetCurvesIntersectionPoint(curve, curveToClipTo2);
						if (point1 != null && point2 != null) {
							Line helpClipLine = LineUtils.NewLineBound(point1, point2);
							curve = helpClipLine;
						}
					}
				}
			} catch {
			}
			return curve;
		}
	}
}
