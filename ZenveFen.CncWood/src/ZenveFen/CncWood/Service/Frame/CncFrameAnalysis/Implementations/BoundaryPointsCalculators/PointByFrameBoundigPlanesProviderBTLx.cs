/*
 * Recalculates a point against three of a frame's bounding planes, choosing the three planes by
 * the kind of host element. The args class bundles the parsed host, its bounding planes and the
 * point. Provide reads them and hands the chosen planes, with the document from the stored
 * container, to ModelParsingUtils.RecalculatePointByPlanes.
 */
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders;
using ZenveFen.CncWood.Utils;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Utilities;
using ZenveFen.ElementExtentions;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators
{
	public class PointByFrameBoundigPlanesProviderArgs
	{
		public XYZ P
		{
			get;
			private set;
		}
		public BoundingPlanes BP
		{
			get;
			private set;
		}

		public LayeredFrame.Parsed.IParsedHost Frame
		{
			get;
			private set;
		}

		public PointByFrameBoundigPlanesProviderArgs(LayeredFrame.Parsed.IParsedHost frame, BoundingPlanes bp, XYZ p)
		{
			this.Frame = frame;
			this.BP = bp;
			this.P = p;
		}
	}
	 
	public class PointByFrameBoundigPlanesProviderBTLx : IPointByFrameBoundigPlanesProvider
	{
		#region Private and protected fields..................................................
		private DocumentContainer _docH;
		#endregion


		#region Properties....................................................................
		#endregion


		#region Construction and initializaion................................................
		public PointByFrameBoundigPlanesProviderBTLx(DocumentContainer docH)
		{
			_docH = docH;
		}
		#endregion


		#region Methods.......................................................................
		public XYZ Provide(PointByFrameBoundigPlanesProviderArgs item)
		{
			var planeB = item.BP.Left;
			var planeA = item.BP.Front;
			var planeC = item.BP.Bottom;

			// All three indexes stay -1 on every path and are passed through unchanged.
			var indexB = -1;
			var indexA = -1;
			var indexC = -1;

			// Floors and roofs use Left, Bottom and Back in place of the default Left, Front and
			// Bottom. Any other host keeps the defaults set above.
			if (item.Frame.Frame.HostElement is Floor)
			{
				planeB = item.BP.Left;
				planeA = item.BP.Bottom;
				planeC = item.BP.Back;
			}
			else if (item.Frame.Frame.HostElement is Autodesk.Revit.DB.RoofBase)
			{
				planeB = item.BP.Left;
				planeA = item.BP.Bottom;
				planeC = item.BP.Back;
			}

			return ModelParsingUtils.RecalculatePointByPlanes(_docH.Doc, item.P, planeB, planeA, planeC, indexB, indexA, indexC, true);
		}
		#endregion
	}
}
