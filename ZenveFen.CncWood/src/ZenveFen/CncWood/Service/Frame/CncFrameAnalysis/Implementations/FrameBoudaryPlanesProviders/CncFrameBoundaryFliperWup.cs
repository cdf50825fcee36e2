/*
 * Builds bounding planes for a frame viewed from its opposite face, and stores the flipped vectors
 * on the frame. The vectors are turned half about bottom-to-top. The main layer with main elements
 * is then measured between its PI and PE planes, each with its normal reversed, and Front and Back
 * are swapped at the end.
 */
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
namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders
{
	public class CncFrameBoundaryFliperWup : ICncFrameBoundaryFlipProvider
	{
		#region Private and protected fields..................................................
		private DocumentContainer _docH;
		#endregion


		#region Properties....................................................................
		#endregion


		#region Construction and initializaion................................................
		public CncFrameBoundaryFliperWup(DocumentContainer docH)
		{
			_docH = docH;
		}
		#endregion


		#region Methods.......................................................................
		public BoundingPlanes Provide(CncFrame frame)
		{
			var fv = new FrameVectors(new FrameVectorBase()
			{
				LeftToRight = frame.FrameVectors.LeftToRight.Negate(),
				Normal = frame.FrameVectors.Normal.Negate(),
				BottomToTop = frame.FrameVectors.BottomToTop
			});
			fv.Fliped = true;

			// Only a main layer with main elements is accepted. With none, frameLayer is null and
			// the next call throws.
			var frameLayer = frame.Layers.Find(x => x.IsMain && !CollectionUtils.IsNullOrEmptyIList(x.LayerMainElements));


			// PI is passed first and PE second, each rebuilt at its own origin with the normal
			// negated.
			var oldBP = ModelParsingUtils.DefineBoundingPlanesByMainFrame(frameLayer.LayerMainElements,
					PlaneUtils.NewPlane(frameLayer.PI.Normal.Negate(), frameLayer.PI.Origin),
					PlaneUtils.NewPlane(frameLayer.PE.Normal.Negate(), frameLayer.PE.Origin),
					fv, true);
			var cornerPoints = oldBP.GetCornerPointsOfPlanesIntersectingPlane(frameLayer.PE);
			oldBP.BLP = cornerPoints[0];
			oldBP.TLP = cornerPoints[1];
			oldBP.TRP = cornerPoints[2];
			oldBP.BRP = cornerPoints[3];
			// Front and Back are exchanged after the corner points were taken from PE, so the
			// corners come from the planes as they were before the swap.
			var f = oldBP.Front;
			oldBP.Front = oldBP.Back;
			oldBP.Back = f;
			frame.FrameVectors = fv;
			return oldBP;
		}
		#endregion
	}
}
