/*
 * Places detail holes on the host beams found along a wall frame's bottom, top, sill, header,
 * top-cover and bottom-pad segments, in five passes over the manager's main settings tab and its
 * first four additional tabs. For each pass, CreateUpdateHoles sets the shared VertHoleSettings
 * and Holes state, then calls the base CreateUpdateHolesInner. The Cut* overrides read
 * VertHoleSettings, so they act on whichever tab the current pass set. Each one takes
 * segment-to-vertical intersections from CalculatedOutterProfile and picks host beams by insert
 * location. It then builds a callback that turns each intersection into a VirtualBeam, trimmed to
 * the host beam when needed, and hands these to the base insertion helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Details;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
	/// <summary>
	/// Subclass of DetailsUpdaterBase whose hole settings are tagged StudType.DetailsOnHorizontal.
	/// Its Cut* overrides choose host beams and VirtualBeam callbacks for each kind of horizontal
	/// segment.
	/// </summary>
	public class DetailsOnHorizontalUpdater : DetailsUpdaterBase
	{
		/// <summary>
		/// Parameter group passed to CopyParameters after every pass of CreateUpdateHoles, so all
		/// five passes copy into the same group.
		/// </summary>
		private const BuiltInParameterGroup DetailsOnHorizontalGroup = (BuiltInParameterGroup)(-5000165);

		/// <summary>
		/// Forwards its arguments to the base constructor, with false fixed as the fourth base
		/// argument.
		/// </summary>
		public DetailsOnHorizontalUpdater(FrameDatumPlane datumPlane, TotalFrame totalWallFrame, FramingHost frameHost,
			bool isRunningFromSeparateAddDetailsCommand)
			: base(datumPlane, totalWallFrame, frameHost, false, isRunningFromSeparateAddDetailsCommand)
		{
		}

		/// <summary>
		/// Runs the five passes in a fixed order, and all of them share the instance fields
		/// VertHoleSettings, Holes and the two created-element dictionaries. The single try covers
		/// every pass, so an exception in one pass silently skips all the passes after it.
		/// </summary>
		public void CreateUpdateHoles(Document doc, HostObjectProfileInLayer wallsProfile, FramingUpdater framingUpdater)
		{
			try
			{
				// Cached before any pass, so every pass works with the same datum-plane
				// bottom-to-top direction.
				frameBottomToTopDirection = framingUpdater._frameManager.DatumPlane.BottomToTop;

				//1
				VertHoleSettings = totalWallFrame.DetailsOnHorizontalManager.VertHoleSettings;
				// The stud type is stamped on the settings object itself before FixOpenClosed
				// reads it. The later passes repeat this on their own tab object.
				VertHoleSettings.StudsType = StudType.DetailsOnHorizontal;
				InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);
				Holes = totalWallFrame.DetailsOnHorizontalManager.Holes;
				CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);

				//2
				totalWallFrame.DetailsOnHorizontalManager.VertHoleSettings.InitAdditionalTabs(true, false);
				// Parameters are copied while createdBeamsAndHosts and createdBeamsAndVertical
				// still hold this pass's elements. The dictionaries are then replaced, so the next
				// pass starts empty and does not copy again onto earlier results.
				CopyParameters(DetailsOnHorizontalGroup);
				createdBeamsAndHosts = new Dictionary<Element, List<Element>>();
				createdBeamsAndVertical = new Dictionary<Element, List<Element>>();

				//3
				VertHoleSettings = totalWallFrame.DetailsOnHorizontalManager.VertHoleSettings.AdditionalTabs[0];
				VertHoleSettings.StudsType = StudType.DetailsOnHorizontal;
				InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);
				Holes = totalWallFrame.DetailsOnHorizontalManager.Holes1;
				CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);
				CopyParameters(DetailsOnHorizontalGroup);
				createdBeamsAndHosts = new Dictionary<Element, List<Element>>();
				createdBeamsAndVertical = new Dictionary<Element, List<Element>>();

				//4
				VertHoleSettings = totalWallFrame.DetailsOnHorizontalManager.VertHoleSettings.AdditionalTabs[1];
				VertHoleSettings.StudsType = StudType.DetailsOnHorizontal;
				InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);
				Holes = totalWallFrame.DetailsOnHorizontalManager.Holes2;
				CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);
				CopyParameters(DetailsOnHorizontalGroup);
				createdBeamsAndHosts = new Dictionary<Element, List<Element>>();
				createdBeamsAndVertical = new Dictionary<Element, List<Element>>();

				//5
				VertHoleSettings = totalWallFrame.DetailsOnHorizontalManager.VertHoleSettings.AdditionalTabs[2];
				VertHoleSettings.StudsType = StudType.DetailsOnHorizontal;
				InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);
				Holes = totalWallFrame.DetailsOnHorizontalManager.Holes3;
				CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);
				CopyParameters(DetailsOnHorizontalGroup);
				createdBeamsAndHosts = new Dictionary<Element, List<Element>>();
				createdBeamsAndVertical = new Dictionary<Element, List<Element>>();

				//6
				VertHoleSettings = totalWallFrame.DetailsOnHorizontalManager.VertHoleSettings.AdditionalTabs[3];
				VertHoleSettings.StudsType = StudType.DetailsOnHorizontal;
				InsertLocationUtils.FixOpenClosed(VertHoleSettings, VertHoleSettings.StudsType);
				Holes = totalWallFrame.DetailsOnHorizontalManager.Holes4;
				CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);
				CopyParameters(DetailsOnHorizontalGroup);
				createdBeamsAndHosts = new Dictionary<Element, List<Element>>();
				createdBeamsAndVertical = new Dictionary<Element, List<Element>>();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Inserts bottom studs where vertical segments meet the frame's bottom profile, and does
		/// nothing unless CutBottom is set on the current tab.
		/// </summary>
		public override void CutBottom(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol,
			CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
		{
			if (VertHoleSettings.CutBottom)
			{
				List<Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> profileAndIntersections =
					calculated.GetBottomIntersections();

				foreach (var profileAndIntersect in profileAndIntersections)
				{
					// Segments that no vertical crosses produce nothing to insert.
					if (profileAndIntersect.Item2.Count <= 0) continue;

					List<FamilyInstance> placeOnBeams =
						TotalFrameUtils.GetBottomSegmentMostTopBeams(doc, profileAndIntersect.Item1.Seg, true);
					//If required host beam is not found, continue to next.
					if (placeOnBeams == null) continue;

					// The default callback wraps the vertical beam found for an intersection as a
					// VirtualBeam, untrimmed.
					Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> virtualBeamCallback = (vecOfLeft, intersect, document) => new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));

					// For side-face or bottom locations, the host switches from the most-top to
					// the most-bottom beams of the segment. The vertical is trimmed to those beams
					// with top = false, which keeps its end 1.
					if (InsertLocationUtils.IsLocationOnSideFaces(VertHoleSettings.BottomInsertLocation) || InsertLocationUtils.IsLocationBottom(VertHoleSettings.BottomInsertLocation))
					{
						placeOnBeams =
							TotalFrameUtils.GetBottomSegmentMostBottomBeams(doc, profileAndIntersect.Item1.Seg, true);
						virtualBeamCallback = GetVirtualBeamCallback(totalWallFrame, placeOnBeams, false);
					}

					foreach (FamilyInstance placeOnBeam in placeOnBeams)
					{
						if (IsValidForTopBottomCut(placeOnBeam, VertHoleSettings))
							InsertDetailsBottom(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, profileAndIntersect,
								placeOnBeam, VertHoleSettings.BottomInsertLocation, virtualBeamCallback, StudType.BottomStud);
					}
				}
			}
		}

		/// <summary>
		/// Mirror of CutBottom for the top profile. By default it hosts on the most-bottom beams of
		/// a top segment, and on the most-top beams, with top-side trimming, for side-face or top
		/// locations.
		/// </summary>
		public override void CutTop(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol,
			CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
		{
			if (VertHoleSettings.CutTop)
			{
				List<Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> profileAndIntersections =
					calculated.GetTopIntersections();

				foreach (var profileAndIntersect in profileAndIntersections)
				{
					if (profileAndIntersect.Item2.Count <= 0) continue;

					List<FamilyInstance> placeOnBeams = TotalFrameUtils.GetTopSegmentMostBottomBeams(doc, profileAndIntersect.Item1.Seg, true);
					//If required host beam is not found, continue to next.
					if (placeOnBeams == null) continue;

					Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> virtualBeamCallback = (vecOfLeft, intersect, document) => new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));


					// A side-face or top location moves the host to the upper beams, so the
					// vertical is cut back to them. Its start is kept and its end moves to the
					// beam.
					if (InsertLocationUtils.IsLocationOnSideFaces(VertHoleSettings.TopInsertLocation) || InsertLocationUtils.IsLocationTop(VertHoleSettings.TopInsertLocation))
					{
						placeOnBeams = TotalFrameUtils.GetTopSegmentMostTopBeams(doc, profileAndIntersect.Item1.Seg, true);
						virtualBeamCallback = GetVirtualBeamCallback(totalWallFrame, placeOnBeams, true);
					}

					foreach (FamilyInstance placeOnBeam in placeOnBeams)
					{
						if (IsValidForTopBottomCut(placeOnBeam, VertHoleSettings))
							InsertDetailsOnTop(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, profileAndIntersect,
								placeOnBeam, VertHoleSettings.TopInsertLocation, virtualBeamCallback, StudType.TopStud);
					}
				}
			}
		}

		/// <summary>
		/// Builds a callback that fits a vertical's VirtualBeam to the given host beams. For each
		/// beam, the virtual curve is projected onto a plane through the beam's start with the
		/// frame's normal. The beam's location curve is then intersected with that projection, made
		/// unbound. For example, a vertical from z=0 to z=10 with a beam at z=8 and top = true
		/// becomes z=0 to z=8. With top = false and a beam at z=2, it becomes z=2 to z=10.
		/// </summary>
		private static Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> GetVirtualBeamCallback(
			TotalFrame totalWallFrame, List<FamilyInstance> placeOnBeams, bool top)
		{
			return (vecOfLeft, intersect, document) =>
			{
				FamilyInstance verticalBeam = GetVerticalBeam(vecOfLeft, intersect, document);
				VirtualBeam virtualBeam = new VirtualBeam(verticalBeam);

				try
				{
					if (placeOnBeams.Any())
					{
						// Each beam that yields an intersection replaces the curve again, and
						// later projections use the already-trimmed curve. So with several hosts,
						// the last beam that intersects decides the final end.
						foreach (FamilyInstance back in placeOnBeams)
						{
							Curve locationCurve = back.GetLocationCurveCurve();
							Plane plane = PlaneUtils.NewPlane(totalWallFrame.CommonWallFrameInfo.FrameV.Normal,
								locationCurve.GetEndPoint(0));
							Curve backBeamCrv = ProjectionUtils.CurveProjectionOnPlane(virtualBeam.LocationCurve, plane);
							// MakeUnbound lets the intersection be found even when the vertical's
							// bounded curve stops short of the beam.
							XYZ intersectn = locationCurve.GetCurvesIntersectionPoint(backBeamCrv.MakeUnbound());

							if (intersectn != null)
							{
								if (top)
								{
									virtualBeam.LocationCurve = virtualBeam.LocationCurve.GetEndPoint(0)
										.NewLineBound(intersectn);
								}
								else // if (bottom)
								{
									virtualBeam.LocationCurve = intersectn.NewLineBound(virtualBeam.LocationCurve.GetEndPoint(1));
								}
							}
						}
					}
				}
				catch
				{
				}

				return virtualBeam;
			};
		}

		/// <summary>
		/// Inserts sill studs along opening sills, and only when the tab both cuts sills and
		/// includes openings.
		/// </summary>
		public override void CutSill(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol,
			CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
		{
			
			if (VertHoleSettings.CutSill && VertHoleSettings.IncludeOpenings)
			{
				// ClosedFace counts as a top placement for sills. The flag selects both the sill
				// intersections and whether the single host is the segment's most-top or
				// most-bottom beam.
				bool top = VertHoleSettings.SillInsertLocation == InsertLocation.ClosedFace ||
				           InsertLocationUtils.IsLocationTop(VertHoleSettings.SillInsertLocation);
				List<Tuple<CurveAndFrameOpeningSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>>
					profileAndIntersections = calculated.GetSillIntersections(totalWallFrame, doc, top, true);

				foreach (
					Tuple<CurveAndFrameOpeningSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> profileAndIntersect in
					profileAndIntersections)
				{
					if (profileAndIntersect.Item2.Count <= 0) continue;

					FamilyInstance placeOnBeam = null;

					if (top)
					{
						// Only the first beam from the lookup is used as host. FirstOrDefault
						// gives null when there is none, and that case is skipped by the null
						// check before insertion.
						placeOnBeam =
							TotalFrameUtils.GetSegmentMostTopBeam(doc, profileAndIntersect.Item1.Seg)
								.FirstOrDefault();
					}
					else
					{
						placeOnBeam =
							TotalFrameUtils.GetSegmentMostBottomBeam(doc, profileAndIntersect.Item1.Seg)
								.FirstOrDefault();
					}

					Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> virtualBeamCallback = (vecOfLeft, intersect, document) => new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));

					// For side-face or bottom sill locations, the vertical is trimmed to the
					// single host beam with top = true, which keeps the vertical's start and ends
					// it at the beam.
					if (InsertLocationUtils.IsLocationOnSideFaces(VertHoleSettings.SillInsertLocation) || InsertLocationUtils.IsLocationBottom(VertHoleSettings.SillInsertLocation))
					{
						virtualBeamCallback = GetVirtualBeamCallback(totalWallFrame, new List<FamilyInstance> { placeOnBeam }, true);
					}



					if (placeOnBeam != null && IsValidForTopBottomCut(placeOnBeam, VertHoleSettings))
						InsertDetailsOnSill(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, profileAndIntersect, placeOnBeam, VertHoleSettings.SillInsertLocation, virtualBeamCallback, StudType.SillStud);
				}
			}
		}

		/// <summary>
		/// Inserts header studs for the given header stud type. Unlike the other Cut* methods, it
		/// walks every intersection itself and applies a chain of checks before calling InsertHole.
		/// </summary>
		public override void CutHeader(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol,
			CalculatedOutterProfile calculated, XYZ vecOfLeft, StudType headerStudType)
		{
			if (VertHoleSettings.IsSetToCut(headerStudType) && VertHoleSettings.IncludeOpenings)
			{
				InsertLocation insertLocation = VertHoleSettings.GetHeaderInsertLocation(headerStudType);
				// For headers, OpenFace counts as a top placement, whereas sills treat ClosedFace
				// that way.
				bool top = insertLocation == InsertLocation.OpenFace ||
				           InsertLocationUtils.IsLocationTop(insertLocation);
				List<Tuple<FamilyInstance, List<Tuple<XYZ, CurveAndVerticalSegment>>>>
					beamAndIntersections = calculated.GetHeaderIntersections(totalWallFrame, doc, headerStudType, top, true);

				foreach (var beamAndIntersect in beamAndIntersections)
				{
					// Each entry pairs a header beam with the verticals crossing it. Empty or
					// hostless entries are skipped.
					if (beamAndIntersect.Item2.Count <= 0) continue;

					FamilyInstance hostBeam = beamAndIntersect.Item1;
					if (hostBeam == null) continue;
					
					Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> GetVirtualBeamCallback = (vectorOfLeft, intersect, document) => new VirtualBeam(GetVerticalBeam(vectorOfLeft, intersect, document));

					if (InsertLocationUtils.IsLocationOnSideFaces(insertLocation) || InsertLocationUtils.IsLocationBottom(insertLocation))
					{
						// This trimming picks the end to drop by distance rather than by a
						// top/bottom flag. For example, with p1 at z=0, p2 at z=10 and the beam at
						// z=2, the distance 2 is less than 8, so the curve becomes z=2 to z=10.
						// With the beam at z=7, it becomes z=0 to z=7.
						GetVirtualBeamCallback = (vectorOfLeft, intersect, document) =>
						{
							FamilyInstance verticalBeam = GetVerticalBeam(vectorOfLeft, intersect, document);
							VirtualBeam virtualBeam = new VirtualBeam(verticalBeam);
							try
							{
								FamilyInstance back = hostBeam;
								if (back != null)
								{
									Curve locationCurve = back.GetLocationCurveCurve();
									Curve backBeamCrv = ProjectionUtils.CurveProjectionOnPlane(virtualBeam.LocationCurve,
										PlaneUtils.NewPlane(totalWallFrame.CommonWallFrameInfo.FrameV.Normal,
											locationCurve.GetEndPoint(0)));
									XYZ intersectn = locationCurve.GetCurvesIntersectionPoint(backBeamCrv.MakeUnbound());

									if (intersectn != null)
									{
										XYZ p1 = virtualBeam.LocationCurve.GetEndPoint(0);
										XYZ p2 = virtualBeam.LocationCurve.GetEndPoint(1);
										if (intersectn.DistanceTo(p1) < intersectn.DistanceTo(p2))
										{
											virtualBeam.LocationCurve = intersectn.NewLineBound(p2);
										}
										else
										{
											virtualBeam.LocationCurve = p1.NewLineBound(intersectn);
										}
									}
								}
							}
							catch
							{
							}

							return virtualBeam;
						};
					}

					if (IsValidForTopBottomCut(hostBeam, VertHoleSettings))
					{
						// Checks run in order, and each failure moves on to the next intersection
						// without inserting. They cover the face pick, minimum distance to the
						// neighbour, crossing openings, distance length, the projected insert
						// point, and whether the beam line meets the face plane.
						for (int i = 0; i < beamAndIntersect.Item2.Count; i++)
						{
							try
							{
								XYZ referenceVec;
								// Picks the host face for the insert location at this intersection
								// point. It also returns the reference vector later used by
								// CalculateInsertPoint.
								FaceAndTransfom faceAndTran = PickFaceForInsert(hostBeam, insertLocation,
									totalWallFrame.CommonWallFrameInfo.FrameV, null, beamAndIntersect.Item2[i].Item1, out referenceVec);

								if (faceAndTran == null) continue;

								var curveAndIntersectn = beamAndIntersect.Item2[i];

								var virtualBeam = GetVirtualBeamCallback(vecOfLeft, curveAndIntersectn, doc);
								int adjacentDistanceFromLeft;
								OffsetFromType offsetFromType;
								// Returns the index of the neighbouring intersection plus the
								// adjacent-from-left index and the offset type. All three feed the
								// distance, opening and insert-point checks below.
								int nextDistance = GetNextIndex(i, beamAndIntersect.Item2.Count, virtualBeam, vecOfLeft, out offsetFromType, out adjacentDistanceFromLeft, StudType.INVALID);

								if (!IsValidMinDistance(curveAndIntersectn.Item1, beamAndIntersect.Item2, nextDistance, VertHoleSettings))
									continue;

								if (!IsValidCrossOpenings(curveAndIntersectn.Item2, beamAndIntersect.Item2[nextDistance].Item2,
									beamAndIntersect.Item2[adjacentDistanceFromLeft].Item2, VertHoleSettings))
									continue;

								TwoBoundingPlanesOfElement twoBoundingPlanesOfElement;
								XYZ insertPoint = CalculateInsertPoint(totalWallFrame, vecOfLeft,
									beamAndIntersect.Item2,
									curveAndIntersectn, nextDistance, hostBeam, doc, insertLocation, ref faceAndTran,
									virtualBeam, out twoBoundingPlanesOfElement, offsetFromType, referenceVec,
									headerStudType);

								// This length check runs after CalculateInsertPoint, even though
								// it does not take the computed point.
								if (!IsValidDistanceLength(VertHoleSettings, beamAndIntersect.Item2, i, offsetFromType,
									false))
									continue;

								// The point is projected onto the chosen host face before the
								// final validity checks are applied to it.
								insertPoint = ProjectInsertPointOnHostFace(faceAndTran, insertPoint, virtualBeam, insertLocation
								);

								if (!IsValidInsertPoint(insertPoint, faceAndTran, offsetFromType, virtualBeam, hostBeam,
									insertLocation, null))
									continue;

								if (!IsBeamLcIntersectingFaceFlane(virtualBeam, faceAndTran, hostBeam,
									twoBoundingPlanesOfElement, insertPoint, insertLocation, headerStudType))
									continue;

								// Each hole is inserted and recorded against hostBeam in the
								// created dictionary that CreateUpdateHoles copies parameters
								// from.
								AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol, beamAndIntersect.Item1.UniqueId,
										hostBeam, faceAndTran, curveAndIntersectn, insertPoint, vecOfLeft, offsetFromType
										, virtualBeam, false, InsertLocation.None), hostBeam, true);
							}
							catch
							{
							}							  
						}
					}
				}
			}
		}

		/// <summary>
		/// Same host and trimming rules as CutTop, but applied to the top-cover intersections and
		/// inserted as StudType.TopCover.
		/// </summary>
		public override void CutTopCover(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol,
			CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
		{
			if (VertHoleSettings.CutTopCover)
			{
				List<Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> profileAndIntersections =
					calculated.GetTopCoverIntersections(totalWallFrame, doc);

				foreach (var profileAndIntersect in profileAndIntersections)
				{
					if (profileAndIntersect.Item2.Count <= 0) continue;

					List<FamilyInstance> placeOnBeams = TotalFrameUtils.GetTopSegmentMostBottomBeams(doc, profileAndIntersect.Item1.Seg, true);
					//If required host beam is not found, continue to next.
					if (placeOnBeams == null) continue;

					Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> virtualBeamCallback = (vecOfLeft, intersect, document) => new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));

					if (InsertLocationUtils.IsLocationOnSideFaces(VertHoleSettings.TopCoverInsertLocation) || InsertLocationUtils.IsLocationTop(VertHoleSettings.TopCoverInsertLocation))
					{
						placeOnBeams = TotalFrameUtils.GetTopSegmentMostTopBeams(doc, profileAndIntersect.Item1.Seg, true);
						virtualBeamCallback = GetVirtualBeamCallback(totalWallFrame, placeOnBeams, true);
					}

					foreach (FamilyInstance placeOnBeam in placeOnBeams)
					{
						if (IsValidForTopBottomCut(placeOnBeam, VertHoleSettings))
							InsertDetailsOnTop(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, profileAndIntersect,
								placeOnBeam, VertHoleSettings.TopCoverInsertLocation, virtualBeamCallback, StudType.TopCover);
					}
				}
			}
		}

		/// <summary>
		/// Same host and trimming rules as CutBottom, but applied to the bottom-pad intersections
		/// and inserted as StudType.BottomPad.
		/// </summary>
		public override void CutBottomPad(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol,
			CalculatedOutterProfile calculated, XYZ _frameStartToEndDir)
		{
			if (VertHoleSettings.CutBottomPad)
			{
				List<Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>>> profileAndIntersections =
					calculated.GetBottomPadIntersections(totalWallFrame, doc);
				foreach (var profileAndIntersect in profileAndIntersections)
				{
					if (profileAndIntersect.Item2.Count <= 0) continue;

					List<FamilyInstance> placeOnBeams =
						TotalFrameUtils.GetBottomSegmentMostTopBeams(doc, profileAndIntersect.Item1.Seg, true);
					//If required host beam is not found, continue to next.
					if (placeOnBeams == null) continue;

					Func<XYZ, Tuple<XYZ, CurveAndVerticalSegment>, Document, VirtualBeam> virtualBeamCallback = (vecOfLeft, intersect, document) => new VirtualBeam(GetVerticalBeam(vecOfLeft, intersect, document));

					if (InsertLocationUtils.IsLocationOnSideFaces(VertHoleSettings.BottomPadInsertLocation) || InsertLocationUtils.IsLocationBottom(VertHoleSettings.BottomPadInsertLocation))
					{
						placeOnBeams =
							TotalFrameUtils.GetBottomSegmentMostBottomBeams(doc, profileAndIntersect.Item1.Seg, true);
						virtualBeamCallback = GetVirtualBeamCallback(totalWallFrame, placeOnBeams, false);
					}

					foreach (FamilyInstance placeOnBeam in placeOnBeams)
					{
						if (IsValidForTopBottomCut(placeOnBeam, VertHoleSettings))
							InsertDetailsBottom(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, profileAndIntersect,
								placeOnBeam, VertHoleSettings.BottomPadInsertLocation, virtualBeamCallback, StudType.BottomPad);
					}
				}
			}
		}
	}
}
