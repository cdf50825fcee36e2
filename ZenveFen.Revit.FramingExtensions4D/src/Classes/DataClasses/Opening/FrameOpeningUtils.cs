/*
 * Finds the openings that cut a framing host, wraps each one as a FrameOpening, and offers lookups
 * over the openings a TotalFrame already holds. GetOpeningsForFraming runs the main path. It
 * analyzes the host face's closed loops inside a sub-transaction that is rolled back, then
 * collects element inserts through GetFrameHostOpenings and builds FrameOpenings with profiles and
 * top/bottom validity. After that it adds outline-only openings from GetProfileOpenings, sorts the
 * list and marks stacked sill/header pairs. The caller's opening list and the
 * HostObjectProfileInLayer are changed in place along the way. The public static
 * ENABLE_OPENING_PROFILE_ANALYSIS flag turns off every opening-profile lookup at once.
 */
using Ac.Products;
using Autodesk.Revit.DB;
using ZenveFen.CollectionExtensions;
using ZenveFen.Common;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.ElementUtils.SystemOpeningUtils;
using ZenveFen.ElementUtils.WallUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Repository;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Settings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;
using ZenveFen.Utilities.SerializationUtils;
using ZenveFen.WorkshopDrawings.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Clm = ZenveFen.Geometry.CurveArrayUtils;
using PrjUtils = ZenveFen.Geometry.ProjectionUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
	using Opening = Autodesk.Revit.DB.Opening;

	/// <summary>
	/// Static helpers and TotalFrame extensions for finding, building, sorting, joining and
	/// searching frame openings.
	/// </summary>
	public static class FrameOpeningUtils
	{
		#region FIND OPENING

		/// <summary>
		/// Returns the first opening whose OpeningUID matches. Each top-level opening is tested
		/// before the members of its join, so a member is found even though it is not in
		/// FrameOpenings itself. Returns null when the frame or its list is null or nothing
		/// matches.
		/// </summary>
		public static FrameOpening FindOpening(this TotalFrame frame, string openingUid)
		{
			if(frame != null)
			{
				if(frame.FrameOpenings != null)
				{
					foreach(FrameOpening fOpening in frame.FrameOpenings)
					{
						if(fOpening.OpeningInfo.OpeningUID == openingUid)
							return fOpening;

						if(fOpening.IsJoinedOpening())
						{
							foreach(FrameOpening opInJoin in fOpening.JoinedOpening.OpeningsInJoin)
							{
								if(opInJoin.OpeningInfo.OpeningUID == openingUid)
									return opInJoin;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns true when the UID names a top-level opening that is joined, any member of a
		/// join, or a join's own OpeningUid. A top-level opening that matches but is not joined
		/// returns false at once, and the remaining openings are not searched.
		/// </summary>
		public static bool IsJoinedOrInJoinedOpening(this TotalFrame frame, string openingUid)
		{
			if(frame != null)
			{
				if(frame.FrameOpenings != null)
				{
					foreach(FrameOpening fOpening in frame.FrameOpenings)
					{
						if(fOpening.OpeningInfo.OpeningUID == openingUid)
						{
							return fOpening.IsJoinedOpening();
						}

						if(fOpening.IsJoinedOpening())
						{
							foreach(FrameOpening opInJoin in fOpening.JoinedOpening.OpeningsInJoin)
							{
								if(opInJoin.OpeningInfo.OpeningUID == openingUid)
								{
									return true;
								}
							}

							// The join carries a UID of its own, separate from its members, and
							// that UID also counts as a match.
							if(fOpening.JoinedOpening.OpeningUid == openingUid)
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		#endregion FIND OPENING

		/// <summary>
		/// Builds the sorted FrameOpening list for one host layer. frameVectorsDefault overrides
		/// the host's vectors. The two curve models are the host profile with and without openings.
		/// The last callback recomputes both models after side cut-outs are removed from the
		/// profile.
		/// </summary>
		public static List<FrameOpening> GetOpeningsForFraming(FramingHost frameHost, FamilySymbol framingSymbol, TotalFrame frame, HostObjectProfileInLayer hostProfile, FrameVectors frameVectorsDefault = null,
			ProfileCurveModel frameHostProfileFinalCurveModel = null, ProfileCurveModel frameHostWithOpeningsProfileFinalCurveModel = null,
			Func<HostObjectProfileInLayer, Tuple<ProfileCurveModel, ProfileCurveModel>> sideCutOutOpeningsChangedFrameProfileReaculateCurveModel = null)
		{
			FrameVectors fv = frameVectorsDefault ?? frameHost.Fv;

			// True only for a floor or roof whose normal is not parallel to Z, so a sloped one. In
			// that case the profile is never treated as already recalculated.
			bool isFloorOrRoof = GLOBAL_STATE.IsFloorRoof() && !VectorUtils.IsVectorsEqualAnySide(fv.Normal, XYZ.BasisZ);

			//CHECK if frame offset changes or need for sloped profile
			bool isProfileAlreadyRecalculated = !isFloorOrRoof
				&& !WallFramingManager.IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(frameHostProfileFinalCurveModel, frame);

			// Handed to the face analyzer. When it is called with found loops, each loop is
			// stripped from both curve arrays of hostProfile. A change in curve count means a
			// cut-out was removed, so hostProfile is overwritten and both models are recomputed.
			// The lambda reassigns the captured parameters, so the later GetProfileOpenings call
			// sees the recomputed models. It returns null when no callback was given or no loop
			// changed anything.
			Func<IEnumerable<List<Curve>>, Tuple<ProfileCurveModel, ProfileCurveModel>> calculateProfileFromSideCutOutOpenings =
			(foundSideCutOuts) =>
			{
				if(sideCutOutOpeningsChangedFrameProfileReaculateCurveModel != null)
				{
					bool hasSideCutOuts = false;

					foreach(List<Curve> loop in foundSideCutOuts)
					{
						bool isValid = true;
						if(isValid)
						{
							CurveArray clearedProfile = SideCutOutOpeningManager.RemoveSideCutOpeningsFromProfileReplaceThemWithCleanSide(hostProfile.Profile, hostProfile.FrameVectors, loop);
							CurveArray clearedProfileWithOpeninings = SideCutOutOpeningManager.RemoveSideCutOpeningsFromProfileReplaceThemWithCleanSide(hostProfile.ProfileWithOpenings, hostProfile.FrameVectors, loop);
							// Curve count is the change test. For example, an 8-curve profile that
							// comes back with 6 curves had a side cut-out replaced by a clean
							// side.
							if(clearedProfile.Size != hostProfile.Profile.Size || clearedProfileWithOpeninings.Size != hostProfile.ProfileWithOpenings.Size)
							{
								hostProfile.Profile = clearedProfile;
								hostProfile.ProfileWithOpenings = clearedProfileWithOpeninings;
								Tuple<ProfileCurveModel, ProfileCurveModel> res = sideCutOutOpeningsChangedFrameProfileReaculateCurveModel(hostProfile);
								frameHostProfileFinalCurveModel = res.Item1;
								frameHostWithOpeningsProfileFinalCurveModel = res.Item2;
								hasSideCutOuts = true;
							}
						}
					}

					if(hasSideCutOuts)
					{
						return new Tuple<ProfileCurveModel, ProfileCurveModel>(frameHostProfileFinalCurveModel, frameHostWithOpeningsProfileFinalCurveModel);
					}
				}
				return null;
			};
		
			FaceClosedLoopsAnalyzer openingProfileAnalyzer = null;
			ProfileIntersectionProvider intersectManager;
			List<FrameOpening> wallOpenings = new List<FrameOpening>();

			List<Element> openings;

			// Sweeps and reveals are removed and the document is regenerated so that the analysis
			// face is taken without them. The analysis must finish inside the sub-transaction,
			// because the rollback restores the removed sweeps and reveals.
			using(SubTransaction subT = new SubTransaction(frameHost.Document))
			{
				subT.Start();
				if(WallSweepUtils.RemoveSweepsAndReveals(frameHost.DirectFrameHost as Wall))
				{
					DocumentRefreshUtils.RegenerateDocument(frameHost.Document);
				}
				// The face is read after regeneration, so it reflects the host with sweeps and
				// reveals removed.
				Face hostFace = frameHost.GetFaceForOpeningAnalysis(frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile, hostProfile.ProfilePlane.FramePlane);
				openingProfileAnalyzer = new FaceClosedLoopsAnalyzer(hostFace as PlanarFace, frameVectors: fv, hasSweepsOrReveals: WallSweepUtils.HasSweepsOrReveals(frameHost.ParentHost as Wall));
				openingProfileAnalyzer.Analyze(frameHostProfileFinalCurveModel, isProfileAlreadyRecalculated, frameHostWithOpeningsProfileFinalCurveModel, calculateProfileFromSideCutOutOpenings);

				subT.RollBack();
			}

			// Built after the analysis, so it uses hostProfile.Profile as the side cut-out lambda
			// may have replaced it.
			intersectManager = new ProfileIntersectionProvider(hostProfile.Profile, hostProfile.ProfilePlane);
			wallOpenings = new List<FrameOpening>();
			openings = GetFrameHostOpenings(frameHost);
			// First pass: real inserts (doors, windows, system openings and similar elements).
			AddOpeningsAsInserts(framingSymbol, frame, hostProfile, openings, openingProfileAnalyzer, fv, intersectManager, wallOpenings, frameHost);
			// The same-hole check sees only the element inserts, before any outline-based openings
			// are added.
			OpeningsInSameHoleManager openingsInSameHoleManager = new OpeningsInSameHoleManager(wallOpenings, hostProfile.ProfilePlane);
			openingsInSameHoleManager.CheckIfOpeningsSharesSameProfileHoleAndIsNotSimplyHorizontalyConnected();

			// Appends outline-based openings to wallOpenings directly through ref. The returned
			// elements are openings found on the parent host for a Part, and they get the second
			// insert pass below.
			List<Element> profileOpenings = GetProfileOpenings(frameHost, framingSymbol, frame, ref wallOpenings, intersectManager, hostProfile, openingProfileAnalyzer, frameHostProfileFinalCurveModel, frameHostWithOpeningsProfileFinalCurveModel, openingsInSameHoleManager);

			if(profileOpenings.Any())
			{
				AddOpeningsAsInserts(framingSymbol, frame, hostProfile, profileOpenings, openingProfileAnalyzer, fv, intersectManager, wallOpenings, frameHost);
			}

			// The vector comes from frameVectorsDefault when given, otherwise from the frame.
			// SortFrameOpenings negates it before sorting.
			wallOpenings = SortFrameOpenings(wallOpenings, frameVectorsDefault == null
				? frame.CommonWallFrameInfo.FrameV.BottomToTop : frameVectorsDefault.BottomToTop);
			// Runs on the sorted, complete list, which now includes the outline-based openings.
			openingsInSameHoleManager.NulifyOpeningProfilesWhenTheyShareSameHole(wallOpenings);

			try
			{
				if(wallOpenings.Count > 1)
				{
					// Compares every pair once. When the sill of one opening and the header of
					// another lie closer than the framing member's B along BottomToTop and overlap
					// horizontally, both facing sides are marked invalid, so no sill or header is
					// placed between stacked openings. For example, with B = 0.15, A's sill at 7.0
					// and B's header at 6.9 give a distance of 0.1, so A.IsBottomValid and
					// B.IsTopValid become false. The distance uses only the first end point of
					// each line.
					var sillHeaderPairs = wallOpenings.Select(op => new { Openig = op, SillLine = op.OpeningInfo.GetBottomLine(fv), HeaderLine = op.OpeningInfo.GetTopLine(fv) }).ToList();
					for(int oIndex = 0; oIndex < sillHeaderPairs.Count - 1; oIndex++)
					{
						var firstPair = sillHeaderPairs[oIndex];

						for(int nextIndex = oIndex + 1; nextIndex < sillHeaderPairs.Count; nextIndex++)
						{
							var otherPair = sillHeaderPairs[nextIndex];

							//SILL of first  and HEADER of Second
							double distanceBetweenLinesInHieghtVector = PointUtils.GetDistanceInVerctorWithSign(firstPair.SillLine.GetEndPoint(0), otherPair.HeaderLine.GetEndPoint(0), fv.BottomToTop);
							// B of the framing symbol is the gap threshold for both checks in this
							// pair.
							double headerFrameB =
								FramingBeamUtils.GetB(framingSymbol);
							if(Math.Abs(distanceBetweenLinesInHieghtVector) < headerFrameB && LineUtils.LinesHasCommonPoints(firstPair.SillLine, otherPair.HeaderLine, fv.BottomToTop))
							{
								firstPair.Openig.OpeningInfo.IsBottomValid = false;
								otherPair.Openig.OpeningInfo.IsTopValid = false;
							}

							//HEADER of first and SILL of Second

							distanceBetweenLinesInHieghtVector = PointUtils.GetDistanceInVerctorWithSign(firstPair.HeaderLine.GetEndPoint(0), otherPair.SillLine.GetEndPoint(0), fv.BottomToTop);
							// Mirror of the check above: the header of the first opening against
							// the sill of the second.
							if(Math.Abs(distanceBetweenLinesInHieghtVector) < headerFrameB && LineUtils.LinesHasCommonPoints(firstPair.HeaderLine, otherPair.SillLine, fv.BottomToTop))
							{
								firstPair.Openig.OpeningInfo.IsTopValid = false;
								otherPair.Openig.OpeningInfo.IsBottomValid = false;
							}
						}
					}
				}
			}
			catch
			{
			}

			try
			{
				// Trimmer side analyzers are set up over the final list, using the current layer
				// width.
				CustomTypeLeftRightSideAnalyzer.InitTrimmersCustomAnalyzers(wallOpenings, frameHost.Document, frame.GetCurrentLayerWidth(), frame.CommonWallFrameInfo.FrameV);
			}
			catch { }

			try
			{
				// When the setting is on and any opening is a top or bottom side cut-out, ridge
				// counts that are zero are raised to one.
				if(frame.CommonWallFrameInfo.ToolsSettings.TurnOnRidgesWhenTopBottomPlatesCutOutOpeningFound)
				{
					if(wallOpenings.Any(op => op.OpeningInfo.HasProfileAndIsTopBottomSideCutOutOpening()))
					{
						frame.GetDefaultFrameInfo().RidgeSettings.SetRidgeCountsToOneIfZero();
					}
				}
			}
			catch { }

			return wallOpenings;
		}

		/// <summary>
		/// Builds a FrameOpening for each element and sets its top and bottom validity. System
		/// openings use the Opening overload of the constructor and other elements the Element
		/// overload. A failing element is skipped without stopping the rest. The partial-opening
		/// filter runs on this batch only, and then the batch is appended to wallOpenings.
		/// </summary>
		private static void AddOpeningsAsInserts(FamilySymbol framingSymbol, TotalFrame frame, HostObjectProfileInLayer hostProfile, List<Element> openings, FaceClosedLoopsAnalyzer openingProfileAnalyzer,
			FrameVectors frameVectors, ProfileIntersectionProvider intersectManager, List<FrameOpening> wallOpenings, FramingHost frameHost)
		{
			List<FrameOpening> bufOpenings = new List<FrameOpening>();

			foreach(Element opElement in openings)
			{
				try
				{
					Element wOpening = opElement;
					if(wOpening is Opening)
					{
						// The location point uses hostProfile's vectors, while the loop search
						// directions come from the frameVectors argument.
						ProfileCurveModel profileOfOpening = GetOpeningProfile(GetLocationPoint(wOpening as Opening, hostProfile.FrameVectors), openingProfileAnalyzer, frameVectors.LeftToRight, frameVectors.BottomToTop, hostProfile.ProfilePlane, wOpening, hostProfile.Host);//usingLcPoint
						FrameOpening fOpening = new FrameOpening(wOpening as Opening, framingSymbol, frame, hostProfile, profileOfOpening);
						// Validity is tested against the frame's common vectors, not the
						// frameVectors argument.
						fOpening.OpeningInfo.IsBottomValid = IsFrameOpeningBottomValid(intersectManager, fOpening, frame.CommonWallFrameInfo.FrameV);
						fOpening.OpeningInfo.IsTopValid = IsFrameOpeningTopValid(intersectManager, fOpening, frame.CommonWallFrameInfo.FrameV);
						bufOpenings.Add(fOpening);
					}
					else if(wOpening != null)
					{
						// Same steps as the system-opening branch, for family instances, walls and
						// other element inserts.
						ProfileCurveModel profileOfOpening = GetOpeningProfile(GetLocationPoint(wOpening, hostProfile.FrameVectors), openingProfileAnalyzer, frameVectors.LeftToRight, frameVectors.BottomToTop, hostProfile.ProfilePlane, wOpening, hostProfile.Host);//usingLcPoint
						FrameOpening fOpening = new FrameOpening(wOpening, framingSymbol, frame, hostProfile, profileOfOpening);
						fOpening.OpeningInfo.IsBottomValid = IsFrameOpeningBottomValid(intersectManager, fOpening, frame.CommonWallFrameInfo.FrameV);
						fOpening.OpeningInfo.IsTopValid = IsFrameOpeningTopValid(intersectManager, fOpening, frame.CommonWallFrameInfo.FrameV);
						bufOpenings.Add(fOpening);
					}
				}
				catch
				{
				}
			}

			if(frame.CommonWallFrameInfo.ToolsSettings.OpeningSizeLimits.EnablePartialOpeningAnalysis)
			{
				// Drops openings that only cut a different layer of the host.
				bufOpenings = FilterOutPartialOpeningsNotCutCurrentLayer(bufOpenings, frameHost, hostProfile);
			}

			wallOpenings.AddRange(bufOpenings);
		}

		/// <summary>
		/// Keeps the openings that cut the current layer. An unbound line through each opening's
		/// centre, along the negated normal, is intersected with the parent host faces. Openings
		/// with no hit are dropped. If the nearest and farthest hits span the full host thickness,
		/// the opening goes through the whole host and is kept. Otherwise the nearest hit's signed
		/// distance to the profile plane decides. Any exception returns the input unfiltered.
		/// </summary>
		private static List<FrameOpening> FilterOutPartialOpeningsNotCutCurrentLayer(List<FrameOpening> allWallOpenings, FramingHost frameHost, HostObjectProfileInLayer hostProfile)
		{
			List<FrameOpening> frameOpenings = new List<FrameOpening>();

			try
			{
				// -1 means not computed yet. The thickness is measured at most once per call, and
				// only when an opening has several hits.
				double dimensionOfhostElementInDirectionOfNormal = -1.0;

				foreach(FrameOpening op in allWallOpenings)
				{
					XYZ centerPoint = op.OpeningInfo.GetCenterPoint(frameHost.Fv, 0.4);
					Line hostNormalLine = LineUtils.NewLineUnbound(centerPoint, frameHost.Fv.Normal.Negate());
					List<Tuple<XYZ, FaceAndTransfom>> intersections = IntersectionUtils.FindIntersectionsWithFaces(hostNormalLine, frameHost.ParentHost);

					if(intersections.Count > 0)
					{
						if(intersections.Count > 1)
						{
							// Hits are ordered by distance from the profile plane along the
							// normal, so the first is the nearest to this layer.
							intersections = intersections.OrderBy(x => PointUtils.GetDistance(x.Item1, hostProfile.ProfilePlane.PointProjectionOnPlane(x.Item1), frameHost.Fv.Normal)).ToList();

							if(dimensionOfhostElementInDirectionOfNormal == -1)
							{
								dimensionOfhostElementInDirectionOfNormal = ElementGeometryBoundaryUtils.GetElementDimensionFromGeometry(frameHost.DirectFrameHost, frameHost.Fv.Normal);
							}

							//in case when opening is placed in the middle of two faces. after offsetting the opening the dimension of opening is equal to layer width so we care about that case
							if(DoubleUtilities.IsDoublesEqual(dimensionOfhostElementInDirectionOfNormal, PointUtils.GetDistance(intersections.FirstOrDefault().Item1, intersections.LastOrDefault().Item1, frameHost.Fv.Normal)))
							{
								frameOpenings.Add(op);
								continue;
							}
						}

						XYZ intersectPoint = intersections.FirstOrDefault()?.Item1;
						XYZ intersectPointNormal = frameHost.Fv.Normal.PickVector(intersections.FirstOrDefault()?.Item2.GetNormal());
						double distanceFromPointToProfile = PointUtils.GetDistanceInVerctorWithSign(intersectPoint, hostProfile.ProfilePlane.PointProjectionOnPlane(intersectPoint), intersectPointNormal);
						// Kept when the distance is non-negative, or when its size is under half
						// the layer width less 0.01. For example, with a layer width of 0.5 the
						// limit is 0.24, so -0.1 is kept and -0.3 is dropped.
						bool cutsCurrentLayer = DoubleUtilities.IsMoreOrEqual(distanceFromPointToProfile, 0)
							|| DoubleUtilities.IsBetween(Math.Abs(distanceFromPointToProfile), 0, hostProfile.GetCurrentLayerWidth() / 2 - 0.01);
						if(cutsCurrentLayer)
						{
							frameOpenings.Add(op);
						}
					}
				}
			}
			catch
			{
				return allWallOpenings;
			}

			return frameOpenings;
		}

		/// <summary>
		/// Returns candidate opening elements for the host. It returns an empty list unless the
		/// direct host is a HostObject or useParentHost is set. Inserts of the parent host, hosted
		/// system openings (except in structural framing mode) and shadow inserts are merged and
		/// made distinct by Id. They are then filtered by host and by category.
		/// </summary>
		public static List<Element> GetFrameHostOpenings(FramingHost frameHost, bool useParentHost = false)
		{
			List<Element> inserts = new List<Element>();

			if(frameHost.DirectFrameHost is HostObject || useParentHost)
			{
				List<Element> insertsElements = HostUtils.GetInserts(frameHost.ParentHost, false);
				if(GLOBAL_STATE.FRAME_HOST_TYPE != FRAME_HOST_TYPE.STRUCTURAL_FRAMING)
				{
					List<Opening> hostedSystemOpenings = SystemOpeningUtilities.GetHostedSystemOpenings(frameHost.ParentHost, e => e.GetHostElement());
					insertsElements.AddRange(hostedSystemOpenings);
					// Distinct by Id, because a system opening can also be returned as an insert.
					insertsElements = insertsElements.DistinctByExt(x => x.Id).ToList();
				}
				List<Element> shadowInserts = GetShadowInserts(frameHost);
				insertsElements.AddRange(shadowInserts);
				insertsElements = insertsElements.DistinctByExt(x => x.Id).ToList();

				if(insertsElements != null && insertsElements.Count > 0)
				{
					foreach(Element el in insertsElements)
					{
						// Any one condition accepts the element. Because && binds tighter than ||,
						// useParentHost gates only the parent-host test. Shadow inserts are
						// accepted as they are, since GetShadowInserts has already pruned them.
						bool acceptOpening =
							IsHalfWindowDoorInTwoWalls(el, frameHost.Fv.Normal) ||
							IsElementsHost(el, frameHost.DirectFrameHost) ||
							useParentHost && IsElementsHost(el, frameHost.ParentHost) ||
							GlobalOpeningSettings.IsGenericModelInsertWithHeightAndWidth(el) ||
							el.Category.Id.IntegerValue == (int)BuiltInCategory.OST_ShaftOpening ||
							shadowInserts.Any(shadow =>
							{
								return shadow.Id == el.Id;
							});

						if(acceptOpening)
						{
							if(el.Category == null)
							{
								continue;
							}

							// Only the listed categories are kept. Accepted elements of any other
							// category are ignored.
							BuiltInCategory category = (BuiltInCategory)el.Category.Id.IntegerValue;
							switch(category)
							{
								case BuiltInCategory.OST_SpecialityEquipment:
								case BuiltInCategory.OST_MechanicalEquipment:
								case BuiltInCategory.OST_ElectricalEquipment:
								case BuiltInCategory.OST_GenericModel:
								case BuiltInCategory.OST_Doors:
								case BuiltInCategory.OST_Windows:
								case BuiltInCategory.OST_Walls:
									inserts.Add(el);
									break;
								case BuiltInCategory.OST_SWallRectOpening:
								case BuiltInCategory.OST_ShaftOpening:
								case BuiltInCategory.OST_RoofOpening:
									inserts.Add(el as Opening);
									break;
							}
						}
					}
				}
			}

			return inserts;
		}

		/// <summary>
		/// True only in wall mode, for a window or door whose facing direction is parallel to the
		/// frame normal in either sense.
		/// </summary>
		private static bool IsHalfWindowDoorInTwoWalls(Element el, XYZ frameNormal)
		{
			if(GLOBAL_STATE.IsWall() && (el.IsElementOfCategory(BuiltInCategory.OST_Windows) || el.IsElementOfCategory(BuiltInCategory.OST_Doors)))
			{
				FamilyInstance fi = el as FamilyInstance;
				if(VectorUtils.IsVectorsEqualAnySide(fi.FacingOrientation, frameNormal))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns parent-host shadow doors and windows not hosted by the direct host. A shadow is
		/// removed when its host plane nearly coincides with this host's plane, when its host
		/// normal is not parallel to this one, or when the left/right bounding faces of the two
		/// hosts do not overlap. Shadows with no test point or no host vectors are kept. An
		/// exception stops the pruning and returns what remains.
		/// </summary>
		private static List<Element> GetShadowInserts(FramingHost frameHost)
		{
			List<Element> shadows = HostUtils.GetShadowInserts(frameHost.ParentHost)
				.FindAll(x => x.IsElementOfCategory(BuiltInCategory.OST_Doors) || x.IsElementOfCategory(BuiltInCategory.OST_Windows))
				.Where(x => !IsElementsHost(x, frameHost.DirectFrameHost)).ToList();

			//remove shadows from another rotation
			try
			{
				if(shadows.Any())
				{
					Plane hostPlane = PlaneUtils.NewPlane(frameHost.Fv.Normal, frameHost.ParentHost.GetHostObjectOrigin());

					TwoBoundingPlanes hostLeftRightFaces = null;

					// Walks backwards so that RemoveAt does not shift elements still to be
					// visited.
					for(int i = shadows.Count - 1; i >= 0; i--)
					{
						Element shadow = shadows[i];
						XYZ testPointOfOpening = GetLocationPoint(shadow, frameHost.Fv);
						if(testPointOfOpening != null)
						{
							FramingHost associatedShadowHost = new FramingHost(shadow.GetHostElement());
							if(associatedShadowHost.Fv != null)
							{
								Plane shadowPlane = PlaneUtils.NewPlane(associatedShadowHost.Fv.Normal, testPointOfOpening);
								double distanceBetweenPlanes = PlaneUtils.GetDistanceBetweenPlanes(hostPlane, shadowPlane);
								if(distanceBetweenPlanes < 0.00656167979 || !VectorUtils.IsVectorsEqualAnySide(associatedShadowHost.Fv.Normal, frameHost.Fv.Normal))
								{
									shadows.RemoveAt(i);
								}
								else
								{
									TwoBoundingPlanes shadowLeftRightFaces = associatedShadowHost.GetFaceForOpeningAnalysis(false).GetFromElementByDirection(frameHost.Fv.LeftToRight);
									// The host's own faces are computed once, at the first shadow
									// that reaches this test.
									if(hostLeftRightFaces == null)
									{
										hostLeftRightFaces = frameHost.GetFaceForOpeningAnalysis(false).GetFromElementByDirection(frameHost.Fv.LeftToRight);
									}

									// Removed only when neither face pair overlaps the other, so
									// overlap in either direction keeps the shadow.
									if(hostLeftRightFaces != null && (!hostLeftRightFaces.Overlaps(shadowLeftRightFaces) && !shadowLeftRightFaces.Overlaps(hostLeftRightFaces)))
									{
										shadows.RemoveAt(i);
									}
								}
							}
						}
					}
				}
			}
			catch { }

			return shadows;
		}

		/// <summary>
		/// Finds the face loop that holds an opening and turns it into a ProfileCurveModel, copying
		/// the loop's Tag. The lookups run in order until one succeeds: the exact point, the point
		/// raised by 0.0001, a boxed lookup, a mid-height point for doors and windows, then the
		/// side cut-out test points. It returns null when the flag is off, the point is null, every
		/// lookup fails, or an exception occurs.
		/// </summary>
		private static ProfileCurveModel GetOpeningProfile(XYZ locationPointOfOpening, FaceClosedLoopsAnalyzer openingProfileAnalyzer, XYZ startToEndDirection, XYZ bottomToTopDirection, FrameDatumPlane framePlane, Element opening = null, FramingHost frameHost = null)
		{
			ProfileCurveModel profile = null;

			try
			{
				if(ENABLE_OPENING_PROFILE_ANALYSIS && locationPointOfOpening != null)
				{
					SimpleProfileModel pm = openingProfileAnalyzer.FindLoopContainingPoint(locationPointOfOpening);
					if(pm != null)
					{
						CurveArray profileCurves = pm.Profile.GetCurveArray();
						profile = ProfileCurveModelAnalyzer.GetProfileCurveModel(profileCurves, null,
							startToEndDirection, bottomToTopDirection, true);
						profile.Tag = pm.Tag;
					}
					else
					{
						// A point that lies on a loop's bottom edge, such as a door location point
						// at sill level, is moved slightly inside the loop.
						pm = openingProfileAnalyzer.FindLoopContainingPoint(locationPointOfOpening + bottomToTopDirection * 0.0001);
						if(pm != null)
						{
							CurveArray profileCurves = pm.Profile.GetCurveArray();
							profile = ProfileCurveModelAnalyzer.GetProfileCurveModel(profileCurves, null,
								startToEndDirection, bottomToTopDirection, true);
							profile.Tag = pm.Tag;
						}
						if(profile == null)
						{
							pm = openingProfileAnalyzer.FindLoopBoxedContainingPoint(locationPointOfOpening);

							if(pm != null)
							{
								CurveArray profileCurves = pm.Profile.GetCurveArray();
								profile = ProfileCurveModelAnalyzer.GetProfileCurveModel(profileCurves, null,
									startToEndDirection, bottomToTopDirection, true);
								profile.Tag = pm.Tag;
							}
						}
						if(profile == null)
						{
							if(opening != null)
							{
								// A zero height skips both element-size fallbacks. For a door of
								// height 7, the next test point is 3.5 above the location point.
								GetWidthAndHeight(opening, frameHost, out double width, out double height);

								if(opening.IsElementOfCategory(BuiltInCategory.OST_Doors) || opening.IsElementOfCategory(BuiltInCategory.OST_Windows))
								{
									if(!DoubleUtilities.IsDoublesEqual(height, 0))
									{
										profile = FindProfile(openingProfileAnalyzer, locationPointOfOpening + bottomToTopDirection * height / 2,
											startToEndDirection: startToEndDirection, bottomToTopDirection: bottomToTopDirection);
									}
								}
								if(profile == null) //side cut out opening
								{
									if(!DoubleUtilities.IsDoublesEqual(height, 0))
									{
										List<XYZ> sideCutOpLCPointTestings = GetSideCutOpeningLocationTestPoints(locationPointOfOpening, startToEndDirection, bottomToTopDirection, width, height);

										foreach(XYZ testPoint in sideCutOpLCPointTestings)
										{
											profile = FindProfile(openingProfileAnalyzer, testPoint, startToEndDirection: startToEndDirection, bottomToTopDirection: bottomToTopDirection);
											if(profile != null)
											{
												break;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch
			{
			}

			return profile;
		}

		/// <summary>
		/// Returns nine test points, and callers use them in this order, so the first hit wins. The
		/// points sit just inside each side (half width less 0.001) at the bottom, at 0.0001 up, at
		/// mid-height and at height less 0.0001, plus the mid-height centre. For width 3 and height
		/// 7, the horizontal offsets are ±1.499 and the heights are 0, 0.0001, 3.5 and 6.9999.
		/// </summary>
		private static List<XYZ> GetSideCutOpeningLocationTestPoints(XYZ locationPointOfOpening, XYZ startToEndDirection, XYZ bottomToTopDirection, double width, double height)
		{
			List<XYZ> sideCutOpLCPointTestings = new List<XYZ>
			{
				locationPointOfOpening + startToEndDirection * (width/2 - 0.001)
				,locationPointOfOpening + startToEndDirection.Negate() * (width/2 - 0.001)
				,locationPointOfOpening + bottomToTopDirection * 0.0001 + startToEndDirection * (width/2 - 0.001)
				,locationPointOfOpening + bottomToTopDirection * 0.0001 + startToEndDirection.Negate() * (width/2 - 0.001)
				,locationPointOfOpening + bottomToTopDirection * height / 2
				,locationPointOfOpening + bottomToTopDirection * height / 2 + startToEndDirection * (width / 2 - 0.001)
				,locationPointOfOpening + bottomToTopDirection * height / 2 + startToEndDirection.Negate() * (width / 2 - 0.001)
				,locationPointOfOpening + bottomToTopDirection * (height- 0.0001) + startToEndDirection * (width / 2 - 0.001)
				,locationPointOfOpening + bottomToTopDirection * (height- 0.0001) + startToEndDirection.Negate() * (width / 2 - 0.001)
			};
			return sideCutOpLCPointTestings;
		}

		/// <summary>
		/// Uses only the boxed loop lookup. It returns null when no loop's box holds the test
		/// point.
		/// </summary>
		private static ProfileCurveModel FindProfile(FaceClosedLoopsAnalyzer openingProfileAnalyzer, XYZ testPoint, XYZ startToEndDirection, XYZ bottomToTopDirection)
		{
			ProfileCurveModel profile = null;
			SimpleProfileModel pm = openingProfileAnalyzer.FindLoopBoxedContainingPoint(testPoint);
			if(pm != null)
			{
				CurveArray profileCurves = pm.Profile.GetCurveArray();
				profile = ProfileCurveModelAnalyzer.GetProfileCurveModel(profileCurves, null,
					startToEndDirection, bottomToTopDirection, true);
				profile.Tag = pm.Tag;
			}
			return profile;
		}

		/// <summary>
		/// System openings get their point from SystemOpeningUtilities, with or without the frame
		/// vectors. Other elements use their location point shifted by offset parameters. When an
		/// element has no location point, it uses the midpoint of its location curve, raised along
		/// Z by the base offset for walls. A null element gives null.
		/// </summary>
		public static XYZ GetLocationPoint(Element opening, FrameVectors fv)
		{
			if(opening != null)
			{
				if(opening is Opening)
				{
					if(fv != null)
					{
						return SystemOpeningUtilities.GetLocationPoint(opening as Opening, fv.LeftToRight, fv.BottomToTop);
					}
					else
					{
						return SystemOpeningUtilities.GetLocationPoint(opening as Opening, null, null);
					}
				}
				else
				{
					var lcP = opening.GetLocationPointPoint();
					lcP = OffsetLocationPointIfHasSpecialParameter(lcP, opening, fv);
					if(lcP == null)
					{
						lcP = opening.GetLocationCurveCurve().GetMiddlePointOfCurve();
						if(lcP != null && opening is Wall)
						{
							lcP += XYZ.BasisZ * (opening as Wall).GetWallBaseOffset();
						}
					}

					return lcP;
				}
			}

			return null;
		}

		/// <summary>
		/// Applies only to non-door elements when fv is given. The Dyttefuge value moves the point
		/// down by its full amount. The two cut offsets move it by half their value, up for the top
		/// offset and down for the bottom one. For example, top 0.2 and bottom 0.1 give a net shift
		/// of 0.1 - 0.05 = 0.05 upward. Zero values change nothing.
		/// </summary>
		private static XYZ OffsetLocationPointIfHasSpecialParameter(XYZ lcP, Element opening, FrameVectors fv)
		{
			if(lcP != null && opening != null && fv != null)
			{
				if(!opening.IsElementOfCategory(BuiltInCategory.OST_Doors))
				{
					double dytteFuge = ParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(opening, "Dyttefuge");
					if(!DoubleUtilities.IsZero(dytteFuge))
					{
						lcP += fv.BottomToTop.Negate() * dytteFuge;

					}
					double additionalTopCutOffset = ParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(opening, "Additional Top Cut Offset");
					double additionalBottomCutOffset = ParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(opening, "Additional Bottom Cut Offset");
					if(!DoubleUtilities.IsZero(additionalTopCutOffset))
					{
						lcP += fv.BottomToTop * additionalTopCutOffset / 2;

					}
					if(!DoubleUtilities.IsZero(additionalBottomCutOffset))
					{
						lcP += fv.BottomToTop.Negate() * additionalBottomCutOffset / 2;

					}
				}
			}
			return lcP;
		}

		/// <summary>
		/// Tests whether the opening's top line can reach the profile upward. Any exception counts
		/// as valid.
		/// </summary>
		private static bool IsFrameOpeningTopValid(ProfileIntersectionProvider intersectManager, FrameOpening fOpening, FrameVectors fv)
		{
			try
			{
				return
					IsFrameOpeningTopBottomValid(intersectManager, fOpening, fOpeningCenterPScope: fOpening.OpeningInfo.GetTopLine(fv).GetMiddlePointOfCurve(), vecToConnectTo: fv.BottomToTop
						, frameStartToEndDirection: fv.LeftToRight, curve: fOpening.OpeningInfo.GetTopLine(fv));
			}
			catch
			{
			}
			return true;
		}

		/// <summary>
		/// Tests the bottom line downward against the profile. Any exception counts as valid.
		/// </summary>
		public static bool IsFrameOpeningBottomValid(ProfileIntersectionProvider intersectManager, FrameOpening fOpening, FrameVectors fv)
		{
			try
			{
				return
					IsFrameOpeningTopBottomValid(intersectManager, fOpening, fOpeningCenterPScope: fOpening.OpeningInfo.GetBottomLine(fv).GetMiddlePointOfCurve(), vecToConnectTo: fv.BottomToTop.Negate()
						, frameStartToEndDirection: fv.LeftToRight, curve: fOpening.OpeningInfo.GetBottomLine(fv));
			}
			catch
			{
			}
			return true;
		}

		/// <summary>
		/// Takes the line's middle point and two points half the opening width to each side. The
		/// side points are projected back onto the curve, so they stay on a sloped line. All three
		/// must reach the profile in vecToConnectTo. An exception counts as valid.
		/// </summary>
		private static bool IsFrameOpeningTopBottomValid(ProfileIntersectionProvider intersectManager, FrameOpening fOpening, XYZ vecToConnectTo, XYZ frameStartToEndDirection, XYZ fOpeningCenterPScope, Curve curve)
		{
			try
			{
				XYZ leftSillP = fOpeningCenterPScope + frameStartToEndDirection * (-fOpening.OpeningInfo.Width / 2);
				XYZ rightSillP = fOpeningCenterPScope + frameStartToEndDirection * (fOpening.OpeningInfo.Width / 2);

				leftSillP = PrjUtils.GetPointProjected(curve, leftSillP);
				rightSillP = PrjUtils.GetPointProjected(curve, rightSillP);

				return CanPointsConnectToProfileByDirection(intersectManager, fOpeningCenterPScope, leftSillP, rightSillP, vecToConnectTo);
			}
			catch { }
			return true;
		}

		/// <summary>
		/// Requires all three points to connect, and stops at the first that does not.
		/// </summary>
		public static bool CanPointsConnectToProfileByDirection(ProfileIntersectionProvider intersectManager, XYZ centerP, XYZ leftP, XYZ rightP, XYZ vecToConnectTo)
		{
			return CanPointConnectToProfileByDirection(intersectManager, centerP, vecToConnectTo)
				&& CanPointConnectToProfileByDirection(intersectManager, leftP, vecToConnectTo)
				&& CanPointConnectToProfileByDirection(intersectManager, rightP, vecToConnectTo);
		}

		/// <summary>
		/// Projects the point onto the profile plane and intersects an unbound line through it with
		/// the profile. It returns true when any hit lies in the vecToConnectTo direction from the
		/// point, and false when there are hits but all lie the other way. No hits, a null result
		/// or an exception all give true.
		/// </summary>
		private static bool CanPointConnectToProfileByDirection(ProfileIntersectionProvider intersectManager, XYZ point, XYZ vecToConnectTo)
		{
			try
			{
				point = intersectManager.ProfilePlane.PointProjectionOnPlane(point);

				Line line = LineUtils.NewLineUnbound(point, vecToConnectTo);
				List<XYZ> intersect = intersectManager.Intersect(line);
				if(intersect != null && intersect.Count > 0)
				{
					foreach(XYZ intersectPoint in intersect)
					{
						XYZ toIntersectVec = point.GetVector(intersectPoint);
						if(toIntersectVec.IsVectorsEqual(vecToConnectTo))
						{
							return true;
						}
					}
					return false;
				}
			}
			catch
			{
			}
			
			return true;
		}

		#region GET PROFILE OPENINGS
		
		/// <summary>
		/// Turns hole outlines into FrameOpenings. Outlines come from the cached parent-host
		/// outlines for a HostObject; for other hosts they come from the analysis face plus door
		/// virtual loops marked IsDoor. For a Part, outlines that match a parent-host opening
		/// return that element to the caller instead. Side cut-out and same-hole outlines are then
		/// appended. Each outline not matching an existing opening is added to wallOpenings. An
		/// exception ends the work and keeps what was already added.
		/// </summary>
		private static List<Element> GetProfileOpenings(FramingHost frameHost, FamilySymbol framingSymbol, TotalFrame frame, ref List<FrameOpening> wallOpenings, ProfileIntersectionProvider intersectManager,
			HostObjectProfileInLayer frameProfileInLayer, FaceClosedLoopsAnalyzer openingProfileAnalyzer, ProfileCurveModel frameHostProfileFinalCurveModel, ProfileCurveModel frameHostWithOpeningsProfileFinalCurveModel,
			OpeningsInSameHoleManager openingsInSameHoleManager)
		{
			List<Element> profileOpeningsToAdd = new List<Element>();

			try
			{
				List<ExtendedOutline> profileOpenings = new List<ExtendedOutline>();

				if(frameHost.DirectFrameHost is HostObject)
				{
					// Keyed by the parent host's UniqueId, so the outlines are computed once for
					// each cache entry.
					profileOpenings = CacheManager.Get((frameHost.ParentHost.UniqueId + "OpeningsOutlines"),
						() => OpeningProfilesUtilities.GetWallOpeningsOutlines(frameHost.ParentHost));
				}
				else
				{
					Face face = frameHost.GetFaceForOpeningAnalysis(false);

					profileOpenings = OpeningProfilesUtilities.GetWallOpeningsOutlines(face, frameHost.DirectFrameHost);

					List<List<Curve>> hostDoorsProfileSplit = GeometryAnalyzer.Analyzers.ProfileCurveUtils.CalculateDoorVirtualClosedLoops(
						GeometryAnalyzer.Analyzers.ProfileCurveUtils.GetFaceProfileModel(face as PlanarFace, frameHost.Fv.LeftToRight, frameHost.Fv.BottomToTop),
						frameHost.Fv.BottomToTop);
					if(hostDoorsProfileSplit.Any())
					{
						foreach(List<Curve> curvesOfHole in hostDoorsProfileSplit)
						{
							ExtendedOutline outline = OpeningProfilesUtilities.GetOutlineho(curvesOfHole);
							if(!(outline?.OutLine == null) && !outline.OutLine.IsEmpty)
							{
								outline.IsDoor = true;
								outline.OutlinePlane = Plane.CreateByNormalAndOrigin(frameHost.Fv.Normal, curvesOfHole.FirstOrDefault().GetEndPoint(0));
								profileOpenings.Add(outline);
							}
						}
					}
				}

				if(frameHost.DirectFrameHost is Part && profileOpenings.Any())
				{
					List<ExtendedOutline> buff = new List<ExtendedOutline>();
					// Calls GetOpeningsForFraming recursively on the parent host and merged walls,
					// with no framing symbol, to get their element openings.
					List<FrameOpening> parentHImplicitPOs = GetPartParentHostOpenings(frameHost, frame, frameProfileInLayer, frameHostProfileFinalCurveModel, frameHostWithOpeningsProfileFinalCurveModel);
					foreach(ExtendedOutline outline in profileOpenings)
					{
						FrameOpening profileOpening = parentHImplicitPOs.Find(x => x.IsProfileOpening == false && x.OpeningInfo.ProfileOfOpening != null && IsProfilesEqualInSeparateLayers(x.OpeningInfo.ProfileOfOpening, outline, frameProfileInLayer));

						//in case of door profile is trough opening so opening is found immediately so we try secondary method for that case
						if(outline.IsDoor)
						{
							// For door outlines this result replaces the one above, even when it
							// is null.
							profileOpening = parentHImplicitPOs.Find(x => x.IsProfileOpening == false && x.OpeningInfo.ProfileOfOpening != null && IsProfilesEqualInSeparateLayersAllPointEqual(x.OpeningInfo.ProfileOfOpening, outline, frameProfileInLayer));
						}

						bool profileOpeningAlreadyAdded = false;
						Element opening = profileOpening?.OpeningInfo.GetOpening(frameHost.Document);
						if(opening != null)
						{
							profileOpeningsToAdd.Add(opening);
							profileOpeningAlreadyAdded = true;
						}

						// Fallback for door outlines: an opening matches when all four end points
						// of its projected top and bottom lines fall inside the outline within
						// 0.01. Every match is added, because the loop does not stop at the first.
						if(profileOpening == null && outline.IsDoor && outline.OutlinePlane != null)
						{
							foreach(FrameOpening op in parentHImplicitPOs)
							{
								Line projectedTop = PrjUtils.LineProjectationOnPlane(outline.OutlinePlane, op.OpeningInfo.GetTopLine(frameHost.Fv));
								Line projectedBottom = PrjUtils.LineProjectationOnPlane(outline.OutlinePlane, op.OpeningInfo.GetBottomLine(frameHost.Fv));

								const double findDoorDiffTol = 0.01;

								if(outline.OutLine.Contains(projectedTop.GetEndPoint(0), findDoorDiffTol) &&
									outline.OutLine.Contains(projectedTop.GetEndPoint(1), findDoorDiffTol) &&
									outline.OutLine.Contains(projectedBottom.GetEndPoint(0), findDoorDiffTol) &&
									outline.OutLine.Contains(projectedBottom.GetEndPoint(1), findDoorDiffTol))
								{
									profileOpening = op;

									opening = profileOpening?.OpeningInfo.GetOpening(frameHost.Document);
									if(opening != null)
									{
										profileOpeningsToAdd.Add(opening);
										profileOpeningAlreadyAdded = true;
									}
								}
							}
						}

						// Door outlines are never kept, so an unmatched door virtual loop is
						// dropped for Parts.
						if(!profileOpeningAlreadyAdded && !outline.IsDoor)
						{
							buff.Add(outline);
						}
					}

					profileOpenings = buff;
				}

				profileOpenings.AddRange(SideCutOutOpeningManager.AnalyzeSideProfileCutOpenings(openingProfileAnalyzer));

				profileOpenings.AddRange(openingsInSameHoleManager.GetProfilesClearedOfOpeningIntances(openingProfileAnalyzer, frameProfileInLayer, frame));

				if(profileOpenings?.Count > 0)
				{
					foreach(ExtendedOutline outline in profileOpenings)
					{
						// wallOpenings grows inside this loop, so later outlines are also checked
						// against openings added from earlier outlines.
						if(!IsAnyElementOpeningEqualToOutline(wallOpenings, outline.OutLine, frameProfileInLayer))
						{
							SideCutOutOpeningManager.SideProfileCutOpeningAddedAsFrameProfileOpening(frameProfileInLayer, outline, frame);

							// Falls back to the frame's BottomToTop when the analyzer has no
							// vectors.
							XYZ bToT = openingProfileAnalyzer.Vectors.BottomToTop ?? frame.CommonWallFrameInfo.FrameV.BottomToTop;

							ProfileCurveModel profileOfOpening = GetOpeningProfile(outline.GetLocationPoint(frame.CommonWallFrameInfo.FrameV.BottomToTop, frame.CommonWallFrameInfo.FrameV.LeftToRight),
								openingProfileAnalyzer, frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
								bToT, frameProfileInLayer.ProfilePlane);//usingLcPoint

							FrameOpening fOpening = new FrameOpening(outline, framingSymbol, frame, frameHost, frameProfileInLayer, profileOfOpening);
							// Door outlines are always treated as valid at the bottom.
							fOpening.OpeningInfo.IsBottomValid = IsFrameOpeningBottomValid(intersectManager, fOpening, frame.CommonWallFrameInfo.FrameV) || outline.IsDoor;
							fOpening.OpeningInfo.IsTopValid = IsFrameOpeningTopValid(intersectManager, fOpening, frame.CommonWallFrameInfo.FrameV);
							wallOpenings.Add(fOpening);
						}
					}
				}
			}
			catch
			{
			}

			return profileOpeningsToAdd;
		}

		/// <summary>
		/// Collects the element openings of the parent host and of each merged host except the main
		/// one. A failure while reading merged hosts keeps the parent's openings.
		/// </summary>
		private static List<FrameOpening> GetPartParentHostOpenings(FramingHost frameHost, TotalFrame frame, HostObjectProfileInLayer frameProfileInLayer, ProfileCurveModel frameHostProfileFinalCurveModel, ProfileCurveModel frameHostWithOpeningsProfileFinalCurveModel)
		{
			List<FrameOpening> parentHImplicitPOs = GetOpeningsForFraming(new FramingHost(frameHost.ParentHost), null, frame, frameProfileInLayer, null, frameHostProfileFinalCurveModel, frameHostWithOpeningsProfileFinalCurveModel);

			try
			{
				List<Element> mergedWallsWithoutHost = frameHost.GetMergedParentHostsWithoutMain();

				foreach(Element mergedWall in mergedWallsWithoutHost)
				{
					parentHImplicitPOs.AddRange(GetOpeningsForFraming(new FramingHost(mergedWall), null, frame, frameProfileInLayer, null, frameHostProfileFinalCurveModel, frameHostWithOpeningsProfileFinalCurveModel));
				}
			}
			catch { }

			return parentHImplicitPOs;
		}

		/// <summary>
		/// True when any existing opening lies inside the outline. Side cut-out openings are tested
		/// at their nine side test points, and every opening is tested at its location point. An
		/// exception gives false.
		/// </summary>
		private static bool IsAnyElementOpeningEqualToOutline(List<FrameOpening> wallOpenings, Outline openingOutlineOutLine, HostObjectProfileInLayer wallProfile)
		{
			try
			{
				foreach(FrameOpening op in wallOpenings)
				{
					if(op.OpeningInfo.HasProfileAndIsSideCutOutOpening(true))
					{
						Element opening = op.OpeningInfo.GetOpening(wallProfile.Host.Document);
						if(opening != null)
						{
							GetWidthAndHeight(opening, wallProfile.Host, out double width, out double height);

							var cutOutPoints = GetSideCutOpeningLocationTestPoints(GetLocationPoint(opening, wallProfile.FrameVectors), wallProfile.FrameVectors.LeftToRight,
								wallProfile.FrameVectors.BottomToTop, width, height);

							foreach(var px in cutOutPoints)
							{
								if(IsAnyElementOpeningEqualToOutline(openingOutlineOutLine, wallProfile, px))
								{
									return true;
								}
							}
						}
					}
					if(IsAnyElementOpeningEqualToOutline(openingOutlineOutLine, wallProfile, op.OpeningInfo.LocationPoint.GetXYZ()))
					{
						return true;
					}
				}
			}
			catch { }

			return false;
		}

		/// <summary>
		/// The outline corners are projected onto the frame plane along the host normal (Z unless
		/// in wall mode) and reordered into min and max. The point is tested against that box with
		/// tolerance 0.2, and then against the raw outline. An exception gives true.
		/// </summary>
		private static bool IsAnyElementOpeningEqualToOutline(Outline openingOutlineOutLine, HostObjectProfileInLayer wallProfile, XYZ testPoint)
		{
			try
			{
				XYZ hostNormal = XYZ.BasisZ;
				if(GLOBAL_STATE.IsWall())
				{
					hostNormal = wallProfile.ProfilePlane.FramePlane.Normal;
				}

				XYZ outlineOnPlaneMin = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineUnbound(openingOutlineOutLine.MinimumPoint, hostNormal), wallProfile.ProfilePlane.FramePlane);
				XYZ outlineOnPlaneMax = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineUnbound(openingOutlineOutLine.MaximumPoint, hostNormal), wallProfile.ProfilePlane.FramePlane);
				BoundingBoxUtils.FixBBoxMinMax(ref outlineOnPlaneMin, ref outlineOnPlaneMax);

				Outline outlineOnPlane = new Outline(outlineOnPlaneMin, outlineOnPlaneMax);
				if(outlineOnPlane.Contains(testPoint, 0.2))
				{
					return true;
				}

				return openingOutlineOutLine.Contains(testPoint, 0.2);
			}
			catch { }

			return true;
		}

		/// <summary>
		/// True as soon as any profile end point and any outline point coincide within 0.0001 after
		/// both are projected onto the profile plane.
		/// </summary>
		private static bool IsProfilesEqualInSeparateLayers(ProfileCurveModel profileOfOpening, ExtendedOutline outline, HostObjectProfileInLayer wallProfile)
		{
			try
			{
				foreach(Curve curve in profileOfOpening.AllCurves)
				{
					XYZ profileA = curve.GetEndPoint(0);
					XYZ profileB = curve.GetEndPoint(1);

					profileA = wallProfile.ProfilePlane.PointProjectionOnPlane(profileA);
					profileB = wallProfile.ProfilePlane.PointProjectionOnPlane(profileB);

					foreach(XYZ op in outline.PointsInOutline)
					{
						XYZ outlineOnPlane = wallProfile.ProfilePlane.PointProjectionOnPlane(op);
						if(outlineOnPlane.IsTwoPointsEqualByDoubleComparison(profileA, 0.0001) || outlineOnPlane.IsTwoPointsEqualByDoubleComparison(profileB, 0.0001))
						{
							return true;
						}
					}
				}
			}
			catch { }

			return false;
		}

		/// <summary>
		/// True only when every projected profile end point has a matching outline point within
		/// 0.0001. A profile with no curves passes, because All is true on an empty set.
		/// </summary>
		private static bool IsProfilesEqualInSeparateLayersAllPointEqual(ProfileCurveModel profileOfOpening, ExtendedOutline outline, HostObjectProfileInLayer wallProfile)
		{
			try
			{
				List<XYZ> others = new List<XYZ>();
				List<XYZ> outlineOnPlane = new List<XYZ>();

				foreach(Curve curve in profileOfOpening.AllCurves)
				{
					XYZ profileA = curve.GetEndPoint(0);
					XYZ profileB = curve.GetEndPoint(1);

					profileA = wallProfile.ProfilePlane.PointProjectionOnPlane(profileA);
					profileB = wallProfile.ProfilePlane.PointProjectionOnPlane(profileB);

					others.Add(profileA);
					others.Add(profileB);
				}

				foreach(XYZ op in outline.PointsInOutline)
				{
					XYZ oOnPlane = wallProfile.ProfilePlane.PointProjectionOnPlane(op);

					outlineOnPlane.Add(oOnPlane);
				}

				bool acceptCurve = others.All(point =>
				{
					return outlineOnPlane.Any(otherPoint =>
					{
						return point.IsTwoPointsEqualByDoubleComparison(otherPoint, 0.0001) || point.IsTwoPointsEqualByDoubleComparison(otherPoint, 0.0001);
					});
				});

				return acceptCurve;
			}
			catch { }

			return false;
		}

		/// <summary>
		/// True when the element's host has the same UniqueId as the given host. Any curtain wall
		/// element also counts as hosted, whatever its host. Null input or an exception gives
		/// false.
		/// </summary>
		private static bool IsElementsHost(Element elementToCheck, Element host)
		{
			try
			{
				if (elementToCheck != null && host != null)
				{
					Element elementHost = elementToCheck.GetHostElement();
					if (elementHost != null && elementHost.UniqueId == host.UniqueId) return true;
					if (elementToCheck is Wall && (elementToCheck as HostObject).IsCurtainWall()) return true;
				}
			}
			catch
			{
			}
			return false;
		}

		#endregion GET PROFILE OPENINGS

		/// <summary>
		/// Pairs each opening with its location point and sorts the pairs with PointAndTComparer
		/// along the negated direction. The result is a new list, and on an exception the input
		/// list is returned as it is.
		/// </summary>
		public static List<FrameOpening> SortFrameOpenings(List<FrameOpening> frameOpenings, XYZ direction)
		{
			try
			{
				direction = direction.Negate();
				if(frameOpenings != null && frameOpenings.Count > 0)
				{
					List<Tuple<XYZ, FrameOpening>> tuples = frameOpenings.Select(fOpening => new Tuple<XYZ, FrameOpening>(fOpening.OpeningInfo.LocationPoint.GetXYZ(), fOpening)).ToList();
					PointAndTComparer<FrameOpening> pointAndTComparer = new PointAndTComparer<FrameOpening>(direction);
					tuples.Sort(pointAndTComparer);

					frameOpenings = tuples.Select(x => x.Item2).ToList();
				}
			}
			catch { }

			return frameOpenings;
		}

		/// <summary>
		/// Loads the persisted joins for the host. For a HostObject, joins are first cleared of
		/// openings that no longer exist. For each join with more than one member, the widest
		/// member is deep-copied to act as the join's representative. The originals are moved into
		/// its OpeningsInJoin, widest first, and removed from the list, and the representative is
		/// appended at the end. An exception ends processing of the remaining joins.
		/// </summary>
		public static void RecalculateJoinedOpenings(this List<FrameOpening> frameHostOpenings, TotalFrame totalWallFrame, FramingHost frameHost, FrameDatumPlane profilePlane, bool createOpeningsPhase = false)
		{
			try
			{
				JoinedOpeningManager joinedOpeningManager = JoinedOpeningManager.GetPersisted(frameHost);

				if(frameHost.DirectFrameHost is HostObject)
				{
					joinedOpeningManager.ClearNonExistingopenings(frameHostOpenings);
				}

				if(joinedOpeningManager.OpeningJoins.Count > 0)
				{
					foreach(JoinedOpenig opJoin in joinedOpeningManager.OpeningJoins)
					{
						if(opJoin.JoinedOpenings.Count > 1)
						{
							List<FrameOpening> frameOpeningsOrderedBySize = frameHostOpenings.Where(x => opJoin.JoinedOpenings.Contains(x.OpeningInfo.OpeningUID)).ToList();

							frameOpeningsOrderedBySize = frameOpeningsOrderedBySize.OrderByDescending(x => x.OpeningInfo.Width).ToList();

							FrameOpening largestOpenings = frameOpeningsOrderedBySize.First();

							// The XML round trip makes a separate object, so the representative is
							// not the same instance as the widest member it holds in
							// OpeningsInJoin.
							FrameOpening firstSelected =
								ZenveFen.Utilities.SerializationUtils.Serializer.DeserializeXml(ZenveFen.Utilities.SerializationUtils.Serializer.SerializeXml(largestOpenings), typeof(FrameOpening), true) as FrameOpening;

							firstSelected.JoinedOpening = new JoinedFrameOpening() { OpeningsInJoin = new List<FrameOpening>() { largestOpenings } };

							frameHostOpenings.Remove(largestOpenings);
							frameHostOpenings.Add(firstSelected);

							for(int i = 1; i < frameOpeningsOrderedBySize.Count; i++)
							{
								FrameOpening wOpening = frameOpeningsOrderedBySize[i];

								if(wOpening != null)
								{
									firstSelected.JoinedOpening.OpeningsInJoin.Add(wOpening);
									frameHostOpenings.Remove(wOpening);
								}
							}
						}
					}
				}
			}
			catch
			{
			}
		}

		public static double GetWidth(this Element op, FramingHost frameHost = null)
		{
			GetWidthAndHeight(op, frameHost, out double width, out double height);
			return width;
		}

		/// <summary>
		/// Width and height default to 0. Family instances and system openings are measured by
		/// their utility classes; a system opening needs frameHost for its parent host and vectors.
		/// Walls use their width parameter and height. Any other element type keeps zeros, which
		/// makes GetOpeningProfile skip its size-based fallbacks.
		/// </summary>
		public static void GetWidthAndHeight(Element op, FramingHost frameHost, out double width, out double height)
		{
			width = 0;
			height = 0;
			if(op != null)
			{
				if(op is FamilyInstance)
				{
					OpeningUtilities.GetWidthAndHeight(op as FamilyInstance, ref width, ref height);
				}
				else if(op is Opening)
				{
					SystemOpeningUtilities.GetWidthAndHeight(op as Opening, frameHost.ParentHost, ref width, ref height, frameHost.Fv.BottomToTop, frameHost.Fv.LeftToRight);
				}
				else if(op is Wall)
				{
					width = op.GetParameterValueAsDoubleNotNullable(BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
					height = (op as Wall).GetWallHeight();
				}
			}
		}

		/// <summary>
		/// Searches left segments before right ones. It returns the first segment whose curve is
		/// crossed by the vertical line through the point, and gives the crossing in intersect.
		/// Otherwise, or on an exception, it returns null.
		/// </summary>
		public static T FindJoinsToKingStud<T>(XYZ point, LeftProfileSegmentGroup<T> leftSegmentGroup,
			RightProfileSegmentGroup<T> rightSegmentGroup, out XYZ intersect, XYZ bottomToTop, double tolerance = 0) where T : ProfileSegment
		{
			intersect = null;
			try
			{
				if(leftSegmentGroup != null)
				{
					foreach(T seg in leftSegmentGroup.Segments)
					{
						if(IsPointPerpendicularVerticallyToSegment(point, bottomToTop, seg.ProfileCurve, out intersect, tolerance))
							return seg;
					}
				}
				if(rightSegmentGroup != null)
				{
					foreach(T seg in rightSegmentGroup.Segments)
					{
						if(IsPointPerpendicularVerticallyToSegment(point, bottomToTop, seg.ProfileCurve, out intersect, tolerance))
							return seg;
					}
				}
			}
			catch { }
			return null;
		}

		/// <summary>
		/// Needs the curve's framing beam list to be non-null. If the unbound vertical line misses
		/// the curve and the tolerance is non-zero, the curve is lengthened by the tolerance at
		/// both ends and tested again. For example, with tolerance 0.05, a point 0.03 past a
		/// segment end is hit on the extension.
		/// </summary>
		private static bool IsPointPerpendicularVerticallyToSegment(XYZ point, XYZ frameBottomToTopDirection, ProfileCurve profileCurve, out XYZ intersect, double tolerance = 0)
		{
			intersect = null;
			try
			{
				if(profileCurve?.FramingBeamsMngr.FramingBeams != null)
				{
					Line hieghtVecLine = LineUtils.NewLineUnbound(point, frameBottomToTopDirection);
					Curve curveOfProfile = profileCurve.GetCurve();

					//this only found if are actual intersections but if I need to get the curve but pt. is very near to the curve but does not intersect then need to be checked other way

					XYZ intersectPoint = IntersectionUtils.GetIntersectPointFirst(curveOfProfile, hieghtVecLine);
					if(intersectPoint == null && !DoubleUtilities.IsZero(tolerance))
					{
						intersectPoint = IntersectionUtils.GetIntersectPointFirst(CurveUtils.LenthenCurve(curveOfProfile, tolerance, tolerance), hieghtVecLine);
					}

					if(intersectPoint != null)
					{
						intersect = intersectPoint;
						return true;
					}
				}
			}
			catch { }

			return false;
		}

		/// <summary>
		/// For each opening, the search order is header top, header frame, sill frame, top support
		/// header, sill bottom, then the joined pools. The first hit returns with its stud type.
		/// When nothing is found the result is null and the type is INVALID. Inner try blocks let a
		/// broken chain skip to the next check.
		/// </summary>
		public static FrameOpeningSegment SearchOpeningHorizontalStudByBeamUid(this TotalFrame frame, string studUid, out StudType studType)
		{
			studType = StudType.INVALID;

			FrameOpeningSegment foundStud = null;
			try
			{
				if(frame.HasFrameOpenings())
				{
					foreach(FrameOpening fOpening in frame.FrameOpenings)
					{
						if(fOpening != null)
						{
							if(fOpening.OpeningHeader != null)
							{
								try
								{
									if(fOpening.OpeningHeader.TopSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid))
									{
										foundStud = fOpening.OpeningHeader.TopSegment;
										studType = StudType.HeaderStud;
										return foundStud;
									}
								}
								catch { }
							}
							if(fOpening.HeaderFrame != null)
							{
								try
								{
									BottomProfileSegment foundSegment = fOpening.HeaderFrame.GetAllSegments(true).Find(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
									if(foundSegment != null)
									{
										// The header and sill frame segments are
										// BottomProfileSegments, so only their UID is copied into
										// a new FrameOpeningSegment.
										foundStud = new FrameOpeningSegment();
										foundStud.UID = foundSegment.UID;
										studType = StudType.HeaderStud;
										return foundStud;
									}
								}
								catch { }
							}
							if(fOpening.SillFrame != null)
							{
								try
								{
									BottomProfileSegment foundSegment = fOpening.SillFrame.GetAllSegments(true).Find(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
									if(foundSegment != null)
									{
										foundStud = new FrameOpeningSegment();
										foundStud.UID = foundSegment.UID;
										studType = StudType.SillStud;
										return foundStud;
									}
								}
								catch { }
							}

							if(fOpening.TopSupportHeader != null)
							{
								try
								{
									if(fOpening.TopSupportHeader.TopSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid))
									{
										foundStud = fOpening.TopSupportHeader.TopSegment;
										studType = StudType.TopSupportHeaderStud;
										return foundStud;
									}
								}
								catch { }
							}

							if(fOpening.HasSills())
							{
								try
								{
									if(fOpening.OpeningSill.BottomSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid))
									{
										foundStud = fOpening.OpeningSill.BottomSegment;
										studType = StudType.SillStud;
										return foundStud;
									}
								}
								catch { }
							}

							if(fOpening.IsJoinedOpening())
							{
								// The joined pools have no inner try, so an exception here ends
								// the whole search through the outer catch.
								foreach(SharedSegmentAndSill sSegs in fOpening.JoinedOpening.SillPool.SharedSegments)
								{
									if(sSegs.Sill.BottomSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid))
									{
										foundStud = sSegs.Sill.BottomSegment;
										studType = StudType.SillStud;
										return foundStud;
									}
								}

								foreach(SharedSegmentAndHeader sSegs in fOpening.JoinedOpening.HeaderPool.SharedSegments)
								{
									if(sSegs.Header.TopSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid))
									{
										foundStud = sSegs.Header.TopSegment;
										studType = StudType.HeaderStud;
										return foundStud;
									}
								}

								foreach(SharedSegmentAndHeaderSimple sSegs in fOpening.JoinedOpening.TopSupportPool.SharedSegments)
								{
									if(sSegs.Header.TopSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid))
									{
										foundStud = sSegs.Header.TopSegment;
										studType = StudType.TopSupportHeaderStud;
										return foundStud;
									}
								}
							}
						}
					}
				}
			}
			catch { }
			return foundStud;
		}

		/// <summary>
		/// Returns the opening that owns the segment UID. It checks the same parts as the stud
		/// search, and splits header and sill frames into single frames first.
		/// </summary>
		public static FrameOpening SearchFrameOpeningBySegmentUid(this TotalFrame totalWallFrame, string segmentUid)
		{
			try
			{
				if(totalWallFrame.HasFrameOpenings())
				{
					foreach(FrameOpening fOpening in totalWallFrame.FrameOpenings)
					{
						if(fOpening != null)
						{
							if(fOpening.OpeningHeader != null)
							{
								try
								{
									if(fOpening.OpeningHeader.TopSegment.UID == segmentUid)
									{
										return fOpening;
									}
								}
								catch { }
							}
							if(fOpening.TopSupportHeader != null)
							{
								try
								{
									if(fOpening.TopSupportHeader.TopSegment.UID == segmentUid)
									{
										return fOpening;
									}
								}
								catch { }
							}
							if(fOpening.HasSills())
							{
								try
								{
									if(fOpening.OpeningSill.BottomSegment.UID == segmentUid)
									{
										return fOpening;
									}
								}
								catch { }
							}
							if(fOpening.HeaderFrame != null)
							{
								FrameOpening foundOpening = SearchInSillHeaderFrame(segmentUid, fOpening, fOpening.HeaderFrame);
								if(foundOpening != null)
								{
									return foundOpening;
								}
							}
							if(fOpening.SillFrame != null)
							{
								FrameOpening foundOpening = SearchInSillHeaderFrame(segmentUid, fOpening, fOpening.SillFrame);
								if(foundOpening != null)
								{
									return foundOpening;
								}
							}

							if(fOpening.IsJoinedOpening())
							{
								foreach(SharedSegmentAndSill sSegs in fOpening.JoinedOpening.SillPool.SharedSegments)
								{
									if(sSegs.Sill.BottomSegment.UID == segmentUid)
									{
										// A match in a joined pool returns the join's first
										// member. When the join was built by
										// RecalculateJoinedOpenings, that member is the widest
										// one, not the representative.
										return fOpening.JoinedOpening.OpeningsInJoin.FirstOrDefault();
									}
								}

								foreach(SharedSegmentAndHeader sSegs in fOpening.JoinedOpening.HeaderPool.SharedSegments)
								{
									if(sSegs.Header.TopSegment.UID == segmentUid)
									{
										return fOpening.JoinedOpening.OpeningsInJoin.FirstOrDefault();
									}
								}

								foreach(SharedSegmentAndHeaderSimple sSegs in fOpening.JoinedOpening.TopSupportPool.SharedSegments)
								{
									if(sSegs.Header.TopSegment.UID == segmentUid)
									{
										return fOpening.JoinedOpening.OpeningsInJoin.FirstOrDefault();
									}
								}
							}
						}
					}
				}
			}
			catch { }
			return null;
		}

		/// <summary>
		/// Looks through each single frame's horizontal segments and vertical segment groups for
		/// the UID. It returns the given opening on a hit, or null.
		/// </summary>
		private static FrameOpening SearchInSillHeaderFrame(string segmentUid, FrameOpening fOpening, OpeningHeaderFrame sillHeaderFrame)
		{
			try
			{
				List<OpeningHeaderFrame> singleHeaderFrames = sillHeaderFrame.GetSingleHeaderFrames();
				foreach(OpeningHeaderFrame horFrame in singleHeaderFrames)
				{
					// This unbraced if guards the next if, so the horizontal search runs only when
					// both levels are non-null.
					if(horFrame.Segments != null
						&& horFrame.Segments.Segments != null)

						if(horFrame.Segments.Segments.Any(x => x.UID == segmentUid))
						{
							return fOpening;
						}

					if(horFrame.VerticalSegmentGroups != null)
					{
						foreach(VerticalFrameSegmentGroup segGroup in horFrame.VerticalSegmentGroups)
						{
							if(segGroup != null)
								if(segGroup.Segments != null)
								{
									if(segGroup.Segments.Any(x => x.UID == segmentUid))
									{
										return fOpening;
									}
								}
						}
					}
				}
			}
			catch { }
			return null;
		}

		/// <summary>
		/// True when the profile supports a header frame and the header is not a sloped single
		/// line. An exception gives false.
		/// </summary>
		public static bool DoesHeaderFrameExists(FrameOpening fOpening, FrameVectorBase fv)
		{
			try
			{
				return DoesHeaderFrameExists(fOpening.OpeningInfo.ProfileOfOpening, fv.LeftToRight) && !fOpening.OpeningInfo.IsHeaderSlopedAndSingleLine(fv);
			}
			catch { }
			return false;
		}

		/// <summary>
		/// A header frame needs a complex top profile made only of lines, and the profile must not
		/// be a top corner, left side or right side cut-out. A null profile gives false.
		/// </summary>
		public static bool DoesHeaderFrameExists(ProfileCurveModel profile, XYZ horizontalVector)
		{
			bool doesExists = false;
			try
			{
				if(profile != null)
				{
					doesExists = HeaderFrameProfileUtils.IsTopProfileComplex(profile, horizontalVector);

					if(doesExists)
					{
						doesExists = profile.AllCurves.All(x => x is Line);
						doesExists = doesExists && !SideCutOutOpeningManager.IsTopCornerCutOutOpening(profile);
						doesExists = doesExists && !SideCutOutOpeningManager.IsLeftSideCutOutOpening(profile, true);
						doesExists = doesExists && !SideCutOutOpeningManager.IsRightSideCutOutOpening(profile, true);
					}
				}
			}
			catch { }
			return doesExists;
		}

		/// <summary>
		/// Mirror of the header check for the sill side. An exception gives false.
		/// </summary>
		public static bool DoesSillFrameExists(FrameOpening fOpening, FrameVectorBase fv)
		{
			try
			{
				return DoesSillFrameExists(fOpening.OpeningInfo.ProfileOfOpening, fv.LeftToRight) && !fOpening.OpeningInfo.IsSillSlopedAndSingleLine(fv);
			}
			catch { }
			return false;
		}

		/// <summary>
		/// A sill frame needs a complex bottom profile made only of lines, and the profile must not
		/// be a bottom corner, left side or right side cut-out.
		/// </summary>
		public static bool DoesSillFrameExists(ProfileCurveModel profile, XYZ horizontalVector)
		{
			bool doesExists = false;
			try
			{
				if(profile != null)
				{
					doesExists = HeaderFrameProfileUtils.IsBottomProfileComplex(profile, horizontalVector);

					if(doesExists)
					{
						doesExists = profile.AllCurves.All(x => x is Line);
						doesExists = doesExists && !SideCutOutOpeningManager.IsBottomCornerCutOutOpening(profile);
						doesExists = doesExists && !SideCutOutOpeningManager.IsLeftSideCutOutOpening(profile, true);
						doesExists = doesExists && !SideCutOutOpeningManager.IsRightSideCutOutOpening(profile, true);
					}
				}
			}
			catch { }
			return doesExists;
		}

		/// <summary>
		/// A mutable static that GetOpeningProfile reads. When it is false, every opening gets a
		/// null profile, across all callers.
		/// </summary>
		public static bool ENABLE_OPENING_PROFILE_ANALYSIS = true;
	}
}
