/*
 * Builds bounding planes for a frame seen from its opposite side, and stores the flipped vectors
 * on the frame. Provide turns the frame vectors, picks a layer and falls back through its main,
 * excluded and part elements. It then asks ModelParsingUtils for bounding planes between the
 * layer's PE and PI planes, and takes the four corner points where those planes meet PE.
 * Frame.FrameVectors is replaced only after the planes and corners are computed.
 */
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
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders
{
	public class CncFrameBoundaryFliperBvxCltPanels : ICncFrameBoundaryFlipProvider
	{
		#region Private and protected fields..................................................
		private HostType _hostType;

		private DocumentContainer _docH;
		#endregion


		#region Properties....................................................................
		#endregion


		#region Construction and initializaion................................................
		public CncFrameBoundaryFliperBvxCltPanels(DocumentContainer docH, HostType hostType)
		{
			_docH = docH;
			_hostType = hostType;
		}
		#endregion


		#region Methods.......................................................................
		public BoundingPlanes Provide(CncFrame frame)
		{
			// Negating two of three orthogonal axes is a half turn about the third. For example,
			// (X, Y, Z) becomes (-X, -Y, Z), so bottom-to-top is kept.
			var fv = new FrameVectors(new FrameVectorBase()
			{
				LeftToRight = frame.FrameVectors.LeftToRight.Negate(),
				Normal = frame.FrameVectors.Normal.Negate(),
				BottomToTop = frame.FrameVectors.BottomToTop
			});
			fv.Fliped = true;

			var frameLayer = frame.Layers.Find(x => x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
			// Fallback order: host sheeting and paneling panels take any layer with main elements; other
			// hosts take a main layer with excluded elements, then a main layer with parts. If
			// none match, frameLayer stays null and the next line throws.
			if (frameLayer == null)
			{
				if (_hostType == HostType.HostSheetingPanel || _hostType == HostType.HostPanelingPanel)
					frameLayer = frame.Layers.Find(x => !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));
				else
				{
					frameLayer = frame.Layers.Find(x => x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.ExcludedLayerElements));
					if (frameLayer == null)
						frameLayer = frame.Layers.Find(x => x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerPartsWithExcluded));
				}
			}
			// Elements are taken from the chosen layer's main elements, else its excluded
			// elements, else its parts cast to Element. If all of these are empty, layerElements
			// stays empty or null.
			var layerElements = frameLayer.LayerMainElements;
			if (CollectionUtils.IsNullOrEmptyIList(layerElements))
			{
				layerElements = frameLayer.ExcludedLayerElements;
				if (CollectionUtils.IsNullOrEmptyIList(layerElements) && !CollectionUtils.IsNullOrEmptyIList(frameLayer.LayerPartsWithExcluded))
					layerElements = frameLayer.LayerPartsWithExcluded.Cast<Element>().ToList();		// Parts
			}

			// PE is passed before PI, the reverse of the unflipped order used in
			// ParsedFrameBoundingPlanesProvider.
			var oldBP = ModelParsingUtils.DefineBoundingPlanesByMainFrame(layerElements,
					frameLayer.PE,
					frameLayer.PI,
					fv, true);

			// Corner points are read as bottom-left, top-left, top-right, bottom-right, so the
			// list must have at least four entries.
			var cornerPoints = oldBP.GetCornerPointsOfPlanesIntersectingPlane(frameLayer.PE);
			oldBP.BLP = cornerPoints[0];
			oldBP.TLP = cornerPoints[1];
			oldBP.TRP = cornerPoints[2];
			oldBP.BRP = cornerPoints[3];
			frame.FrameVectors = fv;
			return oldBP;
		}
		#endregion
	}
}
