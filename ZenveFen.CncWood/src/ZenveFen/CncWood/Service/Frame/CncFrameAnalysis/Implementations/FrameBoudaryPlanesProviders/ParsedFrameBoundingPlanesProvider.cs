/*
 * Works out a frame's six bounding planes and four corner points, choosing the method by the kind
 * of host element. Views, and family instances when the saw type is SAW, get fixed axis-aligned
 * planes through the origin. Otherwise the frame vectors may first be rotated per the export
 * config, and a layer is chosen. Planes then come from a beam parser for family instances and
 * direct shapes, from the layer's family instances for trusses, or from the layer's elements
 * between PI and PE, optionally through the injected flip provider. A frame without vectors yields
 * null.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Common.ValueProviders;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Utils;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Geometry; 
using ZenveFen.Geometry.Extensions;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.Utils;
namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders
{
	public class ParsedFrameBoundingPlanesProvider : IParsedFrameBoundingPlanesProvider
	{
		#region Private and protected fields..................................................
		private DocumentContainer _docH;

		private FrameAnalyzerConfiguration _frameAnalyzerConfig;

		/// <summary>
		/// When true, Front and Back are moved along their own normals by half the difference
		/// between the whole frame thickness and the layer's PI-to-PE distance.
		/// </summary>
		private bool _calculateThicnessByAllLAyers;

		private bool _correctFrontAndBackDirections;
		private HostType _hostType;

		/// <summary>
		/// Optional. When it is null, or ExportFlipped is off, the planes are always computed here
		/// without flipping.
		/// </summary>
		private ICncFrameBoundaryFlipProvider _cncFrameBoundaryFliperWup;

		#endregion


		#region Properties....................................................................
		#endregion


		#region Construction and initializaion................................................
		public ParsedFrameBoundingPlanesProvider(DocumentContainer docH, FrameAnalyzerConfiguration frameAnalyzerConfig, ICncFrameBoundaryFlipProvider cncFrameBoundaryFliper, bool calculateThicnessByAllLAyers, bool correctFrontAndBackDirections, HostType hostType)
		{
			_docH = docH;
			_frameAnalyzerConfig = frameAnalyzerConfig;
			_calculateThicnessByAllLAyers = calculateThicnessByAllLAyers;
			_correctFrontAndBackDirections = correctFrontAndBackDirections;
			_hostType = hostType;
			_cncFrameBoundaryFliperWup = cncFrameBoundaryFliper;
		}
		#endregion


		#region Methods.......................................................................
		public BoundingPlanes Provide(CncFrame frame)
		{
			// Fixed planes: left and right along -X and +X, back and front along +Y and -Y, and
			// bottom and top both the XY plane with a +Z normal. All four corners are at the
			// origin.
			if ((frame.HostElement is View) || ((frame.HostElement is FamilyInstance) && Core.SawType == CncType.SAW))
			{
				var boundingPlane = new BoundingPlanes(
								PlaneUtils.NewPlane(XYZ.BasisX.Negate(), XYZ.Zero), 						/* left Plane*/
								PlaneUtils.NewPlane(XYZ.BasisX, XYZ.Zero),													/* right Plane*/
								PlaneUtils.NewPlane(XYZ.BasisY, XYZ.Zero),													/* back Plane*/
								PlaneUtils.NewPlane(XYZ.BasisY.Negate(), XYZ.Zero),								/* front Plane*/
								PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero),													/* bottom Plane*/
								PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero));													/* top Plane*/
				boundingPlane.BLP = XYZ.Zero;
				boundingPlane.TLP = XYZ.Zero;
				boundingPlane.TRP = XYZ.Zero;
				boundingPlane.BRP = XYZ.Zero;
				return boundingPlane;
			}

			// If both rotation flags are set, the 90-degree step runs before the 180-degree step.
			if (frame.FrameVectors == null) return null;
			if (_frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportRotated90Clocwise)
			{
				ModelParsingUtils.SwapTopWithSideAndNegate(frame.FrameVectors);
			}
			if (_frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportRotated180Clockwise)
			{
				ModelParsingUtils.NegateTopAndSide(frame.FrameVectors);
			}

			// Uses the same layer fallback as the flip providers. frameLayer may stay null, and
			// only the truss null-check and the final branch guard against that.
			var frameLayer = frame.Layers.Find(x => x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
			if (frameLayer == null)
			{
				if (_hostType == HostType.HostSheetingPanel || _hostType == HostType.HostPanelingPanel)
					frameLayer = frame.Layers.Find(x =>  !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
				else
				{
					frameLayer = frame.Layers.Find(x => x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.ExcludedLayerElements));
					if (frameLayer == null)
						frameLayer = frame.Layers.Find(x => x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerPartsWithExcluded));
				}
			}
			// flipped stays true unless the flip provider supplied the planes. In that case the
			// provider's own corner points are kept and not overwritten below.
			var flipped = true;
			List<XYZ> cornerPoints = null;
			BoundingPlanes boundingPlanes = null;
			if ((frame.HostElement is FamilyInstance) || (frame.HostElement is DirectShape))
			{
				// Family instances and direct shapes are parsed as beams with the identity
				// transform. Their corners are taken where the planes meet the Bottom plane, not a
				// layer plane.
				var bp = new BeamParserOnlyBoundigPlanesProvider().Construct(null).Parse(frame.HostElement, Transform.Identity);
				boundingPlanes = bp.BP;
				cornerPoints = boundingPlanes.GetCornerPointsOfPlanesIntersectingPlane(bp.BP.Bottom);
			}
			else if (frame.HostElement is Autodesk.Revit.DB.Structure.Truss)
			{
				if (!CollectionUtils.IsNullOrEmptyIList(frameLayer?.LayerElements))
				{
					// For trusses, the layer's PI and PE are overwritten with the computed Front
					// and Back, so later readers of this layer see the truss planes. A layer with
					// no elements leaves boundingPlanes null.
					boundingPlanes = ElementsBoundaryByFrameVectorsUtils.DefineBoundingPlanesByMainFrame(frameLayer.LayerElements.Cast<FamilyInstance>().ToList(),
									frame.FrameVectors);
											frameLayer.PI = boundingPlanes.Front;
											frameLayer.PE = boundingPlanes.Back;
					cornerPoints = boundingPlanes.GetCornerPointsOfPlanesIntersectingPlane(frameLayer.PI);
				}
			}
			else

				if (frameLayer != null)
			{
				var layerElements = frameLayer.LayerMainElements;
				if (CollectionUtils.IsNullOrEmptyIList(layerElements))
				{
					layerElements = frameLayer.ExcludedLayerElements;
					if (CollectionUtils.IsNullOrEmptyIList(layerElements) && !CollectionUtils.IsNullOrEmptyIList(frameLayer.LayerPartsWithExcluded))
						layerElements = frameLayer.LayerPartsWithExcluded.Cast<Element>().ToList();		// Parts
				}
				if (!CollectionUtils.IsNullOrEmptyIList(layerElements))
				{
					// The flip provider is used only for walls, floors and roofs when
					// ExportFlipped is set. Other hosts fall through to the unflipped path.
					if (_cncFrameBoundaryFliperWup != null && _frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped)
					{
						if (frame.HostElement is Wall || frame.HostElement is Autodesk.Revit.DB.Floor || frame.HostElement is RoofBase)
						{
							boundingPlanes = _cncFrameBoundaryFliperWup.Provide(frame);
							flipped = false;
						}
					}
					if (flipped)
					{
						boundingPlanes = ModelParsingUtils.DefineBoundingPlanesByMainFrame(layerElements, frameLayer.PI, frameLayer.PE,
									frame.FrameVectors,
							_correctFrontAndBackDirections);


							if (_calculateThicnessByAllLAyers)
							{
								// Example: a total thickness of 200 and a PI-to-PE distance of 120
								// give d = 40, so Front and Back each move 40 along their normals.
								var d = (frame.CalculateThickness() - frameLayer.PI.DistanceTo(frameLayer.PE)) / 2;
								boundingPlanes.Back = PlaneUtils.NewPlane(boundingPlanes.Back.Normal, boundingPlanes.Back.Origin + boundingPlanes.Back.Normal * d);
								boundingPlanes.Front = PlaneUtils.NewPlane(boundingPlanes.Front.Normal, boundingPlanes.Front.Origin + boundingPlanes.Front.Normal * d);
							}
							cornerPoints = boundingPlanes.GetCornerPointsOfPlanesIntersectingPlane(frameLayer.PI);
					}
				}


			}
			// Corners are applied only on paths that produced them. An empty corner list leaves
			// the planes without corner points, and a null boundingPlanes is returned as null.
			if (flipped && !CollectionUtils.IsNullOrEmptyIList(cornerPoints))
			{
				boundingPlanes.BLP = cornerPoints[0];
				boundingPlanes.TLP = cornerPoints[1];
				boundingPlanes.TRP = cornerPoints[2];
				boundingPlanes.BRP = cornerPoints[3];
			}
			return boundingPlanes;
		}
		#endregion
	}
}
