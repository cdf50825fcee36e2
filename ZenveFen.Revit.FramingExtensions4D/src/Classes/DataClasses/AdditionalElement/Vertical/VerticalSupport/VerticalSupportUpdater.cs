/*
 * Creates or updates the studs of a vertical support block between a start and an end segment
 * beam. CreateUpdateSupportStud finds both segment beams, computes the block's centre insert line,
 * and hands it to CreateUpdate. CreateUpdate analyses the block definition into items and places
 * one beam per item slot. Each slot moves the centre line by the item's translations, then reuses,
 * creates or removes the slot's beam depending on its lock state and on opening boxes.
 * UpdateParameters copies angles, slopes, rotation, side and row data from the segment beams. The
 * static ShortUpdate only re-marks a group's existing beams and refreshes their auto formulas.
 */
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport
{
	public class VerticalSupportUpdater
	{
		private readonly WallFramingManager _frameManager;
		private readonly Document _doc;
		private readonly List<OrientedXYZBox> _openingBoxes;
		/// <summary>
		/// Boxes built from elements; the intersection check may trim the line against these, or
		/// report that it cannot.
		/// </summary>
		private readonly List<OrientedBoundingBoxFromElements> _openingBoxesFromElements;

		public VerticalSupportUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
		{
			_frameManager = frameManager;
			_doc = _frameManager.FrameHost.Document;
			_openingBoxes = openingBoxes;
			_openingBoxesFromElements = openingBoxesFromElements;
			// Without supplied opening boxes, real-height opening boxes are read from the frame
			// itself.
			if (_openingBoxes == null)
			{
				_openingBoxes = FrameBoxes.GetOpeningBoxesRealHeight(frameManager);
			}
		}

		/// <summary>
		/// Returns false when either segment beam is missing or no insert line can be computed.
		/// Otherwise it returns the result of CreateUpdate.
		/// </summary>
		public bool CreateUpdateSupportStud(AdditionalVerticalAdditionalStudCreateData currentSegment, AdditionalVerticalAdditionalStudCreateData mainGroupSegment)
		{
			var lockedFirstFrame = (FramePolygon)null;
			VerticalFrameSegment vfs;


			// Copies Offset into DistanceFromLock, the value VerticalSupportUtility offsets the
			// insert line by.
			currentSegment.Settings.LockToElementSettings.DistanceFromLock = currentSegment.Settings.LockToElementSettings.Offset;
			var startBeam = currentSegment.StartSegment.GetSegmentBeamAndRefreshInfo(_doc, _frameManager) as FamilyInstance;
			var endBeam = currentSegment.EndSegment.GetSegmentBeamAndRefreshInfo(_doc, _frameManager) as FamilyInstance;
			if (startBeam == null || endBeam == null)
			{
				return false;
			}
			// The locked frame passed here is always null.
			var blockCenterCurve = VerticalSupportStudInsertLineCalculator.GetVerticalSupportStudInsertLine(currentSegment, _frameManager, out vfs, lockedFirstFrame);
			return blockCenterCurve != null && CreateUpdate(currentSegment, mainGroupSegment, blockCenterCurve, vfs);
		}


		private bool CreateUpdate(AdditionalVerticalAdditionalStudCreateData currentSegment,
			AdditionalVerticalAdditionalStudCreateData mainGroupSegment,
			Curve blockCenterCurve,
			VerticalFrameSegment vfs)
		{
			// The curve is set on the created segment before its beam slots are prepared, because
			// the slots belong to that segment's profile curve.
			currentSegment.InitAndSetCurve(blockCenterCurve);
			// Prepares the segment's framing beams for the block's total beam count before the
			// per-item loop indexes them by position.
			UtilsWallPlus.RemoveAddSegmentFramingBeams(currentSegment.CreatedSegment.ProfileCurve, mainGroupSegment.Settings.Block.Definition.GetTotalBeamCount(), _doc);

			var origin = XYZ.Zero;
			var offsetFromOrigin = 0d;
			var analyzer = new CustomJoinAnalyzer(mainGroupSegment.Settings.Block, _frameManager.Frame.GetCurrentLayerWidth(), _doc);
			var itemDirection = _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight;
			// Items are analysed from the origin with zero offset, so each item carries only its
			// translation relative to the centre curve.
			var cjDataList = analyzer.AnalyzeT(origin, itemDirection, _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal, _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal, offsetFromOrigin);
			var result = false;
			var index = 0;
			// Each item uses the beam slot with the same index.
			foreach (var item in cjDataList)
			{
				var updateResult = CreateUpdate(item, index, blockCenterCurve, currentSegment, mainGroupSegment, vfs);
				// Non-short-circuit OR, so every item is processed. The block counts as done when
				// at least one item succeeds.
				result = result | updateResult;
				index++;
			}

			// Runs after all items so the build-in-place parameter covers the whole segment.
			CustomJoinUpdaterUtils.SetBuildInPlaceParameter(currentSegment.CreatedSegment, _doc, mainGroupSegment.Settings.Block);

			return result;
		}

		/// <summary>
		/// Returns true when the slot's beam is locked or was placed and updated. It returns false
		/// when the beam was removed for crossing an opening, or when any step threw.
		/// </summary>
		private bool CreateUpdate(
			CustomJoinItemAnalyzed item,
			int index,
			Curve centerCurve,
			AdditionalVerticalAdditionalStudCreateData currentSegment,
			AdditionalVerticalAdditionalStudCreateData mainGroupSegment,
			VerticalFrameSegment vfs)
		{
			var result = false;
			try
			{
				// Two successive translations move the centre curve first along the item's X
				// offset, then across to its Y offset.
				var blockCurve = centerCurve.CreateTransformed(Transform.CreateTranslation(item.TranslationFromZeroXAxis));
				var newCurve = blockCurve.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis));
				var line = newCurve as Line;
				var oldBeam = currentSegment.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[index].GetBeam(_doc) as FamilyInstance;
				// A locked beam keeps its position and parameters untouched, and still counts as
				// success.
				var isBeamPositionLocked = BeamCreator.IsBeamLocked(oldBeam);
				// Because && binds tighter than ||, the stud is kept when its line avoids both
				// kinds of opening boxes, or when crossing openings is allowed for a present
				// segment.
				if (!isBeamPositionLocked)
				{
					// check if beam is outside of openings
					if (!line.IsLineIntersectingBoxes(_openingBoxes, true) &&
						!OrientedBoundingBoxFromElements.IsIntersectingAndCantFix(_frameManager.Frame.Get180(), ref line, _openingBoxesFromElements, item.Symbol.Symbol, ElementIntersectsBoundingBoxResolveType.Delete)
						|| AdditionalVerticalAdditionalStudCreateData.IsAllowedToCrossOpenings(currentSegment != null))
					{
						result = true;
						// A missing DissallowJoins setting counts as false.
						var dissallowJoins = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.HasValue &&
											 _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
						// An existing beam is moved onto the new line and symbol; an empty slot
						// gets a new beam that is stored back at the same index.
						if (oldBeam != null)
						{
							UtilsWallPlus.AssignLocationCurve(oldBeam, line, item.Symbol.Symbol, currentSegment.CreatedSegment.ProfileCurve.FramingBeamsMngr, dissallowJoins);
						}
						else
						{
							oldBeam = BeamCreator.CreateBeam(_frameManager.Frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId, _doc, item.Symbol.Symbol, _frameManager.FrameHostLevel, line, dissallowJoins);
							currentSegment.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(oldBeam);
						}

						// The possibly trimmed line and the slot's framing beam are passed on, so
						// the parameters match the final placement.
						UpdateParameters(item, isBeamPositionLocked, oldBeam, line, currentSegment, mainGroupSegment, vfs, currentSegment.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[index]);
					}
					else
					{
						// A stud that would cross an opening is deleted, and the slot's beams are
						// removed.
						currentSegment.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[index].RemoveAll(_doc);
					}
				}
				else
				{
					result = true;
				}
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// Collects every beam of every vertical support stud sharing groupUid, then re-marks them
		/// and refreshes their formulas without recomputing geometry.
		/// </summary>
		public static void ShortUpdate(WallFramingManager frameManager, string groupUid)
		{
			var groupVerticalSupportStuds =
				frameManager.Frame.AdditionalElementsManager?.VerticalSupportStuds?.FindAll(x => x.GroupUid == groupUid);
			var beams = groupVerticalSupportStuds.SelectMany(x => x.CreatedSegment.GetAllBeams(frameManager.FrameHost.Document))
				.ToList();
			ShortUpdate(frameManager, beams);
		}

		private static void ShortUpdate(WallFramingManager frameManager, List<FamilyInstance> beams)
		{
			// All group beams are marked together as vertical additional element studs.
			FrameMarker.GetFrameMarker(frameManager.Frame, frameManager.FrameHost)
				.SetFramingMark(beams, StudType.VerAdditionalElementStud);
			// add auto parameters for 660 (additional studs)
			BeamAutoParameterFiller.AutoCalculateFormulasIfNeeded(
				beams,
				frameManager.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), frameManager.Frame,
				frameManager.FrameHost.Document);
		}


		/// <summary>
		/// Writes the stud's parameters from its start and end segment beams, its join item and its
		/// group's main stud. The steps run in order, and the later ones overwrite the earlier
		/// ones.
		/// </summary>
		public void UpdateParameters(
			CustomJoinItemAnalyzed item,
			bool isBeamPositionLocked,
			FamilyInstance additionalBeam,
			Curve insertLine,
			AdditionalVerticalAdditionalStudCreateData currentSupportStud,
			AdditionalVerticalAdditionalStudCreateData mainSupportStudOfGroup,
			VerticalFrameSegment vfs,
			FramingBeam fb)
		{
			// Only studs tagged as coming from a curtain wall get Start T and End T. These flags
			// say whether each end of the insert line lies inside its segment line rather than at
			// one of its ends.
			if (currentSupportStud.AdditionalElementTag == "SupportStudFromCurtainWall")
			{
				try
				{
					var startT = currentSupportStud.StartSegment.SegmentLine.IsPointOnMiddleOfCurveNotOnEnds(CurveUtils.GetEndPoint(insertLine, 0));
					var endT = currentSupportStud.EndSegment.SegmentLine.IsPointOnMiddleOfCurveNotOnEnds(CurveUtils.GetEndPoint(insertLine, 1));
					additionalBeam.SetParameterValue("Start T", startT);
					additionalBeam.SetParameterValue("End T", endT);
				}
				catch
				{
					// ignored
				}
			}

			// Start angles, start parameters and bottom slope are taken from the beam below, when
			// there is one.
			if (currentSupportStud.StartSegment?.SegmentBeam != null)
			{
				additionalBeam.SetStartData(currentSupportStud.StartSegment.SegmentBeam, setAngles: true, setSlope: false, setVertical: false, setCut: false, setOffset: false);
				additionalBeam.CopyParameters(currentSupportStud.StartSegment.SegmentBeam, start: true);
				additionalBeam.SetBottomSlopeFromElementOnBottom(currentSupportStud.StartSegment.SegmentBeam, _frameManager.Frame, _frameManager.Frame.CommonWallFrameInfo.FrameV);
			}

			// The end side copies angles and the top slope only.
			if (currentSupportStud.EndSegment?.SegmentBeam != null)
			{
				additionalBeam.SetEndData(currentSupportStud.EndSegment.SegmentBeam, setAngles: true, setSlope: false, setVertical: false, setCut: false, setOffset: false);
				additionalBeam.SetTopSlopeFromElementOnTop(currentSupportStud.EndSegment?.SegmentBeam, _frameManager.Frame, _frameManager.Frame.CommonWallFrameInfo.FrameV);
			}

			BeamRotator.RotateStud(_frameManager, additionalBeam, fb, item.Item.JoinItemDefinition);


			// Formulas stay on outside wood walls or when a current stud is present; otherwise
			// they depend on the wood tool and the ToolsSettings flag.
			var useEnzap = !GLOBAL_STATE.IsWoodWall() || currentSupportStud != null || (_frameManager.Frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements && GLOBAL_STATE.IsWoodTool());
			additionalBeam.SetRoofSlope(vfs, _frameManager.Frame, item.Item.JoinItemDefinition.ExtendEnds, true, true, useEnzap: useEnzap);

			item.SetRotatedParameters(additionalBeam);
			// Copies the start beam's parameters again with start set to false, after rotation and
			// slope are written.
			additionalBeam.CopyParameters(currentSupportStud?.StartSegment?.SegmentBeam, start: false);

			// Side and row number come from the group's main stud; the row number also uses this
			// stud's number within the group.
			additionalBeam.SetSide(mainSupportStudOfGroup);
			additionalBeam.SetRowNumber(mainSupportStudOfGroup.Rotate90, currentSupportStud.NumberInGroup, mainSupportStudOfGroup.AddToSide, mainSupportStudOfGroup.Number);
			additionalBeam.SetExtendedEnds(item.Item.JoinItemDefinition.ExtendEnds);
			// Insert left/right values are cleared last, for support studs.
			additionalBeam.NullifyInsertLeftRightParameters();
		}
	}
}
