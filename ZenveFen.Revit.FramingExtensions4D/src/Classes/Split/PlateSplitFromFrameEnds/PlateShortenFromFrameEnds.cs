/*
 * Writes lengthen or shorten distances onto the top and bottom plate beams at one wall end of a
 * frame, and ties shortened plates to a chosen stud. The public entry runs a shorten pass, then a
 * lengthen pass for the top plate and one for the bottom plate. Each pass finds the plate segment
 * closest to a plane through the end's start point and binds that segment's custom-join rows to
 * framing beams by plate number. Each plate's split entry is matched to a row by its position in
 * the settings list. Shortened plates get the distance to the chosen stud plus the set lengthen
 * and any connected-wall layer width; other plates get only those last two terms.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
#endregion

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
	#region Class: PlateShortenFromFrameEnds
	/// <summary>
	/// Holds no per-call state except the lazily built frame width, so one instance can be reused
	/// for several frame ends.
	/// </summary>
	public class PlateShortenFromFrameEnds
	{
		#region Private vars
		private readonly WallFramingManager _frameManager;
		private readonly TotalFrame _frame;
		private readonly Document _doc;
		/// <summary>
		/// Assigned only inside the shorten pass, and only when the top or bottom plate has an
		/// active shorten; the width is then computed on the first split check that reads it.
		/// </summary>
		private Lazy<double> _frameWidth; 
		#endregion

		public PlateShortenFromFrameEnds(WallFramingManager frameManager)
		{
			_frameManager = frameManager;
			_frame = _frameManager.Frame;
			_doc = _frameManager.FrameHost.Document;
		}

		/// <summary>
		/// The two lengthen calls cover the split entries that the shorten pass skips, so each
		/// entry's parameter is written by at most one of these calls.
		/// </summary>
		public void UpdatePlateShortenParameterOrLengthenFromWallEnd(EndFrameSegment frameEnd)
		{
			// We first get the plate shorten values, because if there is joist blocking, we need to change the additional shorten.
			UpdatePlateShortenParameterFromWallEnd(frameEnd);
			UpdatePlateLengthenDistanceParameterFromWallEnd(frameEnd, frameEnd.ConnectionConfig.PlatesSplitInfo.TopPlate, StudType.TopStud);
			UpdatePlateLengthenDistanceParameterFromWallEnd(frameEnd, frameEnd.ConnectionConfig.PlatesSplitInfo.BottomPlate, StudType.BottomStud);
		}

		private void UpdatePlateShortenParameterFromWallEnd(EndFrameSegment frameEnd)
		{
			try
			{
				if(frameEnd.ConnectionConfig.PlatesSplitInfo.TopPlate.HasActiveShorten() ||
					frameEnd.ConnectionConfig.PlatesSplitInfo.BottomPlate.HasActiveShorten())
			{
					// The function shortens the length of the beams near the split point

					_frameWidth = new Lazy<double>(() => TotalFrameUtils.GetFrameWidth(_doc, _frameManager.Frame.SideSegments, _frameManager.FrameHostProfile, _frameManager.Frame));
					// Verticals are fetched once and shared by the top and bottom plate passes.
					var frameVerticals = TotalFrameUtils.GetFrameVerticalsForSplitPurposes(_frameManager.Frame, _doc);
					// This direction orders the studs from the chosen end inward, while the
					// frame's own left-to-right direction below orients the side plane and the
					// beam parameter.
					XYZ vec = _frameManager.DatumPlane.LeftToRight; // start at the left
					if(frameEnd.Side == FrameSide.Right) // start at the right
					vec = _frameManager.DatumPlane.LeftToRight.Negate();

					var shortenOrLengthenParameterName = GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName();
					// Selects which end of a plate beam's location curve is measured against the
					// stud: 0 (start) for the left end, 1 (end) for the right end.
					var endPoint = 0;

					var shortenVector = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
					var setStartData = true;
					if(frameEnd.Side == FrameSide.Right) // start at the right
					{
						shortenOrLengthenParameterName = GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName();
						endPoint = 1;

						shortenVector = _frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate();
						setStartData = false;
					}

					// After ordering, index 0 is the vertical met first when walking from this
					// end's start point along vec, which makes SplitAtStudPossition a 1-based stud
					// count from the wall end.
					var orderedFrameVerticals = PlateSplitFromFrameEnds.OrderVerticals(frameVerticals, frameEnd.ProfileCurve.GetStartPoint(), vec);

					var sidePlane = PlaneUtils.NewPlane(shortenVector, frameEnd.ProfileCurve.GetStartPoint());
					if(frameEnd.ConnectionConfig.PlatesSplitInfo.TopPlate.HasActiveShorten())
						UpdatePlateShortenParameterFromWallEnd(frameEnd, frameEnd.ConnectionConfig.PlatesSplitInfo.TopPlate,
							StudType.TopStud, orderedFrameVerticals, sidePlane, shortenOrLengthenParameterName, endPoint, setStartData);

					if(frameEnd.ConnectionConfig.PlatesSplitInfo.BottomPlate.HasActiveShorten())
						UpdatePlateShortenParameterFromWallEnd(frameEnd, frameEnd.ConnectionConfig.PlatesSplitInfo.BottomPlate,
							StudType.BottomStud, orderedFrameVerticals, sidePlane, shortenOrLengthenParameterName, endPoint, setStartData);
				}
			}
			catch(Exception ex)
			{
				
			}
		}

		/// <summary>
		/// Any exception stops this plate's loop silently; beams already written keep their values.
		/// </summary>
		private void UpdatePlateShortenParameterFromWallEnd(EndFrameSegment frameEnd, PlateSplitShortenSettings plateSettings, StudType plateType,
			List<LineBeamAndSegmentUID> map, Plane sidePlane, string parameterName, int endPoint, bool setStartData)
		{
			// The counter advances for every split entry, skipped or not, so entry n always pairs
			// with the row whose PlateNumber is n; for example, if entry 1 is skipped, entry 2
			// still matches PlateNumber 2.
			var plateItemNumber = 0;
			try
			{
				var segmentsCustomConnectionRows = GetClosestSegmentCustomConnectionDataGridRowToFramingBeams(plateType, sidePlane);
				if(segmentsCustomConnectionRows != null && segmentsCustomConnectionRows.Any())
				{
					plateItemNumber = 0;
					var platesDataGridCollectionCount = 0;
					foreach(var splitPlateData in plateSettings.PlateSplitData)
					{
						// The count check keeps the 1-based position in range: with 3 verticals,
						// position 3 reads map[2] and position 4 is rejected. An entry that fails
						// here or at the distance check below is also skipped by the lengthen
						// pass, so its parameter is not written.
						if(splitPlateData.HasShortenAndValidStudNumber() && map.Count() > splitPlateData.SplitAtStudPossition - 1)
						{
							var studSplittingLine = map[splitPlateData.SplitAtStudPossition - 1].SegmentLine;
							var splittingStud = map[splitPlateData.SplitAtStudPossition - 1].SegmentBeam;
							if(PlateSplitFromFrameEnds.IsValidSplitAtStudDistance(frameEnd, studSplittingLine, _frameWidth.Value, _frameManager.DatumPlane.LeftToRight))
							{
							
									var plateItem = segmentsCustomConnectionRows.Find(x => x.PlateNumber == plateItemNumber);
									if(plateItem != null)
									{
										var plateBeams = ProfileSegmentUtils.GetBeamsClosestToPlaneAndRemaining(sidePlane, plateItem.Item, _doc);
										// The value is the negative distance from the beam end to
										// the stud line, plus the entry's lengthen distance and
										// the signed connected-layer width. For example, a stud
										// 2.0 in from the end, lengthen 0.1 and no layer give
										// -1.9.
										plateBeams.ForEach(x => FramingParameterUtils.SetParameterValue(x, parameterName, CalculateShortenOffset(x, studSplittingLine, endPoint) + splitPlateData.LengthenDistance + GetAdditionalConnectedLayerLengthen(frameEnd, splitPlateData)));
										// The splitting stud is recorded on the start or end of
										// each beam, matching the end whose parameter was just
										// set.
										if(setStartData)
											plateBeams.ForEach(x => BeamCreator.SetStartData(x, splittingStud, true));
										else
											plateBeams.ForEach(x => BeamCreator.SetEndData(x, splittingStud, true));
									}
							}
						}
						plateItemNumber++;
						platesDataGridCollectionCount++;
					}
				}
			}
			catch(Exception ex)
			{
				
			}
		}

		/// <summary>
		/// Rebuilds the side plane and parameter name the same way the shorten pass does, so both
		/// passes reach the same plate beams.
		/// </summary>
		private void UpdatePlateLengthenDistanceParameterFromWallEnd(EndFrameSegment frameEnd, PlateSplitShortenSettings plateSettings, StudType plateType)
		{
			try
			{
				var parameterName = GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName();
				var shortenVector = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
				if(frameEnd.Side == FrameSide.Right) // start at the right
				{
					shortenVector = _frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate();
					parameterName = GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName();
				}

				var sidePlane = PlaneUtils.NewPlane(shortenVector, frameEnd.ProfileCurve.GetStartPoint());

				var segmentsCustomConnectionRows = GetClosestSegmentCustomConnectionDataGridRowToFramingBeams(plateType, sidePlane);
				if(segmentsCustomConnectionRows != null && segmentsCustomConnectionRows.Any())
				{
					int plateItemNumber = 0;
					foreach(var splitPlateData in plateSettings.PlateSplitData)
					{
						// Handles only the entries the shorten pass skips up front; each matched
						// beam gets the lengthen distance plus the connected-layer term, with no
						// stud offset.
						if(!splitPlateData.HasShortenAndValidStudNumber())
						{
							var plateItem = segmentsCustomConnectionRows.Find(x => x.PlateNumber == plateItemNumber);

							if(plateItem != null)
							{
								var plateBeams = ProfileSegmentUtils.GetBeamsClosestToPlaneAndRemaining(sidePlane, plateItem.Item, _doc);
								plateBeams.ForEach(x => FramingParameterUtils.SetParameterValue(x, parameterName, splitPlateData.LengthenDistance + GetAdditionalConnectedLayerLengthen(frameEnd, splitPlateData)));
							}
						}
						plateItemNumber++;
					}
				}
			}
			catch(Exception ex)
			{
				
			}
		}

		/// <summary>
		/// Returns 0 when the host is not a wall, the setting is Off, no connecting wall is found,
		/// or any call throws.
		/// </summary>
		private double GetAdditionalConnectedLayerLengthen(EndFrameSegment frameEnd, FrameJoinSplitData splitPlateData)
		{
			double lengthen = 0;
			try
			{
				if(_frameManager.FrameHost.ParentHost is Wall && splitPlateData.LengthenShortenByConnectedLayer != LengthenShortenByConnectedLayerWidth.Off)
				{
					// Get connected Wall
					// Get connected Wall WallEnd
					// Get Connected wall connected Wall
					// Get conected wall layer that is interior and return the width.

					var wall = _frameManager.FrameHost.ParentHost as Wall;
					var wallEnd = frameEnd.GetWallEnd(wall);
					Wall connectingWall;
					// 0.03 is the tolerance passed to the connecting-wall search at this wall end.
					WallConnectionUtilities.GetVectorOfConnectingWall(wall, wallEnd, 0.03, out connectingWall);

					if(connectingWall != null)
					{
						// The layer width comes back through the out value; the returned curve is
						// not used.
						_frameManager.FrameHostProfile.GetCurrentLayerCurve(connectingWall, out lengthen);

						// Shorten flips the sign, so a layer width of 0.5 gives -0.5 and pulls the
						// plate back instead of extending it.
						if(splitPlateData.LengthenShortenByConnectedLayer == LengthenShortenByConnectedLayerWidth.Shorten)
							lengthen = -lengthen;
					}
				}
			}
			catch
			{
			}

			return lengthen;
		}

		/// <summary>
		/// Returns an empty list when no segment, plate setting or block is found, or when binding
		/// throws.
		/// </summary>
		private	List<PlateNumberAndItem<List<FramingBeam>>> GetClosestSegmentCustomConnectionDataGridRowToFramingBeams(StudType plateType, Plane sidePlane)
		{
			var segmentsCustomConnectionRows = new List<PlateNumberAndItem<List<FramingBeam>>>();
			try
			{
				var segment = GetClosestSegment(plateType, sidePlane);
				var segmentPlateSetting = segment != null ? PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, _frame, plateType) : null;
				var tempCo = segmentPlateSetting?.Block;
				if(tempCo != null)
				{
					// Rows are bound first to the trimmed segment's beams, then to its uncut
					// segment's beams. Uncut beams are appended to the row with the same plate
					// number, or added as a new row, so a plate split across both keeps all its
					// beams.
					segmentsCustomConnectionRows = CustomJoinToBeamsBinder.BindDataGridRowsToFramingBeams(segment.ProfileCurve?.FramingBeamsMngr?.FramingBeams, tempCo, _doc);

					var untrimmedSegmentsCustomConnectionRows = CustomJoinToBeamsBinder.BindDataGridRowsToFramingBeams(segment.UnCutSegment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams, tempCo, _doc);
					foreach(var uncut in untrimmedSegmentsCustomConnectionRows)
					{
						var item = segmentsCustomConnectionRows.Find(x => x.PlateNumber == uncut.PlateNumber);
						if(item != null)
							item.Item.AddRange(uncut.Item);
						else
							segmentsCustomConnectionRows.Add(uncut);
					}
				}

			}
			catch
			{
			}
			return segmentsCustomConnectionRows;
		}

		/// <summary>
		/// BottomStud reads the bottom left and right segment groups; any other plate type reads
		/// the top groups. The segment nearest the side plane from either side is returned.
		/// </summary>
		private ProfileSegment GetClosestSegment(StudType plateType, Plane sidePlane)
		{
			ProfileSegment segment = null;
			if(plateType == StudType.BottomStud)
			{
				var frameBottomSegmentsLeft = _frame.BottomLeftProfileSegmentGroup;
				var frameBottomSegmentsRight = _frame.BottomRightProfileSegmentGroup;
				segment = ProfileSegmentUtils.GetSegmentClosestToPlane(sidePlane, frameBottomSegmentsLeft.Segments, frameBottomSegmentsRight.Segments);
			}
			else
			{
				var frameBottomSegmentsLeft = _frame.TopLeftProfileSegmentGroup;
				var frameBottomSegmentsRight = _frame.TopRightProfileSegmentGroup;
				segment = ProfileSegmentUtils.GetSegmentClosestToPlane(sidePlane, frameBottomSegmentsLeft.Segments, frameBottomSegmentsRight.Segments);
			}

			return segment;
		}


		/// <summary>
		/// Gets the offset for the start plate (bottom or top)
		/// Based on the position of the stud.
		/// </summary>
		/// <param name="stud"></param>
		/// <param name="studSplittingLine"></param>
		/// <returns></returns>
		private double CalculateShortenOffset(Element stud, Line studSplittingLine, int endPoint)
		{
			double offset = 0;
			try
			{
				// yA is the chosen end of the plate beam's curve; yC is the start of the stud's
				// vertical line.
				var yA = CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(stud), endPoint);
				var yC = CurveUtils.GetEndPoint(studSplittingLine, 0);
				// The distance is taken along the frame's left-to-right direction and then
				// negated, so a stud inside the plate end yields a negative lengthen, which
				// shortens the beam. Any failure leaves the offset at 0.
				offset = PointUtils.GetDistance(yA, yC, _frame.CommonWallFrameInfo.FrameV.LeftToRight, 0);

				// The offset needs to change with the sign as we measure from one side
				offset = -offset;
			}
			catch(Exception ex)
			{
				
			}

			return offset;
		}
	}
	#endregion
}
