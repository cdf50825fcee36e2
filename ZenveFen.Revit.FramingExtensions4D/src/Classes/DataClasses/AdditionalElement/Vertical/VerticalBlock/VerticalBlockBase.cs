/*
 * Provides a shared base for vertical blocks, built on a wall framing manager and a frame polygon.
 * UpdateParameters writes the common, rotation, roof-slope, end-insert and extended-end parameters
 * onto a placed stud. GetInsertLine hands the point and symbol to the additional-stud insert line
 * calculator, together with this instance's frame polygon. GetZeroPoint finds the reference point
 * from which a block's lock offset is measured, then moves it by that offset on the layer surface
 * of the datum plane.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud.Service;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalBlock
{
	public class VerticalBlockBase
	{
		/// <summary>
		/// Protected so derived blocks reach the frame, its host document and the datum plane
		/// through the same manager.
		/// </summary>
		protected readonly WallFramingManager _frameManager;
		private readonly FramePolygon _framePolygon;

		protected VerticalBlockBase(WallFramingManager frameManager, FramePolygon framePolygon)
		{
			_frameManager = frameManager;
			_framePolygon = framePolygon;
		}

		protected virtual void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item,
			VerticalFrameSegment segment, FramingBeam fb)
		{
			beam.SetCenterAndOtherCommonParameters(_frameManager.Frame.GetCreateBeamData());
			// The rotation result is passed on to SetRoofSlope below, so the slope is worked out
			// for the stud's rotated orientation. A null item gives a null join definition here.
			var rotated = BeamRotator.RotateStud(_frameManager, beam, fb, item?.Item?.JoinItemDefinition);
			// Formulas stay on unless the wood tool is active; with the wood tool on, the
			// ToolsSettings flag decides.
			var useEnzap = !GLOBAL_STATE.IsWoodTool() || _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
			beam.SetRoofSlope(segment, _frameManager.Frame, item?.Item?.JoinItemDefinition?.ExtendEnds, true, true, null, null, rotated, false, useEnzap);
			// End-insert and rotated parameters exist only for a join item, so a plain stud skips
			// them.
			if (item != null)
			{
				FrameEndsUpdater.SetInsertLeftRight(beam, item.Item);
				item.SetRotatedParameters(beam);
				if (item.Item?.JoinItemDefinition?.Rotate90 == true)
				{
					// Top angle parameters are written only for items rotated by 90 degrees.
					beam.SetTopAngleParameters(segment, _frameManager.Frame);
				}
			}
			// fix old studs unexpected selection top or bottom faces as side - exactly as 145 family reads it:
			AdditionalVerticalSupportStudGroupUpdater.FixOldAdditionalStudFamilyStartEndAngleSituation(_frameManager?.Frame, beam);
			// Extended ends are written last, after the old-family start/end angle correction.
			beam.SetExtendedEnds(item?.Item?.JoinItemDefinition?.ExtendEnds);
		}

		protected Line GetInsertLine(XYZ point, out VerticalFrameSegment verticalSegment, FamilySymbol symbol)
		{
			return AdditionalStudInsertLineCalculator.GetInsertLine(point, _frameManager, symbol,
				out verticalSegment, _framePolygon);
		}

		/// <summary>
		/// Measures from the current group's own settings and their Offset.
		/// </summary>
		protected XYZ GetZeroPoint(IVerticalBlock block, LockToVerticalElementSettings currentGroupLockSettings,
			LockToVerticalElementSettings mainGroupSegmentLockSettings)
		{
			return GetZeroPoint(block, currentGroupLockSettings, currentGroupLockSettings.Offset);
		}

		protected XYZ GetZeroPoint(IVerticalBlock block, LockToVerticalElementSettings lockSettings)
		{
			return GetZeroPoint(block, lockSettings, lockSettings.Offset);
		}

		/// <summary>
		/// Returns null when the lock mode is neither from a point nor from the start or end, when
		/// no start line is found, or when any step throws.
		/// </summary>
		protected XYZ GetZeroPoint(IVerticalBlock block, LockToVerticalElementSettings lockSettings, double offset)
		{
			XYZ zeroPoint = null;
			try
			{
				XYZ direction = null;
				// For the inserted-point and selected-external modes, the zero point is the first
				// end of the block's start segment line. The direction comes from the selected
				// side relative to the frame's left-to-right vector.
				if (lockSettings.LockDirectionForm == MeasureDirection.FromInsertedPoint ||
				    lockSettings.LockDirectionForm == MeasureDirection.FromSelectedExternal)
				{
					direction = lockSettings.DirectionFromSelected.PickDirection(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
					zeroPoint = block?.GetStartSegmentLine(_frameManager.FrameHost.Document, _frameManager.Frame)
						?.GetEndPoint(0);
				}
				else if (lockSettings.LockDirectionForm.IsFromStartOrEnd())
				{
					direction = lockSettings.LockDirectionForm.PickDirection(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
					// For the start and end modes, the wall start or end point is taken from the
					// calculator, and the direction comes from the lock form itself.
					zeroPoint = AdditionalStudInsertLineCalculator.GetStartPointWhenFromStartEndOfWall(lockSettings.LockDirectionForm, offset, _frameManager, false);
				}

				if (zeroPoint != null)
				{
					// The point is moved by offset along the direction on the layer surface, then
					// projected onto the datum plane. For example, an offset of 0.3 puts the point
					// 0.3 along the direction before projection.
					zeroPoint = _frameManager.DatumPlane.OffsetPointOnLayerSurface(zeroPoint, direction, offset);
					zeroPoint = _frameManager.DatumPlane.PointProjectionOnPlane(zeroPoint);
				}
			}
			catch
			{
				// ignored
			}

			return zeroPoint;
		}
	}
}
