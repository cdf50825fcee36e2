/*
 * Turns parsed cut descriptions of timber members into BTLx processing objects, and builds layout
 * markings and text labels for beams, CLT panels and hosted details. CalculateCut picks one
 * builder per CutType, and each builder copies the cut's distances and angles into a processing
 * object. Lengths are converted to millimetres and angles to decimal degrees through MyUnit,
 * against the project document held in _docH. The marking methods pick a reference side from the
 * frame's marking config, either from the element's own position vectors or relative to the host
 * frame. They then build MarkingType or TextType objects and adjust their positions. Most builders
 * catch any exception and return null, so a caller must read null as "no processing for this cut".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.GeometryAnalyzer.Enums;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.Cuts;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using BTLxXml;
using Face = Autodesk.Revit.DB.Face;
using TenonShape = ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.TenonShape;
using ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.Btlx.DTOs;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.UnitUtilities;


namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btlx
{
	/// <summary>
	/// The only state is the document container used by every unit conversion and one frame-based
	/// position-vector adjuster that all label calls reuse.
	/// </summary>
	public class BtlxCutsManager
	{
		/// <summary>
		/// Set once in the constructor. CurrentProjectDocument drives every MyUnit conversion, and
		/// Doc is passed to the point recalculation used for contours.
		/// </summary>
		private DocumentContainer _docH;
		/// <summary>
		/// Created with the manager and used only by GetTextReferenceSideInRegardsOfFrame, which
		/// passes it a clone of the beam's PV.
		/// </summary>
		private readonly BeamPositionVectorsByFrameRightAdjuster _beamPvByFrameAdjuster = new BeamPositionVectorsByFrameRightAdjuster();

		public BtlxCutsManager (DocumentContainer docH)
		{
			_docH = docH;
		}

		/// <summary>
		/// Each case casts cI with "as". If the object is not of the expected class, the builder
		/// gets null, its own try block catches the failure, and null comes back. Cut types with no
		/// case also end at the final return null, as does any exception thrown while dispatching.
		/// </summary>
		public ProcessingBaseType CalculateCut (IParsedElement parsedElement, ICut cI)
		{
			try {
				switch (cI.Type) {
					case CutType.RipCut:
						return CreateLongitudinalRipOperation(parsedElement, cI as RipCut);
					case CutType.ProfileFrontContour:
						return CreateProfileContourOperation(parsedElement, cI as ProfileArchCotour);
					case CutType.HousingGueth:
						return CreatePocketFromHousing(parsedElement, cI as HousingCut);
					case CutType.ArcCut:
						return CreateArcCutOperation(parsedElement, cI as ArcCut);
					case CutType.BlockHouseHalfLap:
						return CreateBlockHouseHalfLapCut(parsedElement, cI as BlockHouseHalfLapBTL);
					case CutType.BlockHouseHalfLapByDistances:
						return CreateBlockHouseHalfLapCutByDetail(parsedElement, cI as BlockHouseHalfLapBTL);
					case CutType.Cut:
						return CreateSawCutOperation(parsedElement, cI as MachineOperation);
					case CutType.BirdsMouth:
						return CreateBirdsMouthCut(parsedElement, cI as BirdMouthSimple);
					case CutType.Drill:
					// Drill, Bore and Millingcut all become the same DrillingType, so they differ
					// only in the values the parser put on the DrillCut.
					case CutType.Bore:
					case CutType.Millingcut:
						return CreateDrillCut(parsedElement, cI as DrillCut);
					case CutType.SeatCut:
					// Seat cuts of both kinds are written as a lap joint.
					case CutType.RectSeatCut:
						return CreateSeatCut(parsedElement, cI as SeatCut);
					case CutType.HousingCut:
					case CutType.HousingCutGueth:
						return CreateHousing(parsedElement, cI as HousingCut);
					case CutType.HousingRect:
					// A square-ended housing is written exactly like a rectangular housing, as a
					// square MortiseType.
					case CutType.HousingSquareEnd:
						return CreateHousingRectHole(parsedElement, cI as RectHoleCut);
					// This goes to the RectHoleCut overload of CreateSlotCut, which writes a
					// "Slot" with fixed orientation. EndSlot below goes to the EndSlotCut
					// overload, which writes "Slot Front".
					case CutType.HousingRectEndSlot:
						return CreateSlotCut(parsedElement, cI as RectHoleCut);
					case CutType.EndSlot:
						return CreateSlotCut(parsedElement, cI as EndSlotCut);
					case CutType.Mortise:
					// A mortise derived from a tenon detail uses the same builder as a plain
					// mortise.
					case CutType.MortiseFromTenonDetail:
						return CreateMortiseCut(parsedElement, cI as MortiseCut);
					case CutType.Tenon:
						return CreateTenonCut(parsedElement, cI as Tenon);
					case CutType.Longitudinalcut:
						// A longitudinal cut with a combined partner becomes one ridge/valley
						// processing that carries both side inclinations. A lone one becomes a
						// plain longitudinal cut. A cI that is not a MachineOperation throws here,
						// and the outer catch turns that into null.
						if ((cI as MachineOperation).CombinedCut != null)
						{
							return CreateRidgeValleyCut(parsedElement, cI as MachineOperation);
						}
						return CreateLongitudinalCut(parsedElement, cI as MachineOperation);
					case CutType.DoubleCut:
						return CreateDoubleCut(parsedElement, cI as VCutOperation);
					case CutType.HipBirdmouth:
						// Hip birdsmouths go to the valley notch builder, which mirrors both edge
						// angles as 180 minus the angle.
						return CreateValleyRafterBirdsmouth(parsedElement, cI as BirdMouthHipValley);
					case CutType.RidgeBirdmouth:
						// Ridge birdsmouths go to the sloping notch builder, which keeps the
						// angles and fills a zero angle from the opposite edge for one-sided
						// notches.
						return CreateSlopingBirdsmouth(parsedElement, cI as BirdMouthHipValley);
					case CutType.DovetailMortiseCltPanel:
					// The plain and spiked CLT variants share one builder, which names the output
					// by which of the two types it is.
					case CutType.DovetailMortiseCltPanelSpiked:
						return CreateDovetailMortiseCLT(parsedElement, cI as DovetailMortise);
					case CutType.DovetailMortise:
						return CreateDovetailMortise(parsedElement, cI as DovetailMortise);
					case CutType.DovetailTenon:
						return CreateDovetailTenonCut(parsedElement, cI as TenonFromDovetailMortiseDetail);
					case CutType.FaceContour:
						// FaceContour and ProfileContour reach different
						// CreateSimpleFreeContourCut overloads, chosen by the static type of the
						// cast.
						return CreateSimpleFreeContourCut(parsedElement, cI as FreeContourCut);
					case CutType.ProfileContour:
						return CreateSimpleFreeContourCut(parsedElement, cI as ProfileContourCut);
					case CutType.SimpleScarf:
						return CreateSimpleScarfCut(parsedElement, cI as SimpleScarf);
				}
			} catch (Exception e) {}

			// Reached for unlisted cut types and after any caught exception.
			return null;
		}

		

		/// <summary>
		/// The rip cut starts at StartX 0 and is limited at its start only, with DepthLimited off.
		/// StartY and Depth are rounded to 9 decimals and the inclination to 2. Any failure, such
		/// as a null cI, returns null.
		/// </summary>
		private LongitudinalCutType CreateLongitudinalRipOperation(IParsedElement parsedElement, RipCut cI)
		{
			try{
				return new LongitudinalCutType{
					Name = "Longitudinal Cut",
					ProcessingQuality = ProcessingQualityType.automatic,
					Process = BooleanType.yes,
					Priority = 0,
					Recess = RecessType.automatic,

					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					StartX = 0,
					StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Depth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),

					EndLimited = BooleanType.no,
					StartLimited = BooleanType.yes,
					Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					DepthLimited = BooleanType.no
				};
			}catch{}
			return null;
		}

		/// <summary>
		/// Builds one entry per marking loop of the beam, each holding a marking operation and an
		/// optional position label. The list may then get a pass that moves marks sharing the same
		/// StartX.
		/// </summary>
		public List<MarkingAndPositionLines> AddPositionMarkings(IParsedBeamWithCuts analyzedBeam, IParsedHost parsedHost)
		{
			var ret = new List<MarkingAndPositionLines>();
			// Each item is a MarkingInfo carrying the loop curves, the face position, the marked
			// member and its mark type.
			var loops = analyzedBeam.ParsedBeam.BeamMarkings();
			foreach (var faceCurve in loops)
			{
				var faceCurves = faceCurve.Loop;

				// CreateLayoutMarkingOperation always returns an object, so the null test here
				// never rejects; the filter that matters is on StartX and Width.
				var mark = CreateLayoutMarkingOperation(analyzedBeam, faceCurve.Position, faceCurves, parsedHost);
				// Loops whose start or width came out negative are skipped entirely, so no label
				// is made for them either.
				if (mark != null && mark.StartX.IsMoreOrEqual(0) && mark.Width.IsMoreOrEqual(0))
				{
					TextType label = null;
					
					// A label is built when either the plate or the stud rule asks for position
					// members. CreateLayoutMarkingLabel then picks the rule that fits this loop,
					// and may still return null when no text results.
					if (parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionMembers || parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers )	
					{
						label = CreateLayoutMarkingLabel(analyzedBeam, faceCurve, parsedHost);
					}					
					// A loop counts as a stud when its member's element reads as a stud or the
					// loop itself is typed Stud; everything else uses the plate rules below.
					bool isStud = faceCurve.Beam?.E?.IsStudByContainsOrEmptyUsage() == true || faceCurve.MarkType == MarkingInfoType.Stud;
					// PrintMembersPositions controls only the marking line. When it is off, the
					// mark is dropped but the label computed above is still kept.
					if( isStud
						&& !parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions)
					{
						mark = null;	
					}
					else if( !isStud
						&& !parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions)
					{
						mark = null;	
					}

					// The mark survives only for loops lying on the bounding faces. The entry is
					// added even when both mark and label are null.
					var markAndPositionLines = new MarkingAndPositionLines(faceCurve.IsOnBounding ? mark : null, label, faceCurve);
					ret.Add(markAndPositionLines);
				}
			}

			// Moving overlaps is decided by the marking config of the host beam's element type.
			// Beams of type None are never adjusted.
			if (!ret.IsNullOrEmptyIList())
			{
				// The element type of the host beam, not of the marked member, decides which
				// marking config is consulted.
				var beamType = HelperUtils.DefineCncElementType(analyzedBeam.ParsedBeam.E);
				if (beamType != CNCElementType.None)
				{
					var markingConfig = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.GetMarkingConfigForElementType(beamType);
					if(markingConfig != null && markingConfig.CommonNamingRule.MoveOverlappingPositionMarks)
					{
						// Replaces the list with the same list after in-place shifting of marks
						// that share a StartX.
						ret = MoveOverlappingMarks(ret);
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Pairwise pass over all entries that shifts a mark when another mark starts at the same
		/// StartX. It mutates the marks in place and returns the same list. For example, if marks A
		/// and B both start at 1200 and B's PositionLines.Width is 45, then B moves to 1245 and is
		/// flagged TextMoved. A flagged entry is never shifted again and is skipped as the anchor
		/// of the outer loop. Any exception ends the pass and returns the list as it stands.
		/// </summary>
		private List<MarkingAndPositionLines> MoveOverlappingMarks(List<MarkingAndPositionLines> markings)
		{
			try{
				for (int i = 0; i < markings.Count; i++)
				{
					// An entry that has already been moved does not serve as an anchor for moving
					// others.
					if(markings[i].TextMoved) continue;

					for (int j = 0; j < markings.Count; j++)
					{
						// Entries without a mark, such as those not on the bounding faces, take no
						// part in the comparison.
						if(i == j || (markings[j].TextMoved)  || markings[i].Mark==null || markings[j].Mark == null) continue;

						// Equality uses the IsDoublesEqual tolerance, so starts that differ only
						// by rounding still count as overlapping.
						if(markings[i].Mark.StartX.IsDoublesEqual(markings[j].Mark.StartX))
						{
							try
							{
								// The shift is the entry's own position-line width, so the moved
								// mark lands just past its original footprint.
								markings[j].Mark.StartX = markings[j].Mark.StartX + markings[j].PositionLines.Width;
								markings[j].TextMoved = true;
							}
							catch(Exception ex)
							{
							}
						}
					}
				}
			}
			catch(Exception e)
			{
			}
			
			return markings;
		}

		/// <summary>
		/// Creates a MARKING whose reference side follows the loop's face. Geometry is filled only
		/// when exactly two loop curves are perpendicular to LC_by_Solids. Otherwise the object
		/// keeps only its name and reference side.
		/// </summary>
		public MarkingType CreateLayoutMarkingOperation(IParsedBeamWithCuts parsedBeam, CutPosition position, List<Curve> faceCurves, IParsedHost parsedHost)
		{
			var markingOp = new MarkingType
			{
				ReferencePlaneID = BtlxFormat.GetRederenceSide(position),
				Name = "MARKING",
			};

			if (!faceCurves.IsNullOrEmptyIList())
			{
				// The two perpendicular curves are the crosswise edges of the marked member's
				// footprint; their spacing becomes the mark width.
				var allPPCurves = faceCurves.FindAll(x => x.IsLinesPerpendicular(parsedBeam.ParsedBeam.LC_by_Solids));
				if (!allPPCurves.IsNullOrEmptyIList() && allPPCurves.Count == 2)
				{
					// Top and bottom marks on plates, logs or studs can be redirected to a side
					// face. A top mark follows the left-side projection setting and a bottom mark
					// the right-side one. A projection to Right becomes
					// SymmetricalReferenceBottom, and any other value becomes
					// OblicyReferencBottom.
					if(markingOp.ReferencePlaneID == BtlxFormat.ReferenceBottom || markingOp.ReferencePlaneID == BtlxFormat.ReferenceTop)
					{
						// Plates and logs use the plate rules, and only stud elements use the stud
						// rules. Other elements keep the reference side derived from the position.
						if(parsedBeam.ParsedBeam?.E?.IsPlateByContains() == true || parsedBeam.ParsedBeam.E.IsLog())
						{
							if(markingOp.ReferencePlaneID == BtlxFormat.ReferenceTop && parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.ProjectMembersLeftSidePositionsToSide)
							{
								markingOp.ReferencePlaneID = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MembersLeftPositionsProjectedToSide == LayoutMarkingSideEnum.Right ? BtlxFormat.SymmetricalReferenceBottom : BtlxFormat.OblicyReferencBottom;
							}
							else if(markingOp.ReferencePlaneID == BtlxFormat.ReferenceBottom && parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.ProjectMembersRightSidePositionsToSide)
							{
								markingOp.ReferencePlaneID = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MembersRightPositionsProjectedToSide == LayoutMarkingSideEnum.Right ? BtlxFormat.SymmetricalReferenceBottom : BtlxFormat.OblicyReferencBottom;
							}
						}
						else if(parsedBeam.ParsedBeam?.E?.IsStudByContainsOrEmptyUsage() == true)
						{
							if(markingOp.ReferencePlaneID == BtlxFormat.ReferenceTop && parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.ProjectMembersLeftSidePositionsToSide)
							{
								markingOp.ReferencePlaneID = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MembersLeftPositionsProjectedToSide == LayoutMarkingSideEnum.Right ? BtlxFormat.SymmetricalReferenceBottom : BtlxFormat.OblicyReferencBottom;
							}
							else if(markingOp.ReferencePlaneID == BtlxFormat.ReferenceBottom && parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.ProjectMembersRightSidePositionsToSide)
							{
								markingOp.ReferencePlaneID = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MembersRightPositionsProjectedToSide == LayoutMarkingSideEnum.Right ? BtlxFormat.SymmetricalReferenceBottom : BtlxFormat.OblicyReferencBottom;
							}
						}
					}
					
					// Orders the two edges along the beam's location-line direction, so the first
					// curve is the edge the StartX is measured from.
					allPPCurves = CurveArrayUtils.OrderCurvesByDirection(allPPCurves, parsedBeam.ParsedBeam.LoctionLineDirection(), false);
					// StartX is the distance from the first edge to the beam start, converted to
					// millimetres with rounding.
					markingOp.StartX =MyUnit.ConvertFromApiWithRounding(CutParsingHelperUtils.DistanceFromStart(allPPCurves.FirstOrDefault(),  parsedBeam.ParsedBeam.BP), DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, true, true);

					// The mark is a crosswise line at 90 degrees with zero length and no length
					// limit.
					markingOp.StartY = 0;
					markingOp.Angle = 90;
					markingOp.Length = 0;
					markingOp.LengthLimited = BooleanType.no;
					// Width is the spacing of the two parallel edges. For example, edges 45 apart
					// give a width of 45 before conversion.
					double width = allPPCurves.FirstOrDefault().GetDistanceBetweenParallelLines(allPPCurves.LastOrDefault());
					markingOp.Width = MyUnit.ConvertFromApiWithRounding(width, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, true, true);
					markingOp.ProcessingQuality = ProcessingQualityType.automatic;
				}
			}

			return markingOp;
		}

		/// <summary>
		/// Builds the position-number text for one marking loop, or returns null. Null comes back
		/// when the loop lacks exactly two perpendicular edges or when no non-blank position text
		/// can be produced. The reference side comes from the element's position vectors, or from
		/// the host frame when orientation is set to Host.
		/// </summary>
		public TextType CreateLayoutMarkingLabel(IParsedBeamWithCuts parsedBeam, MarkingInfo mi, IParsedHost parsedHost)
		{
			var allPPCurves = mi.Loop.FindAll(x => x.IsLinesPerpendicular(parsedBeam.ParsedBeam.LC_by_Solids));

			if (!allPPCurves.IsNullOrEmptyIList() && allPPCurves.Count == 2)
			{
				allPPCurves = CurveArrayUtils.OrderCurvesByDirection(allPPCurves, parsedBeam.ParsedBeam.LoctionLineDirection(), false);

				// Stud loops use the stud rule's MarkPositionSide, and all others use the plate
				// rule's.
				var side = (mi.Beam?.E?.IsStudByContainsOrEmptyUsage() == true || mi.MarkType == MarkingInfoType.Stud) ? parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionSide : parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionSide;

				Plane pPlane = null;
				// pPlane is filled by reference with the face the text goes on. The host-frame
				// call below uses that value as its fallback when it finds no plane.
				var btxlRefSide = GetTextReferenceSideByElementPv(parsedBeam.ParsedBeam, side, ref pPlane);
				
				if(parsedHost.Frame.FrameAnalyzerConfig.ExportConfig.MarkingOrientationBy == MarkingOrientationType.Host)
				{
					btxlRefSide = GetTextReferenceSideInRegardsOfFrame(parsedHost, parsedBeam.ParsedBeam, side, ref pPlane);
				}


				// The lengthwise position is the midpoint of the first ordered edge, measured from
				// BP.StartPlaneForDistance rather than from the BP used for the marking line.
				var curveMiddle = allPPCurves.FirstOrDefault().GetMiddlePointOfCurve();
				var clstPointOrigin = CutParsingHelperUtils.DistanceFromStart(curveMiddle, parsedBeam.ParsedBeam.BP.StartPlaneForDistance);
				Plane leftSidePlane = null, rightSidePlane = null;
				// The two planes flanking the text face set the crosswise span available for the
				// label.
				parsedBeam.ParsedBeam.BP.FindLeftRightSidePlanesForCutPossition(pPlane, out leftSidePlane, out rightSidePlane);

				var width = leftSidePlane.DistanceTo(rightSidePlane);
				// Loops on Bottom or OppositeBottom put the text at the far edge (crossMeas =
				// width), and others put it at 0. On OblicyReferencBottom the two cases swap. For
				// example, with width 90 a Bottom loop on a non-oblique side gets crossMeas 90.
				double crossMeas = (mi.Position == CutPosition.Bottom || mi.Position == CutPosition.OppositeBottom) ? width : 0;
				if (btxlRefSide == BtlxFormat.OblicyReferencBottom)
				{
					crossMeas =  (mi.Position == CutPosition.Bottom || mi.Position == CutPosition.OppositeBottom) ? 0 : width;
				}

				// The shifted point is checked against the BP with a tolerance of 0.017. If it
				// falls outside, the text goes back to the near edge and a debug line is written.
				if(crossMeas.IsMoreAndNotEqual(0))
				{
					var newCrossPoint = curveMiddle + (leftSidePlane.Normal * crossMeas);
					if(!parsedBeam.ParsedBeam.BP.IsPointInside(newCrossPoint, true, 0.017))
					{
						crossMeas = 0;
						System.Diagnostics.Debug.WriteLine("ERROR: Beam marking horizontal nested.");
					}
				}

				// Vertical alignment follows the same rule as the cross offset, so the text always
				// grows away from the edge it is anchored to.
				var alignmentVertical = (mi.Position == CutPosition.Bottom || mi.Position == CutPosition.OppositeBottom) ? BTLxXml.AlignmentVerticalType.bottom : BTLxXml.AlignmentVerticalType.top;
				if (btxlRefSide == BtlxFormat.OblicyReferencBottom)
				{
					alignmentVertical = (mi.Position == CutPosition.Bottom || mi.Position == CutPosition.OppositeBottom) ? BTLxXml.AlignmentVerticalType.top : BTLxXml.AlignmentVerticalType.bottom;
				}
	
				var posText = "";
				CNCMarkingRule posMarkRule = null;
				// Stud loops take the part number of their detail element, and posMarkRule stays
				// null. The label then gets the default font size and no rule-based positioning.
				if(mi.MarkType == MarkingInfoType.Stud && parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers)
				{
					posText = CNCElementCollection.GetCNCPartNumber(mi.MarkingDetailElement);
				}
				else
				{
					// Plate or log members use the plate rule's generated position name, and stud
					// members the stud rule's. The rule is kept so its positioning settings can be
					// applied.
					if((mi.Beam?.E?.IsPlateByContains() == true || mi.Beam?.E.IsLog() == true) && parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionMembers)
					{
						posText = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.GeneratePositionName(mi.Beam?.E);
						posMarkRule = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules;
					}
					else if(mi.Beam?.E?.IsStudByContainsOrEmptyUsage() == true && parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers)
					{
						posText = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.GeneratePositionName(mi.Beam?.E);
						posMarkRule = parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules;
					}
				}
				
				if(!string.IsNullOrWhiteSpace(posText))
				{
					var text = CreateTextType(crossMeas: crossMeas, lengthMeas: clstPointOrigin, referenceSide: btxlRefSide,
					                          text: posText, alignmentHorizontal: BTLxXml.AlignmentHorizontalType.left, alignmentVertical: alignmentVertical,
					                          fontSize: posMarkRule != null ? posMarkRule.PositionNamingRule.TextPositioningRule.HeightOfText : 0.0656167979002625);
					if(posMarkRule != null)
					{
						text.TextYesNo = posMarkRule.PositionNamingRule.TextPositioningRule.TextYesNoBtl;
						text.VerticalPosition = posMarkRule.PositionNamingRule.TextPositioningRule.VerticalPositionBtl;
						text.HorizontalPosition = posMarkRule.PositionNamingRule.TextPositioningRule.HorizontalPositionBtl;
					}
					// Called after the rule's HorizontalPosition has been copied, because the
					// correction reads that value together with StartX.
					CorrectHorizontalAllignment(parsedBeam.ParsedBeam, text);
					// The quadrangle height is set only when the text face differs from the face
					// the loop was found on.
					if(parsedBeam.ParsedBeam.BP.FindPositionByNormal(pPlane.Normal) != mi.Position)
					{
						AssignQuadrangleValue(parsedBeam.ParsedBeam, text);
					}
					return text;
				}
			}

			return null;
		} 

		/// <summary>
		/// Picks the rule set for a beam label. The order is plates or logs, then stud elements
		/// that are not details, then details. An element that is both a plate and a detail gets
		/// plate rules. Returns null when the config is missing, the matching MarkMembers is off,
		/// or any exception occurs.
		/// </summary>
		public List<TextType> CreateBeamLabelMarking(IParsedBeam beamM, IParsedHost parsedHost)
		{
			try{
				if(parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig != null)
				{
					if(beamM?.E?.IsPlateByContains() == true || beamM.E.IsLog())
					{
						if( parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkMembers)
						{
							return CreateBeamLabelMarking(beamM, parsedHost, parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules);
						}
					}
					else if(!beamM.E.IsDetail() && beamM?.E?.IsStudByContainsOrEmptyUsage() == true)
					{
						if( parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkMembers)
						{
							return CreateBeamLabelMarking(beamM, parsedHost, parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules);
						}
					}
					else if(beamM.E.IsDetail())
					{
						if( parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.WoodenDetailsMarkingRules.CommonNamingRule.MarkMembers)
						{
							return CreateBeamLabelMarking(beamM, parsedHost, parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.WoodenDetailsMarkingRules);
						}
					}
				}	
			}catch{}
						
			return null;
		}

		/// <summary>
		/// Builds a single label for the member from the rule's generated mark name, or returns
		/// null when the name is blank. Unlike position labels, beam labels always get a quadrangle
		/// height.
		/// </summary>
		public List<TextType> CreateBeamLabelMarking(IParsedBeam beamM, IParsedHost parsedHost, CNCMarkingRule rules)
		{
			
			var markGenText = rules.GenerateMarkName(beamM?.E);
			if(!string.IsNullOrWhiteSpace(markGenText))
			{
				Plane pPlane = null;
				var btxlRefSide = GetTextReferenceSideByElementPv(beamM, rules.CommonNamingRule.MarkingSide, ref pPlane);

				if(parsedHost.Frame.FrameAnalyzerConfig.ExportConfig.MarkingOrientationBy == MarkingOrientationType.Host)
				{
					btxlRefSide = GetTextReferenceSideInRegardsOfFrame(parsedHost, beamM, rules.CommonNamingRule.MarkingSide, ref pPlane);
				}

				// The text height and the cross offset come from the rule and may be clamped
				// below.
				var horizontalMeasure = rules.MarkNamingRule.TextPositioningRule.HeightOfText;
				var crossmeasMeasure = rules.MarkNamingRule.TextPositioningRule.TextCrossMeasOffset;
				Plane leftSidePlane = null, rightSidePlane = null;
				beamM.BP.FindLeftRightSidePlanesForCutPossition(pPlane, out leftSidePlane, out rightSidePlane);

				// If the face is narrower than offset plus height, the height is set to the face
				// width and the offset to 0. For example, width 60, offset 20 and height 50 give
				// 70 > 60, so the result is height 60 and offset 0.
				var rsEdgeDist = leftSidePlane.DistanceTo(rightSidePlane);
				if(rsEdgeDist < (crossmeasMeasure + horizontalMeasure))
				{
					horizontalMeasure = rsEdgeDist;
					crossmeasMeasure = 0;
				}

				// The lengthwise position is the rule's fixed TextPositionOffset from the member
				// start, and the text is centred vertically.
				var text = CreateTextType(lengthMeas: rules.MarkNamingRule.TextPositioningRule.TextPositionOffset, crossMeas: crossmeasMeasure, referenceSide: btxlRefSide,
					text: markGenText, alignmentHorizontal: BTLxXml.AlignmentHorizontalType.left, alignmentVertical: BTLxXml.AlignmentVerticalType.center, fontSize: horizontalMeasure);
				
				text.TextYesNo = rules.MarkNamingRule.TextPositioningRule.TextYesNoBtl;
				text.VerticalPosition = rules.MarkNamingRule.TextPositioningRule.VerticalPositionBtl;
				text.HorizontalPosition = rules.MarkNamingRule.TextPositioningRule.HorizontalPositionBtl;

				// CreateTextType always returns an object, so this branch is always taken.
				if(text != null)
				{
					CorrectHorizontalAllignment(beamM, text);
					AssignQuadrangleValue(beamM, text);
					
					return new List<TextType>{text};
				}
			}
			
			return null;
		}

		/// <summary>
		/// Entry point for CLT panel labels. It acts only when CltPanelsMarkingRules exists and its
		/// MarkMembers is true, and turns any exception into null.
		/// </summary>
		public List<TextType> CreateCltPanelLabelMarking(IParsedSheat sheatM, ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
		{
			try{
				if(frameAnalyzerConfig?.MarkingConfig?.CltPanelsMarkingRules != null)
				{
					if(frameAnalyzerConfig?.MarkingConfig?.CltPanelsMarkingRules?.CommonNamingRule?.MarkMembers == true)
					{
						return CreateCltPanelLabelMarking(sheatM, frameAnalyzerConfig.MarkingConfig.CltPanelsMarkingRules);
					}
				}	
			}catch{}
						
			return null;
			
		}

		/// <summary>
		/// CLT labels use GetTextReferenceSide directly, with no frame orientation, clamping,
		/// horizontal correction or quadrangle height. They are placed at cross offset 0 with the
		/// default font size.
		/// </summary>
		public List<TextType> CreateCltPanelLabelMarking(IParsedSheat parsedSheat, CNCMarkingRule rules)
		{
			var markGenText = rules.GenerateMarkName(parsedSheat?.E);
			if(!string.IsNullOrWhiteSpace(markGenText))
			{
				Plane pPlane = null;
				var btxlRefSide = GetTextReferenceSide(parsedSheat, rules.CommonNamingRule.MarkingSide, ref pPlane);

				var text = CreateTextType(lengthMeas: rules.MarkNamingRule.TextPositioningRule.TextPositionOffset, crossMeas: 0, referenceSide: btxlRefSide,
					text: markGenText, alignmentHorizontal: BTLxXml.AlignmentHorizontalType.left, alignmentVertical: BTLxXml.AlignmentVerticalType.center, fontSize: 0.0656167979002625);
				
				if(text != null)
				{
					return new List<TextType>{text};
				}
			}
			
			return null;
		}

		/// <summary>
		/// Maps a marking side straight to a BP face and its reference id. Enum values not listed
		/// keep TableSide and ReferenceBottom.
		/// </summary>
		public uint GetTextReferenceSide(IParsedElement beamM, LayoutMarkingSideEnum markingSide, ref Plane positionPlane)
		{
			positionPlane = beamM.BP.TableSide;
			uint btxlRefSide = BtlxFormat.ReferenceBottom;

			switch(markingSide)
			{
				case LayoutMarkingSideEnum.Left:
					positionPlane = beamM.BP.FenceSide;
					btxlRefSide = BtlxFormat.OblicyReferencBottom;
					break;
				case LayoutMarkingSideEnum.Right:
					positionPlane = beamM.BP.FenceSideOp;
					btxlRefSide = BtlxFormat.SymmetricalReferenceBottom;
					break;
				case LayoutMarkingSideEnum.Top:
					positionPlane = beamM.BP.TopSide;
					btxlRefSide = BtlxFormat.ReferenceTop;
					break;
				case LayoutMarkingSideEnum.Bottom:
					positionPlane = beamM.BP.TableSide;
					btxlRefSide = BtlxFormat.ReferenceBottom;
					break;
			}

			return btxlRefSide;
		}

		/// <summary>
		/// Prefers the face of BpByElementPv whose normal matches the corresponding BP face normal.
		/// This lets the reference id follow the element's own position vectors. When no face
		/// matches, the helper returns 0 and the BP face with its fixed id is used instead.
		/// </summary>
		public uint GetTextReferenceSideByElementPv(IParsedElement beamM, LayoutMarkingSideEnum markingSide, ref Plane positionPlane)
		{
			positionPlane = beamM.BP.TableSide;
			uint btxlRefSide = BtlxFormat.ReferenceBottom;

			switch(markingSide)
			{
				case LayoutMarkingSideEnum.Left:
				    btxlRefSide = GetTextReferenceSideByElementPv(beamM.BpByElementPv, beamM.BP.FenceSide.Normal, ref positionPlane);
					if(btxlRefSide == 0)
					{
						positionPlane = beamM.BP.FenceSide;
						btxlRefSide = BtlxFormat.OblicyReferencBottom;
					}
					break;
				case LayoutMarkingSideEnum.Right:
				    btxlRefSide = GetTextReferenceSideByElementPv(beamM.BpByElementPv, beamM.BP.FenceSideOp.Normal, ref positionPlane);
					if(btxlRefSide == 0)
					{
						positionPlane = beamM.BP.FenceSideOp;
						btxlRefSide = BtlxFormat.SymmetricalReferenceBottom;
					}
					break;
				case LayoutMarkingSideEnum.Top:
				    btxlRefSide = GetTextReferenceSideByElementPv(beamM.BpByElementPv, beamM.BP.TopSide.Normal, ref positionPlane);
					if(btxlRefSide == 0)
					{
						positionPlane = beamM.BP.TopSide;
						btxlRefSide = BtlxFormat.ReferenceTop;
					}
					break;
				case LayoutMarkingSideEnum.Bottom:
				    btxlRefSide = GetTextReferenceSideByElementPv(beamM.BpByElementPv, beamM.BP.TableSide.Normal, ref positionPlane);
					if(btxlRefSide == 0)
					{
						positionPlane = beamM.BP.TableSide;
						btxlRefSide = BtlxFormat.ReferenceBottom;
					}
					break;
			}

			return btxlRefSide;
		}

		/// <summary>
		/// Checks the faces in the order fence, opposite fence, top, table, and the first normal
		/// that matches wins. On no match or any exception it returns 0 and leaves positionPlane as
		/// passed in.
		/// </summary>
		private uint GetTextReferenceSideByElementPv(BoundingPlanes elementBp, XYZ normal, ref Plane positionPlane)
		{
			uint result = 0;
			try{
				if(elementBp.FenceSide.Normal.AreEqual(normal))
				{
					positionPlane = elementBp.FenceSide;
					result = BtlxFormat.OblicyReferencBottom;
				}
				else if(elementBp.FenceSideOp.Normal.AreEqual(normal))
				{
					positionPlane = elementBp.FenceSideOp;
					result = BtlxFormat.SymmetricalReferenceBottom;
				}
				else if(elementBp.TopSide.Normal.AreEqual(normal))
				{
					positionPlane = elementBp.TopSide;
					result = BtlxFormat.ReferenceTop;
				}
				else if(elementBp.TableSide.Normal.AreEqual(normal))
				{
					positionPlane = elementBp.TableSide;
					result = BtlxFormat.ReferenceBottom;
				}
			} catch(Exception e){
				result = 0;
			}

			return result;
		}

		/// <summary>
		/// Inverse of the side mapping: it turns a reference id back into the matching BP face. It
		/// returns null for ids that are not listed, which makes AssignQuadrangleValue skip the
		/// label.
		/// </summary>
		public Plane GetTextReferenceSidePlane(IParsedElement beamM, uint refId)
		{
			Plane positionPlane = null;
			switch(refId)
			{
				case BtlxFormat.OblicyReferencBottom:
					positionPlane = beamM.BP.FenceSide;
					break;
				case BtlxFormat.SymmetricalReferenceBottom:
					positionPlane = beamM.BP.FenceSideOp;
					break;
				case BtlxFormat.ReferenceTop:
					positionPlane = beamM.BP.TopSide;
					break;
				case BtlxFormat.ReferenceBottom:
					positionPlane = beamM.BP.TableSide;
					break;
			}

			return positionPlane;
		}

		/// <summary>
		/// Chooses the text face relative to the host frame. For Left and Right it first looks for
		/// the face pointing along the frame normal or its negation. For Top and Bottom it looks
		/// along BottomToTop, then along LeftToRight, and finally at the frame-adjusted position
		/// vectors. The final id is recomputed from the position of the face actually found.
		/// </summary>
		public uint GetTextReferenceSideInRegardsOfFrame(IParsedHost parsedHost, IParsedElement beamM, LayoutMarkingSideEnum markingSide, ref Plane positionPlane)
		{
			uint btxlRefSide = BtlxFormat.ReferenceBottom;
			// The adjusted vectors are computed on every call, even when a frame-normal match
			// makes them unnecessary. A clone of PV is passed in.
			var newPv = _beamPvByFrameAdjuster.Provide(new PositionVectorsByFrameAdjusterArgs(parsedHost.FrameVectors, parsedHost.BP, beamM.E, beamM.PV.Clone()));

			Plane posPlane = null;
			CutPosition pos = CutPosition.Default;
			switch(markingSide)
			{
				case LayoutMarkingSideEnum.Left:
					btxlRefSide = BtlxFormat.OblicyReferencBottom;
					posPlane = beamM.BP.FindPlaneByNormal(parsedHost.FrameVectors.Normal, true);
					if(posPlane == null)
					{
						posPlane = beamM.BP.FindPlaneByNormal(newPv.FenceSide, true);
					}
					break;
				case LayoutMarkingSideEnum.Right:
					btxlRefSide = BtlxFormat.SymmetricalReferenceBottom;
					posPlane = beamM.BP.FindPlaneByNormal(parsedHost.FrameVectors.Normal.Negate(), true);
					if(posPlane == null)
					{
						posPlane = beamM.BP.FindPlaneByNormal(newPv.FenceSideOp, true);
					}
					break;
				case LayoutMarkingSideEnum.Top:
					btxlRefSide = BtlxFormat.ReferenceTop;
					posPlane = beamM.BP.FindPlaneByNormal(parsedHost.FrameVectors.BottomToTop, true);
					if(posPlane == null)
					{
						// Top falls back to the face opposite LeftToRight before the adjusted
						// vectors, mirroring Bottom's use of LeftToRight.
						posPlane = beamM.BP.FindPlaneByNormal(parsedHost.FrameVectors.LeftToRight.Negate(), true);
						if(posPlane == null)
						{
							posPlane = beamM.BP.FindPlaneByNormal(newPv.TopSide, true);
						}
					}
					break;
				case LayoutMarkingSideEnum.Bottom:
					btxlRefSide = BtlxFormat.ReferenceBottom;
					posPlane = beamM.BP.FindPlaneByNormal(parsedHost.FrameVectors.BottomToTop.Negate(), true);
					if(posPlane == null)
					{
						posPlane = beamM.BP.FindPlaneByNormal(parsedHost.FrameVectors.LeftToRight, true);
						if(posPlane == null)
						{
							posPlane = beamM.BP.FindPlaneByNormal(newPv.TableSide, true);
						}
					}
					break;
			}

			// When no face was found, the side-based id is returned and positionPlane keeps
			// whatever the caller passed in. When a face was found but its position is Default,
			// the side-based id is also kept.
			if(posPlane != null)
			{
				positionPlane = posPlane;
				pos = beamM.BP.FindPositionByNormal(posPlane.Normal);
				if(pos != CutPosition.Default)
				{
					btxlRefSide = BtlxFormat.GetRederenceSide(pos);
				}
			}

			return btxlRefSide;
		}


		/// <summary>
		/// Every length is given in internal units and converted to millimetres at 9 decimals. The
		/// text is wrapped as a one-line list. A font size of 0 sets TextHeightAuto, while
		/// TextHeight is still written as the converted 0.
		/// </summary>
		public TextType CreateTextType(double lengthMeas, double crossMeas, uint referenceSide, string text, BTLxXml.AlignmentHorizontalType alignmentHorizontal, BTLxXml.AlignmentVerticalType alignmentVertical, BTLxXml.AlignmentHorizontalType alignmentHorizontalMultiline = BTLxXml.AlignmentHorizontalType.left, double fontSize = 0.0656167979002625 )
		{
			var textType = new TextType();
			textType.Name = "Text";
			textType.Process = BooleanType.yes;
			textType.ProcessingQuality = ProcessingQualityType.automatic;
			textType.ReferencePlaneID = referenceSide;
			textType.Text = new List<string>{text};

			textType.StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(lengthMeas, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
			textType.StartY =  MyUnit.ConvertFromApiWithRoundingSpecified(crossMeas, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
			textType.TextHeight = MyUnit.ConvertFromApiWithRoundingSpecified(fontSize, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
			if(fontSize.IsDoublesEqual(0))
			{
				textType.TextHeightAuto = BooleanType.yes;
			}
			textType.AlignmentHorizontal = alignmentHorizontal;
			textType.AlignmentVertical = alignmentVertical;

			textType.AlignmentMultiline = alignmentHorizontalMultiline;

			return textType;
		}
		
		/// <summary>
		/// The saw cut always refers to the bottom side. A Left position cuts from the start and
		/// any other position from the end. Angle comes from Angle and Inclination from Bevel.
		/// </summary>
		public JackRafterCutType CreateSawCutOperation(IParsedElement beamM, MachineOperation cI)
		{
			try{
				return new JackRafterCutType
				{
					Name = "Cut",
					ProcessingQuality = ProcessingQualityType.automatic,
					Process = BooleanType.yes,
					Priority = 0,
					Recess = RecessType.automatic,
					ReferencePlaneID = BtlxFormat.ReferenceBottom,
					Orientation = cI.Position == CutPosition.Left ? OrientationType.start : OrientationType.end,
					Angle =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),

					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartY = 0,
					StartDepth = 0
				};
			}catch {
			}

			return null;
		}

		/// <summary>
		/// A Negative orientation means the start end. StartY is the distance of the cut's centre
		/// from the right side.
		/// </summary>
		public DoubleCutType CreateDoubleCut(IParsedElement beamM, VCutOperation cI)
		{
			try{
				return new DoubleCutType
				{
					Name = "Double Cut",
					ProcessingQuality = ProcessingQualityType.automatic,
					Process = BooleanType.yes,
					Priority = 0,
					Recess = RecessType.automatic,
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.ReferenceSide1),
					Orientation = cI.Orientation == VectorDirection.Negative ? OrientationType.start : OrientationType.end,
					Angle1 =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle1, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Angle2 =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle2, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Inclination1 =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel1, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Inclination2 =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel2, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartY =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutCenterDistanceFromRightSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9)
				};
			}catch {
				
			}

			return null;
		}
		
		/// <summary>
		/// Copies position values and writes the two cut-face normals after transforming them by
		/// the host's RotationToXYZTransform and normalising them. The cut needs at least two
		/// CutFaces, or the indexing throws and null is returned.
		/// </summary>
		public TriangleCutType CreateTriangleCut(IParsedHost parsedHost, IParsedBeam beamM, VCutOperation cI)
		{
            try{
				var result = new TriangleCutType
				{
					Name = "Triangle Cut",
					ProcessingQuality = ProcessingQualityType.automatic,
					Process = BooleanType.yes,
					Priority = 0,
					Recess = RecessType.automatic,
					ReferencePlaneID = BtlxFormat.ReferenceBottom,

					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartY =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CrossMeas1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartDepth =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutCenterDistanceFromRightSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
				};

				// The transform maps the cut-face normals into the coordinate system expected in
				// the output, so the normals are written in frame terms rather than model terms.
				var t = parsedHost.RotationToXYZTransform;
				var nrVector1 = t.OfVector(cI.CutFaces[0].N).Normalize();
                var nrVector2 = t.OfVector(cI.CutFaces[1].N).Normalize();
				
				result.Normal1X = nrVector1.X;
                result.Normal1Y = nrVector1.Y;
                result.Normal1Z = nrVector1.Z;

                result.Normal2X = nrVector2.X;
                result.Normal2Y = nrVector2.Y;
                result.Normal2Z = nrVector2.Z;

				return result;
			}catch {
				
			}

			return null;
		}

		/// <summary>
		/// StartDepth and Depth both come from the same connection-edge depth. Angle is fixed at 90
		/// and the counterpart sizes at 0, so only the inclinations and width vary.
		/// </summary>
		public BirdsMouthType CreateBirdsMouthCut(IParsedElement beamM, BirdMouthSimple cI)
		{
			try{
				return new BirdsMouthType
				{
					Name = "Birds Mouth",
					RafterNailHole = BooleanType.no,
					Process = BooleanType.yes,
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					Orientation = OrientationType.start,
					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartY = 0,
					HeightCounterPart = 0,
					WidthCounterPart = 0,
					Recess = RecessType.automatic,
					ProcessingQuality = ProcessingQualityType.automatic,
					StartDepth =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DepthOfConnectionEdgeToCutPositionSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Depth =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DepthOfConnectionEdgeToCutPositionSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Angle = 90,
					Inclination1 =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Inclination1, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Inclination2 =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Inclination2, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Width =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
				};
			}catch {
			}

			return null;
		}

		/// <summary>
		/// Drilling values are rounded to 2 decimals and the depth is limited, so the drill stops
		/// at the converted Depth.
		/// </summary>
		public DrillingType CreateDrillCut(IParsedElement beamM, DrillCut cI)
		{
			try{
				return new DrillingType
				{
					Name = "Drilling",
					Process = BooleanType.yes,
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CrossMeas1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					Diameter =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Diameter, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Depth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					DepthLimited = BooleanType.yes
				};
			}catch {
			}

			return null;
		}

		/// <summary>
		/// Always concave. The arc's camber is taken from the cut depth and its length from
		/// CutLenght.
		/// </summary>
		private RoundArchType CreateArcCutOperation(IParsedElement parsedElement, ArcCut cI)
		{
			try{
				return new RoundArchType{
					Name = "Round Arch",
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					ArcShape = ArcShapeType.concave,
					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					Length =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					Camber =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
				    Process = BooleanType.yes
				};
			}catch {
			}
			return null;
		}

		/// <summary>
		/// Both radii are half of ContourLegth. For example, a contour length of 200 gives two
		/// radii of 100 before conversion. Rotations are fixed at 90 and StartRotation at 0.
		/// </summary>
		private ProcessingBaseType CreateProfileContourOperation(IParsedElement parsedElement, ProfileArchCotour cI)
		{
			try{
				return new ProfileFrontType {
					Process = BooleanType.yes,
					Name = "Profile Front",
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					Orientation = cI.Orientation == VectorDirection.Negative ? OrientationType.start : OrientationType.end,
					StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					StartRotation = 0,
					Rotation1 = 90,
					Rotation2 = 90,
					Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					Radius1 = MyUnit.ConvertFromApiWithRoundingSpecified(cI.ContourLegth / 2, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					Radius2 = MyUnit.ConvertFromApiWithRoundingSpecified(cI.ContourLegth / 2, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					ArcShape = ArcShapeType.concave
				};
			}catch {
			}
			return null;
		}

		/// <summary>
		/// The lap has Width 0. Inclination comes from RotationAngle and Slope from Bevel.
		/// </summary>
		public LapType CreateSeatCut(IParsedElement beamM, SeatCut cI)
		{
			try{
				return new LapType{
					Name = "Lap Joint",
					Process = BooleanType.yes,
					Orientation = OrientationType.start,
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					StartY =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					Length =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					Depth =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					Width = 0,
					Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.RotationAngle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Slope = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
				};
			}catch {
			}
			return null;
		}

		/// <summary>
		/// Lap1 to Lap4 feed the reference side, opposite side, reference edge and opposite edge in
		/// that order. A missing lap contributes 0 through the null-coalescing defaults. The joint
		/// is always symmetric with no side laps.
		/// </summary>
		public LogHouseJointType CreateBlockHouseHalfLapCut(IParsedElement beamM, BlockHouseHalfLapBTL cI)
		{
			try{
				return new LogHouseJointType{
					Name = "Log House Joint",
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					LapPosition = LogLapPositionType.symmetric,
					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					DepthSideLaps = 0,
					DepthSideLapsSpecified = false,
					SideLapsLimited = BooleanType.no,
					DepthRefSide =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap1?.CutDepth ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					LengthRefSide =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap1?.CutLenght ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					DepthOppSide =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap2?.CutDepth ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					LengthOppSide =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap2?.CutLenght ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					DepthRefEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap3?.CutDepth ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					LengthRefEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap3?.CutLenght ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					DepthOppEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap4?.CutDepth ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					LengthOppEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap4?.CutLenght ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					Drillhole = BooleanType.no,
					ArcCenter = 0,
					ArcDepth = 0,
					ArcRefEdgeStart = BooleanType.no,
					ArcOppEdgeStart = BooleanType.no,
					ArcOppEdgeEnd = BooleanType.no,
					ArcRefEdgeEnd = BooleanType.no
				};
			}catch {
			}
			return null;
		}
		
		/// <summary>
		/// Fills the joint from the detail parameters P03 and P08 to P15, taken in depth/length
		/// pairs. When P03 is zero, the side-lap depth is marked unspecified and side laps are
		/// unlimited.
		/// </summary>
		public LogHouseJointType CreateBlockHouseHalfLapCutByDetail(IParsedElement beamM, BlockHouseHalfLapBTL cI)
		{
			try{
				return new LogHouseJointType{
					Name = "Log House Joint",
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					LapPosition = cI.Lap3Shift.IsDoublesEqual(cI.Lap4Shift) ? LogLapPositionType.symmetric : cI.Lap3Shift > 0 ? LogLapPositionType.left : LogLapPositionType.right,
					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					DepthSideLaps = MyUnit.ConvertFromApiWithRoundingSpecified(cI.P03, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					DepthSideLapsSpecified = cI.P03.IsDoublesEqual(0) ? false : true,
					SideLapsLimited = cI.P03.IsDoublesEqual(0) ? BooleanType.no : BooleanType.yes,
					DepthRefSide =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.P08, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					LengthRefSide =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.P09, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					DepthOppSide =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.P10, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					LengthOppSide =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.P11, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					DepthRefEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.P12, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					LengthRefEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.P13, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					DepthOppEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.P14, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					LengthOppEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.P15, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
					Drillhole = BooleanType.no,
					ArcCenter = 0,
					ArcDepth = 0,
					ArcRefEdgeStart = BooleanType.no,
					ArcOppEdgeStart = BooleanType.no,
					ArcOppEdgeEnd = BooleanType.no,
					ArcRefEdgeEnd = BooleanType.no
				};
			}catch {
			}
			return null;
		}

		/// <summary>
		/// A housing is written as a square mortise with zero shape radius.
		/// </summary>
		public MortiseType CreateHousing(IParsedElement beamM, HousingCut cI)
		{
			try{
				return new MortiseType
				{
					Name = "Housing",
					Shape = TenonShapeType.square,
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					Process = BooleanType.yes,

					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartY =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Length =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Width =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					ShapeRadius = 0,
					Depth =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Angle =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2)
				};
			}catch {
			}
			return null;
		}
		
		/// <summary>
		/// The housing depth goes to StartDepth. The internal angle and all four tilts are fixed at
		/// 90, and Inclination comes from RotationAngle.
		/// </summary>
		public PocketType CreatePocketFromHousing(IParsedElement beamM, HousingCut cI)
		{
			try{
				return new PocketType
				{
					Name = "Pocket",
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					Process = BooleanType.yes,

					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartY =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Length =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Width =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartDepth =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					InternalAngle = 90,
					Angle =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Inclination =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.RotationAngle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					TiltStartSide = 90,
					TiltEndSide = 90,
					TiltRefSide = 90,
					TiltOppSide = 90
				};
			}catch {
			}

			return null;
		}

		/// <summary>
		/// Same mapping as CreateHousing, but it reads a RectHoleCut.
		/// </summary>
		public MortiseType CreateHousingRectHole(IParsedElement beamM, RectHoleCut cI)
		{
			try{
				return new MortiseType
				{
					Name = "Housing",
					Shape = TenonShapeType.square,
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					Process = BooleanType.yes,

					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartY =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Length =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Width =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					ShapeRadius = 0,
					Depth =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Angle =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2)
				};
			}catch {
			}
			return null;
		}
		
		/// <summary>
		/// End slot: StartDepth is the distance from the cut position plane, Thickness is the cut
		/// width, Inclination comes from Rotation and AngleRefPoint from Bevel.
		/// </summary>
		public SlotType CreateSlotCut(IParsedElement analyzedBeamParsedBeam, EndSlotCut cI)
		{
			try{
				return new SlotType
				{
					Name = "Slot Front",
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					Process = BooleanType.yes,

					Orientation = cI.Orientation == VectorDirection.Negative ? OrientationType.start : OrientationType.end,
					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartY =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartDepth =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromCutPositionPlane, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Length =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Depth =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Thickness =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Angle =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Inclination =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Rotation, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					AngleRefPoint =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2)
				};
			}catch{
			}
			return null;
		}

		/// <summary>
		/// Slot from a rectangular hole: the orientation is always start, and Inclination and both
		/// point angles are fixed at 90. Only the position, size and Angle come from the cut.
		/// </summary>
		public SlotType CreateSlotCut(IParsedElement analyzedBeamParsedBeam, RectHoleCut cI)
		{
			try{
				return new SlotType
				{
					Name = "Slot",
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					Process = BooleanType.yes,

					Orientation = OrientationType.start,
					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartY =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Length =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Depth =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Thickness =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Angle =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Inclination =  90,
					AngleRefPoint =  90,
					AngleOppPoint =  90
				};
			}catch{
			}
			return null;
		}

		/// <summary>
		/// The corner radius becomes ShapeRadius, and the parser's shape is translated by
		/// ConvertToTenonShape.
		/// </summary>
		public MortiseType CreateMortiseCut(IParsedElement beamM, MortiseCut cI)
		{
			try{
				return new MortiseType
				{
					Name = "Mortise",
					Shape = ConvertToTenonShape(cI.Shape),
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					Process = BooleanType.yes ,

					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartY =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),

					Length =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Width =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Depth =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					ShapeRadius =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CornerRadius, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Angle =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
	    		};
            }catch {
            }

            return null;
		}

		/// <summary>
		/// The tenon's Depth is written as Height and its Bevel as Inclination.
		/// </summary>
		public TenonType CreateTenonCut(IParsedElement beamM, Tenon cI)
		{
			try{
				return new TenonType
				{
					Name = "Tenon",
					Shape = ConvertToTenonShape(cI.Shape),
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					Process = BooleanType.yes,
					Orientation = cI.Orientation == VectorDirection.Negative ? OrientationType.start : OrientationType.end,
					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartY =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartDepth =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.StartDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Length =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Length, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Width =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Width, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Height =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Depth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					ShapeRadius =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Radius, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Angle =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Rotation =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Rotation, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Inclination =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2)
				};
			}catch {
			}
			return null;
		}
		
		/// <summary>
		/// Uses GetRederenceSide with its extra flag set. Both StartDepth and Height come from
		/// Depth. Both lengths are limited.
		/// </summary>
		public DovetailTenonType CreateDovetailTenonCut(IParsedElement beamM, TenonFromDovetailMortiseDetail cI)
		{
			try{
				DovetailTenonType result = new DovetailTenonType();
				result.Name = "Dovetail Tenon";
				result.Shape = TenonShapeType.rounded;
				result.ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position, true);
				result.Process = BooleanType.yes;
				result.Orientation = cI.Orientation == VectorDirection.Negative ? OrientationType.start : OrientationType.end;
				result.StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
				result.StartY =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CrossMeas, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
				result.StartDepth =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Depth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
				result.Length =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLength, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
				result.Width =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Width, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
				result.Height =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Depth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
				result.LengthLimitedBottom = BooleanType.yes;
				result.LengthLimitedTop = BooleanType.yes;
				// The written cone angle is half of Cone. For example, a Cone of 30 degrees is
				// written as 15.
				result.ConeAngle =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Cone / 2d, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2);
				result.ConeAngleSpecified = true;
				result.Angle =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2);
				result.Rotation =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Rotation, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2);
				// The zero test is on the raw value before conversion. A zero rotation or bevel is
				// replaced by 90 rather than written as 0.
				if(cI.Rotation.IsDoublesEqual(0))
				{
					result.Rotation = 90;
				}
				result.Inclination =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2);
				if(cI.Bevel.IsDoublesEqual(0))
				{
					result.Inclination = 90;
				}

				return result;
			}catch {
			}
            
            return null;
		}

		/// <summary>
		/// Any shape not listed, including values added later, becomes round.
		/// </summary>
		private TenonShapeType ConvertToTenonShape(TenonShape cIShape)
		{
			switch(cIShape){
				case TenonShape.Radius:
					return TenonShapeType.radius;
				case TenonShape.Square:
					return TenonShapeType.square;
				case TenonShape.Rounded:
					return TenonShapeType.rounded;
				default:
					return TenonShapeType.round;
			}
		}

		/// <summary>
		/// Writes a ridge or valley cut starting at StartX 0. Each of the two cuts sets the
		/// inclination for its own face side. If both report the same side, the combined cut's
		/// angle overwrites the first.
		/// </summary>
		public RidgeValleyCutType CreateRidgeValleyCut(IParsedElement beamM, MachineOperation cI)
		{
			try{
				var result = new RidgeValleyCutType();
				result.Name = "Ridge or Valley Cut";
				result.ProcessingQuality = ProcessingQualityType.automatic;
				result.Process = BooleanType.yes;
				result.Priority = 0;
				result.Recess = RecessType.automatic;

				result.ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position);
				result.StartX = 0;
				result.StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
				result.StartDepth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DepthV, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);

				result.EndLimited = BooleanType.no;
				result.StartLimited = BooleanType.yes;
				
				SetHipRidgeCutSideAngle(result, cI.CutFaceSide, MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2));
				if(cI.CombinedCut != null)
				{
					SetHipRidgeCutSideAngle(result, cI.CombinedCut.CutFaceSide, MyUnit.ConvertFromApiWithRoundingSpecified(cI.CombinedCut.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2));
				}

				return result;
			}catch {
			}
            
            return null;
		}

		/// <summary>
		/// A Right face sets the opposite-side inclination. Every other PositionSide value sets the
		/// reference-side inclination.
		/// </summary>
		public void SetHipRidgeCutSideAngle(RidgeValleyCutType sawCut, PositionSide cutFaceSide, double angle)
		{
			if(cutFaceSide == PositionSide.Right)
			{
				sawCut.InclinationOppSide = angle;
			}
			else
			{
				sawCut.InclinationRefSide = angle;
			}
		}

		/// <summary>
		/// The inclination sign follows the face side. For example, an Angle of 30 on a non-Left
		/// face is written as -30. Unlike the rip cut, the depth here is limited.
		/// </summary>
		public LongitudinalCutType CreateLongitudinalCut(IParsedElement beamM, MachineOperation cI)
		{
			try{
				var result = new LongitudinalCutType();
				result.Name = "Longitudinal Cut";
				result.ProcessingQuality = ProcessingQualityType.automatic;
				result.Process = BooleanType.yes;
				result.Priority = 0;
				result.Recess = RecessType.automatic;

				result.ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position);
				result.StartX = 0;
				result.StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
				result.Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DepthV, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);

				result.EndLimited = BooleanType.no;
				result.StartLimited = BooleanType.yes;
				if(cI.CutFaceSide == PositionSide.Left)
				{
					result.Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2);
				}
				else
				{
					result.Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(-cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2);
				}
				result.DepthLimited = BooleanType.yes;

				return result;
			}catch {
			}
            
            return null;
		}

		/// <summary>
		/// Notch values use 1 decimal for lengths and 2 for angles. Both branches read the same
		/// angles; the one-sided branch also copies a zero edge angle from the other edge. For
		/// example, left 0 and right 45 become 45 on both edges.
		/// </summary>
		public HipValleyRafterNotchType CreateSlopingBirdsmouth(IParsedElement beamM, BirdMouthHipValley cI)
		{
			try{
				var result = new HipValleyRafterNotchType();
				result.Name = "Hip Rafter Notch";
				result.ProcessingQuality = ProcessingQualityType.automatic;
				result.Process = BooleanType.yes;
				result.Priority = 0;
				result.Recess = RecessType.automatic;

				result.ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position);
				result.StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1);
				result.StartY =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutCenterDistanceFromRightSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1);
				result.RafterNailHole = BooleanType.no;

				if(cI.OneSided == false)
				{
					result.AngleRefEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.AngleLeft, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2);
					result.AngleOppEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.AngleRight, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2);
				}
				else
				{
					result.AngleRefEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.AngleLeft, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2);
					result.AngleOppEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.AngleRight, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2);
					if(result.AngleRefEdge.IsDoublesEqual(0))
					{
						result.AngleRefEdge = result.AngleOppEdge;
					}
					if(result.AngleOppEdge.IsDoublesEqual(0))
					{
						result.AngleOppEdge = result.AngleRefEdge;
					}
				}

				result.Inclination =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2);

				result.StartDepth =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.RidgeHeight, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1);

				result.WidthCounterPartRefEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.PurlinLeft, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1);
				result.WidthCounterPartOppEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.PurlinRight, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1);
				return result;
			}catch {
			}
			return null;
		}

		/// <summary>
		/// Both edge angles are written as 180 minus the converted angle. For example, 60 becomes
		/// 120. The subtraction happens after rounding.
		/// </summary>
		public HipValleyRafterNotchType CreateValleyRafterBirdsmouth(IParsedElement beamM, BirdMouthHipValley cI)
		{
			try{
				return new HipValleyRafterNotchType
				{
					Name = "Valley Rafter Notch",
					ProcessingQuality = ProcessingQualityType.automatic,
					Process = BooleanType.yes,
					Priority = 0,
					Recess = RecessType.automatic,

					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					StartX =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1),
					StartY =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutCenterDistanceFromRightSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1),
					RafterNailHole = BooleanType.no,

					AngleRefEdge =  180 - MyUnit.ConvertFromApiWithRoundingSpecified(cI.AngleLeft, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					AngleOppEdge =  180 - MyUnit.ConvertFromApiWithRoundingSpecified(cI.AngleRight, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Inclination =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),

					StartDepth =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.RidgeHeight, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1),

					WidthCounterPartRefEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.PurlinLeft, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1),
					WidthCounterPartOppEdge =  MyUnit.ConvertFromApiWithRoundingSpecified(cI.PurlinRight, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1)
				};
		    }catch {
			}
            
            return null;
		}

		/// <summary>
		/// The plain CLT type is named "Dovetail Mortise" and the spiked type "Dovetail Mortise
		/// Front". StartY comes from CrossMeas, and the full Cone is written without halving,
		/// unlike CreateDovetailMortise.
		/// </summary>
		private ProcessingBaseType CreateDovetailMortiseCLT(IParsedElement parsedElement, DovetailMortise cI)
		{
			try{
				return new DovetailMortiseType{
					Name = cI.Type == CutType.DovetailMortiseCltPanel ? "Dovetail Mortise" : "Dovetail Mortise Front",
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					Process = BooleanType.yes,
					StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CrossMeas, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Length = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLength, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Width = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),

					Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Rotation, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),

					ConeAngle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Cone, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
		    		ConeAngleSpecified = true,

					ShapeRadius = 0,
					Shape = TenonShapeType.square,
					LengthLimitedBottom = BooleanType.no,
					LimitationTop = LimitationTopType.unlimited,
				};
		    }catch {
			}
            
            return null;
		}

		/// <summary>
		/// StartY comes from DistanceFromReferenceSide, and the cone is halved as in the dovetail
		/// tenon. Only a Square shape stays square; every other shape is written as rounded.
		/// </summary>
		private ProcessingBaseType CreateDovetailMortise(IParsedElement parsedElement, DovetailMortise cI)
		{
			try{
				return new DovetailMortiseType{
					Name = "Dovetail Mortise",
					ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
					Process = BooleanType.yes,
					StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Length = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLength, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Width = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),

					Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
					Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Rotation, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),

					ConeAngle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Cone / 2d, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
		    		ConeAngleSpecified = true,

					ShapeRadius = 0,
					Shape = cI.Shape == TenonShape.Square ? TenonShapeType.square : TenonShapeType.rounded,
					LengthLimitedBottom = BooleanType.no,
					LimitationTop = LimitationTopType.unlimited,
					StartDepth = 0,
					StartOffset = 0,
					EndOffset = 0
				};
		    }catch {
			}
            
            return null;
		}

        /// <summary>
        /// Builds a contour frame from the element's Left, Right and Top planes, the cut's
        /// RightSidePlane and the profile's Front and Back planes. It then expresses the contour
        /// loop in that frame. The contour depth is written as 0 and bounded. An empty or failing
        /// contour returns null.
        /// </summary>
        private ProcessingBaseType CreateSimpleFreeContourCut(IParsedElement parsedElement, FreeContourCut ci)
		{
			try{
				var bp = new BoundingPlanes(parsedElement.BP.Left, parsedElement.BP.Right, parsedElement.BP.Top, ci.RightSidePlane, ci.ProfileContour.BP.Front, ci.ProfileContour.BP.Back);
                SimpleContourType sContour = CreateSimpleContourType(bp, ci.ProfileContour.ContourLoop);

                if (sContour != null)
                {
                    FreeContourType freeContour = new FreeContourType
                    {
                        Name = "Free Contour",
                        ReferencePlaneID = BtlxFormat.GetRederenceSide(ci.Position),
                        Process = BooleanType.yes,
                    };

                    FreeContourTypeContour ft = new FreeContourTypeContour();
                    ft.Depth =  MyUnit.ConvertFromApiWithRoundingSpecified(0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
                    ft.DepthBounded = BooleanType.yes;
                    ft.StartPoint = sContour.StartPoint;
                    ft.Items = sContour.Items;
                    freeContour.Item = ft;

                    return freeContour;
                }
			}catch (Exception e) {
			}
            
			return null;
        }

        /// <summary>
        /// When the cut has no BP, one is built from its X, Z and Y distance planes as Left, Front
        /// and Bottom. These are the only planes RecalculatePointBySheat reads. The new BP is
        /// stored back on the cut. A through-going cut sets CounterSink.
        /// </summary>
        private ProcessingBaseType CreateSimpleFreeContourCut(IParsedElement parsedElement, ProfileContourCut ci)
		{
			try{
				if(ci.BP == null)
				{
					ci.BP = new BoundingPlanes(){Left = ci.XDistancePlane, Front = ci.ZDistancePlane, Bottom = ci.YDistancePlane};
				}

                SimpleContourType sContour = CreateSimpleContourType(ci.BP, ci.ProfileCurves);
                
                if (sContour != null)
                {
                    FreeContourType freeContour = new FreeContourType
                    {
                        Name = "Free Contour",
                        ReferencePlaneID = BtlxFormat.GetRederenceSide(ci.Position),
                        Process = BooleanType.yes,
                    };
					freeContour.CounterSink = ci.GoesThrough ? BooleanType.yes : BooleanType.no;

                    FreeContourTypeContour ft = new FreeContourTypeContour();
                    ft.Depth =  MyUnit.ConvertFromApiWithRoundingSpecified(ci.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
                    ft.DepthBounded = BooleanType.yes;
                    ft.StartPoint = sContour.StartPoint;
                    ft.Items = sContour.Items;
                    freeContour.Item = ft;

                    return freeContour;
                }
			}catch (Exception e) {
			}
            
			return null;
        }
		

        /// <summary>
        /// Writes a chain of curves as a start point followed by line and arc segments. The list
        /// must hold at least one curve, or indexing throws; both callers catch that. Every point
        /// is written with the model's Y and Z swapped.
        /// </summary>
        public SimpleContourType CreateSimpleContourType(BoundingPlanes parsedElementBp, List<Curve> contourCurves)
        {
            SimpleContourType bType = new SimpleContourType();

            var startP = RecalculatePointBySheat(parsedElementBp, contourCurves[0].EndPoint(0));
            bType.StartPoint = new PointType
            {
                X = startP.X,
                Y = startP.Z,
                Z = startP.Y,
            };

            var curveItems = new List<LineType>();
            var lastPoint =  contourCurves[0].EndPoint(0);
            for(int curveIndex = 0; curveIndex < contourCurves.Count; curveIndex++)
            {
                var curve = contourCurves[curveIndex];
                // Reverses a curve whose end meets the previous end, so the chain stays
                // head-to-tail. For example, A from P0 to P1 followed by B from P2 to P1 turns B
                // into P1 to P2. A curve touching the chain at neither end is used as it is.
                if (curve.EndPoint(1).AreEqual(lastPoint))
                {
                    curve = curve.CreateReversed();
                }
                lastPoint = curve.EndPoint(1);
                
                // An arc is written by its midpoint and end point. Any other curve type is written
                // as a straight line to its end point.
                if (curve is Arc arc) 
                {
                    var arcType = new ArcType();
                    var arcMiddlePoint = RecalculatePointBySheat(parsedElementBp, arc.MiddlePoint());

                    arcType.PointOnArc = new PointType
                    {
                        X = arcMiddlePoint.X,
                        Y = arcMiddlePoint.Z,
                        Z = arcMiddlePoint.Y,
                    };

                    var hdcPoint = RecalculatePointBySheat(parsedElementBp, arc.EndPoint(1));
                    arcType.EndPoint = new PointType
                    {
                        X = hdcPoint.X,
                        Y = hdcPoint.Z,
                        Z = hdcPoint.Y,
                    };

                    curveItems.Add(arcType);
                }
                else
                {
                    var lineType = new LineType();

                    var hdcPoint = RecalculatePointBySheat(parsedElementBp, curve.EndPoint(1));
                    lineType.EndPoint = new PointType
                    {
                        X = hdcPoint.X,
                        Y = hdcPoint.Z,
                        Z = hdcPoint.Y,
                    };
                    
                    curveItems.Add(lineType);
                }
            }

            bType.Items = curveItems;

            return bType;
        }

        private SimpleScarfType CreateSimpleScarfCut(IParsedElement parsedElement, SimpleScarf ci)
		{
			try{
				return new SimpleScarfType {
					Name = "Simple Scarf",
					ReferencePlaneID = BtlxFormat.GetRederenceSide(ci.Position),
					Process = BooleanType.yes,
					Orientation = ci.Orientation == VectorDirection.Negative ? OrientationType.start : OrientationType.end,
					StartX = MyUnit.ConvertFromApiWithRoundingSpecified(ci.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					Length = MyUnit.ConvertFromApiWithRoundingSpecified(ci.Length, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					DepthRefSide = MyUnit.ConvertFromApiWithRoundingSpecified(ci.DepthAtReferenceEdge, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					DepthOppSide = MyUnit.ConvertFromApiWithRoundingSpecified(ci.DepthAtOpositeReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					NumDrillHole = 0,
					DrillHoleDiam1 = MyUnit.ConvertFromApiWithRoundingSpecified(ci.DrillingDiameter1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
					DrillHoleDiam2 = MyUnit.ConvertFromApiWithRoundingSpecified(ci.DrillingDiameter2, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
				};
			}catch (Exception e) {
			}

			return null;
		}

		/// <summary>
		/// Expresses the point relative to the Left, Front and Bottom planes only, then converts
		/// each coordinate to millimetres at 9 decimals.
		/// </summary>
		private XYZ RecalculatePointBySheat(BoundingPlanes sheatBp, XYZ p)
		{
			var curverFixOldPlanes = ModelParsingUtils.RecalculatePointByPlanes(_docH.Doc, p, sheatBp.Left, sheatBp.Front, sheatBp.Bottom, -1, -1, -1, true);
			return new XYZ(MyUnit.ConvertFromApiWithRoundingSpecified(curverFixOldPlanes.X, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
			               MyUnit.ConvertFromApiWithRoundingSpecified(curverFixOldPlanes.Y, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
			               MyUnit.ConvertFromApiWithRoundingSpecified(curverFixOldPlanes.Z, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9));
		}

		/// <summary>
		/// A Default position at StartX 0 becomes Start. A Start position whose StartX equals the
		/// Left-to-Right distance of the BP becomes Default. Any exception leaves the label
		/// unchanged.
		/// </summary>
		private void CorrectHorizontalAllignment(IParsedBeam parsedBeam, TextType textLabel)
		{
			try{
				if(textLabel.HorizontalPosition == BtlMarkingHorizontalPosition.Default && textLabel.StartX.IsDoublesEqual(0))
				{
					textLabel.HorizontalPosition = BtlMarkingHorizontalPosition.Start;
				}
				else if(textLabel.HorizontalPosition == BtlMarkingHorizontalPosition.Start && textLabel.StartX.IsDoublesEqual(parsedBeam.BP.Left.DistanceTo(parsedBeam.BP.Right)))
				{
					textLabel.HorizontalPosition = BtlMarkingHorizontalPosition.Default;
				}
			}catch{
			}
		}

		/// <summary>
		/// Sets QuadrangleTextHeight to the width between the two planes flanking the label's
		/// reference face. Nothing changes when the id maps to no face or either flanking plane is
		/// missing.
		/// </summary>
		private void AssignQuadrangleValue(IParsedBeam parsedBeam, TextType textLabel)
		{
			try{
				var pPlane = GetTextReferenceSidePlane(parsedBeam, textLabel.ReferencePlaneID);
				if(pPlane != null)
				{
					Plane leftSidePlane = null , rightSidePlane = null;
					parsedBeam.BP.FindLeftRightSidePlanesForCutPossition(pPlane, out leftSidePlane, out rightSidePlane);
					if( leftSidePlane != null && rightSidePlane != null)
					{
						var width = leftSidePlane.DistanceTo(rightSidePlane);
						
						textLabel.QuadrangleTextHeight = MyUnit.ConvertFromApiWithRoundingSpecified(width, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
					}
				}
			}catch{
			}
		}

		/// <summary>
		/// Reads a StartX property by reflection from any processing object. It returns 0 when the
		/// property is absent, the object is null or the value is not a double.
		/// </summary>
		public double GetLenghtMeas(object x)
		{
			try{
				var p = x.GetType().GetProperty("StartX");
				if(p != null)
				{
					return (double)p.GetValue(x);
				}
			}catch{}

			return 0;
		}

		/// <summary>
		/// Marks each hosted detail on the host beam face it sits on. The detail's Left and Right
		/// planes are intersected with that face, and the lines are bounded by the side planes. The
		/// entries carry only a marking, with no label or position lines. One try wraps the whole
		/// loop, so an exception returns the entries collected before it.
		/// </summary>
		public List<MarkingAndPositionLines> AddDetailsPositionMarkings(IParsedBeamWithCuts analyzedBeam, IParsedHost parsedHost)
		{
			var result = new List<MarkingAndPositionLines>();	
			try{
				foreach(var wDetail in analyzedBeam.HostedDetails)
				{
					var fInstnce = wDetail.ParsedBeam.E as FamilyInstance;
					if(fInstnce != null && fInstnce.HostFace != null)
					{
						var face = fInstnce.HostFace.GetFaceFromReference(fInstnce.Document);
						if(face != null)
						{
							var faceNormal = face.GetNormal();

							if(faceNormal != null)
							{

								// The face the detail is hosted on is found by matching its normal
								// to a BP face. Details on no matching face are skipped.
								var faceSide = analyzedBeam.ParsedBeam.BP.FindPositionByNormal(faceNormal); 
								if(faceSide != CutPosition.Default)
								{
									var hostPlane = analyzedBeam.ParsedBeam.BP.GetBoundingPlaneByPosition(faceSide);

									if(hostPlane != null)
									{
										Plane leftSidePlane = null , rightSidePlane = null;
										analyzedBeam.ParsedBeam.BP.FindLeftRightSidePlanesForCutPossition(faceSide, out leftSidePlane, out rightSidePlane);
										if( leftSidePlane != null && rightSidePlane != null)
										{	
											// The detail's own side planes are preferred, and the
											// host's side planes are used where the detail has
											// none with that normal.
											var leftSidePlaneDetail = wDetail.ParsedBeam.BP.FindPlaneByNormal(leftSidePlane.Normal, false) ?? leftSidePlane;
											var rightSidePlaneDetail = wDetail.ParsedBeam.BP.FindPlaneByNormal(rightSidePlane.Normal, false)  ?? rightSidePlane;

											// These lines are where the detail's left and right
											// faces meet the host face; each is then cut to a
											// segment by the two side planes.
											var altLeftDostLine = wDetail.ParsedBeam.BP.Left.Intersect(hostPlane);
											var altRightDostLine = wDetail.ParsedBeam.BP.Right.Intersect(hostPlane);

											if(altLeftDostLine != null && altRightDostLine != null)
											{
												var leftPointSp = leftSidePlaneDetail.Intersect(altLeftDostLine, true);
												var leftPointEp = rightSidePlaneDetail.Intersect(altLeftDostLine, true);
												var popsObdorLeft = leftPointSp.NewLine(leftPointEp, true);

												var rightPointSp = leftSidePlaneDetail.Intersect(altRightDostLine, true);
												var rightPointEp = rightSidePlaneDetail.Intersect(altRightDostLine, true);
												var popsObdorRight = rightPointSp.NewLine(rightPointEp, true);

												var popsObdor = new List<Curve>{popsObdorLeft, popsObdorRight};
												// Ordered along the host's Right normal, so StartX
												// is taken from the first boundary line.
												popsObdor = CurveExtensions.OrderCurvesByDirection(popsObdor, analyzedBeam.ParsedBeam.BP.Right.Normal, false);

												var marking = new MarkingType{
													ReferencePlaneID = BtlxFormat.GetRederenceSide(faceSide),
													Name = "MARKING",
													StartX =  MyUnit.ConvertFromApiWithRounding(CutParsingHelperUtils.DistanceFromStart(popsObdor.FirstOrDefault(), analyzedBeam.ParsedBeam.BP), DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, true, true),
													StartY =  MyUnit.ConvertFromApiWithRounding(PointExtensions.DistanceTo(leftPointEp, rightSidePlane, false, 1, -1), DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, true, true),
													Angle = 90,
													Length =  MyUnit.ConvertFromApiWithRounding(leftPointSp.DistanceTo(leftPointEp), DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, true, true),
													LengthLimited = BooleanType.no
												};

												// Width is the spacing between the detail's left and
												// right boundary lines, which is the detail's
												// footprint along the beam.
												var width = popsObdor.FirstOrDefault().GetDistanceBetweenParallelLines(popsObdor.LastOrDefault());
												marking.Width =  MyUnit.ConvertFromApiWithRounding(width, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, true, true);
												marking.ProcessingQuality = ProcessingQualityType.automatic;

												var markAndPositionLines = new MarkingAndPositionLines(marking, null, null);
												result.Add(markAndPositionLines);
											}
										}
									}
								}
							}
						}
					}
				}
			}catch(Exception e){}

			return result;
		}
	}
}
