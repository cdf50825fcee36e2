/*
 * Turns one parsed sheathing panel of a layered frame into a BTLx part record. The record holds
 * its identifiers, one transformation placing it in the frame, its dimensions in millimetres, an
 * outline with optional apertures, and its processings. Provide unpacks the arguments and hands
 * them to CreateSheatingPart. Contour, cut and label-marking conversion go to the injected
 * BtlxCutsManager. Unit conversion uses the current project document held by the
 * DocumentContainer. The result is null when the sheat is not a ParsedSheat, has no contour loop,
 * or any step throws.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Automation.Peers;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CompoundStructureExtensions;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.Geometry.Extensions;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Utilities;

using Autodesk.Revit.DB;

using BTLxXml;
using PartType = BTLxXml.PartType;

using Path = System.IO.Path;
using File = System.IO.File;
using XYZ = Autodesk.Revit.DB.XYZ;
namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btlx
{
	/// <summary>
	/// Builds BTLx PartType entries for sheathing. The instance keeps only the two injected
	/// collaborators, so each call works on its own arguments.
	/// </summary>
	public class SheatingAsPartProvider : ISheatingAsPartProvider
	{
		/// <summary>
		/// Its CurrentProjectDocument is passed to every length conversion below.
		/// </summary>
		private DocumentContainer _docH;
		/// <summary>
		/// Turns contour loops and cuts into BTLx types and supplies panel label markings.
		/// </summary>
		private BtlxCutsManager _btlxCutsManager;

		public SheatingAsPartProvider(DocumentContainer docH, BtlxCutsManager btlxCutsManager)
		{
			_docH = docH;
			_btlxCutsManager = btlxCutsManager;

		}

		/// <summary>
		/// Interface entry point. It passes the frame, layer and sheat on unchanged, so a null
		/// result means the same here as in CreateSheatingPart.
		/// </summary>
		public PartType Provide(SheatingAsPartProviderArgs item)
		{
			return CreateSheatingPart(item.Frame, item.Layer, item.Sheat);
		}

		/// <summary>
		/// Fills a new PartType step by step. If any step throws, the exception is swallowed and
		/// null is returned instead of a half-built part.
		/// </summary>
		private PartType CreateSheatingPart(IParsedHost parsedHost, IParsedLayer layer, IParsedSheat parsedSheat)
		{
			try
			{
				var ps =parsedSheat as ParsedSheat;
				// Only a sheat that casts to ParsedSheat and has a non-empty outer contour loop is
				// exported. Anything else falls through to the null return.
				if (!CollectionUtils.IsNullOrEmptyIList(ps?.ProfileContour?.ContourLoop))
				{

					PartType part = new PartType();

					part.ParsedSheat = ps;
					part.CornerPoints = ps.CornerPoints;

					// UID, ElementNumber and SingleMemberNumber all come from the same
					// part-number-or-id lookup, in integer or text form.
					part.UID = ps.BeamCNCPartNumberOrIdInteger();
					part.ElementNumber = ps.BeamCNCPartNumberOrId();
					part.Layer = layer.LayerIndex;
					part.AssemblyNumber = "";
					part.Storey = "";
					part.Group = "";
					part.StoreyType = BtlxFormat.DefineElementStoreyType(parsedHost.Frame.HostElement);
					part.ModuleNumber = "";
					part.Package = "";
					part.Material = "";
					part.TimberGrade = "";
					part.QualityGrade = "";
					part.SingleMemberNumber = (uint) ps.BeamCNCPartNumberOrIdInteger();
					part.Designation = ps.BeamCNCPartNameOrId();

					//position
					part.Transformations = new ComponentTypeTransformations();
					part.Transformations.Transformation = new List<ReferenceType>();
					part.Transformations.Transformation.Add(new ReferenceType());
					// Each call creates a fresh braced, upper-case GUID, so exporting the same
					// sheat twice gives different transformation ids.
					part.Transformations.Transformation[0].GUID = "{" + System.Guid.NewGuid().ToString().ToUpper() + "}";
					part.Transformations.Transformation[0].Position = new CoordinateSystemType();
					part.Transformations.Transformation[0].Position.ReferencePoint = new CoordinateType();
					// The reference point is the sheat's bottom-left corner relative to the frame,
					// converted from Revit internal length units to rounded millimetres.
					part.Transformations.Transformation[0].Position.ReferencePoint.X = 	UnitUtilities.MyUnit.ConvertFromApiWithRounding(ps.CornerPoints.BLPbyFrameBP.X,DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, true, true);
					part.Transformations.Transformation[0].Position.ReferencePoint.Y = UnitUtilities.MyUnit.ConvertFromApiWithRounding(ps.CornerPoints.BLPbyFrameBP.Y, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, true, true);
					part.Transformations.Transformation[0].Position.ReferencePoint.Z = 	UnitUtilities.MyUnit.ConvertFromApiWithRounding(ps.CornerPoints.BLPbyFrameBP.Z, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, true, true);


					
					// The part's local X and Y axes are the Right and FenceSide face normals. They
					// are rotated by the host's transform into the export axes and normalised.
					var v1 = parsedHost.RotationToXYZTransform.OfVector(ps.BP.Right.Normal).Normalize();
					var v2 = parsedHost.RotationToXYZTransform.OfVector(ps.BP.FenceSide.Normal).Normalize(); ;
					// For a View host, the point and axes computed above are overwritten. The part
					// sits at the origin with the world X and Y axes.
					if (parsedHost.Frame.HostElement is View)
					{
						part.Transformations.Transformation[0].Position.ReferencePoint.X = UnitUtilities.MyUnit.ConvertFromApiWithRounding(0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, true, true);
						part.Transformations.Transformation[0].Position.ReferencePoint.Y = UnitUtilities.MyUnit.ConvertFromApiWithRounding(0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, true, true);
						part.Transformations.Transformation[0].Position.ReferencePoint.Z = UnitUtilities.MyUnit.ConvertFromApiWithRounding(0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, true, true);
						v1 = XYZ.BasisX;
						v2 = XYZ.BasisY;
					}

					part.Transformations.Transformation[0].Position.XVector = new CoordinateType();
					part.Transformations.Transformation[0].Position.XVector.X = v1.X;
					part.Transformations.Transformation[0].Position.XVector.Y = v1.Y;
					part.Transformations.Transformation[0].Position.XVector.Z = v1.Z;
					part.Transformations.Transformation[0].Position.YVector = new CoordinateType();
					part.Transformations.Transformation[0].Position.YVector.X = v2.X;
					part.Transformations.Transformation[0].Position.YVector.Y = v2.Y;
					part.Transformations.Transformation[0].Position.YVector.Z = v2.Z;



					// The dimensions are the solid-based length, width and height, not values
					// taken from the corner points, and each is converted to millimetres.
					var len = parsedSheat.L_by_Solids;
					var wide = parsedSheat.W_by_Solids;
					var height = parsedSheat.H_by_Solids;

					part.Length = UnitUtilities.MyUnit.ConvertFromApiWithRounding(len, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, true, true);
					part.Width = UnitUtilities.MyUnit.ConvertFromApiWithRounding(wide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, true, true);
					part.Height = UnitUtilities.MyUnit.ConvertFromApiWithRounding(height, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, true, true);
					part.ProcessingQuality = ProcessingQualityType.automatic;
					part.ProcessingQualitySpecified = true;

					part.Outlines = new ComponentTypeOutlines();
					var outline = new ComponentTypeOutlinesOutline();
					outline.ReferencePlaneID = 4;//0-mildle, 4 -либо left либо right
					outline.Process = BooleanType.yes;
					var loop =  ps.ProfileContour.ContourLoopStartingFromLeftSide;
					// The outer loop always starts from the left side. The configured outline
					// direction only picks the clockwise or counterclockwise variant.
					if (parsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.FrameOutlineDirection == OutlineDir.Counterclockwise)
					{
						loop = ps.ProfileContour.ContourLoopStartingFromLeftSideCounterclockwise;
					}

					outline.Item = _btlxCutsManager.CreateSimpleContourType(ps.BP, loop);

					//Apertures
					if (!CollectionUtils.IsNullOrEmptyIList(ps.ProfileContour.InnerClosedLoops))
					{
						outline.Apertures = new OutlineTypeApertures();
						var apclosedloops = new List<BaseContourType>();
						// In counterclockwise mode, each inner loop has its order reversed and is
						// then passed through RevereseCurves(false), so holes follow the same
						// direction as the outer contour.
						foreach (var innesrLoop in ps.ProfileContour.InnerClosedLoops)
						{
							var loop2 = innesrLoop;
							if (parsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.FrameOutlineDirection == OutlineDir.Counterclockwise)
							{
								loop2.Reverse();
								loop2 = loop2.RevereseCurves(false);
							}

							var bb = new BaseContourType();
							bb.Process = BooleanType.yes;
							bb.Item = _btlxCutsManager.CreateSimpleContourType(ps.BP, loop2);
							apclosedloops.Add(bb);
						}

						outline.Apertures.Aperture = apclosedloops;
					}

					// Exactly one outline is written per part. All inner loops go into it as
					// apertures.
					part.Outlines.Outline = new List<ComponentTypeOutlinesOutline>() {outline};

					part.Processings = new ComponentTypeProcessings();
					var processingList = new List<ProcessingBaseType>();
					if (!CollectionUtils.IsNullOrEmptyIList(parsedSheat.Cuts))
					{
						// The cuts are sorted by DistanceFromStart1 and written back onto the
						// sheat, so processings come out in ascending distance and later readers
						// of Cuts see the sorted list.
						parsedSheat.Cuts = parsedSheat.Cuts.OrderBy(x => x.DistanceFromStart1).ToList();

						foreach (var cut in parsedSheat.Cuts)
						{
							// A cut the manager cannot convert returns null and is dropped.
							// Converted ones keep a link to their source cut.
							var processingBaseType = _btlxCutsManager.CalculateCut(parsedSheat, cut);
							if (processingBaseType != null)
							{
								processingBaseType.ProcessedCut = cut;
								processingList.Add(processingBaseType);
							}
						}
					}

					// Label markings are appended after all cuts, and null entries in the returned
					// list are skipped.
					var labelMarkings = _btlxCutsManager.CreateCltPanelLabelMarking(parsedSheat, parsedHost.Frame.FrameAnalyzerConfig);
					if (!CollectionUtils.IsNullOrEmptyIList(labelMarkings))
					{
						foreach (var labelMarking in labelMarkings)
						{
							if (labelMarking != null)
							{
								processingList.Add(labelMarking);
							}
						}
					}

					part.Processings.Items = processingList;
					return part;
				}

			}
			catch (System.Exception) { }
			// This is reached both when the guard at the top fails and when an exception is
			// caught.
			return null;
		}

	}
}
