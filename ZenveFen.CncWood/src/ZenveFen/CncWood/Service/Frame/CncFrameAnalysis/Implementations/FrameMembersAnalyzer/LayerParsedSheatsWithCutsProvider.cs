/*
 * Turns each Part of a frame layer into a parsed sheet with cuts, then orders the sheets by
 * position. Each part's normal and plane come from the parsed frame, or from the part's own host
 * when the frame host is a view. The part parser from the injected provider does the geometry, and
 * the boundary points calculator assigns the corner points that drive the final sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Utilities;
using ZenveFen.ElementUtils.PartUtilities; 
using ZenveFen.Geometry;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer
{
	public class LayerParsedSheatsWithCutsProvider : ILayerParsedSheatsWithCutsProvider
	{
		#region Private and protected fields..................................................
		private DocumentContainer _docH;

		private FrameAnalyzerConfiguration _frameAnalyzerConfig;

		private IProvider<IPartParser> _partParserProvider;
		#endregion


		#region Properties....................................................................
		/// <summary>
		/// This is public and settable, so replacing it changes how corner points, and therefore
		/// the sort order, are computed.
		/// </summary>
		public IPanelBoundaryPointsCalculatorByFrame _boundaryPointsCalculator { get; set; }
		 
		#endregion
		 
		#region Construction and initializaion................................................
		public LayerParsedSheatsWithCutsProvider(DocumentContainer docH, FrameAnalyzerConfiguration frameAnalyzerConfig, IProvider<IPartParser> partParserProvider, IPanelBoundaryPointsCalculatorByFrame boundaryPointsCalculator)
		{
			_docH = docH;
			_frameAnalyzerConfig = frameAnalyzerConfig;
			_partParserProvider = partParserProvider;
			_boundaryPointsCalculator = boundaryPointsCalculator;
		}
		#endregion


		#region Methods.......................................................................
		/// <summary>
		/// Parses every part of the layer into a sheet, sets its corner points from the frame, and
		/// returns the sheets ordered by their bottom-left point. An exception is passed on, so the
		/// result is never a partial or unsorted list, and never null.
		/// </summary>
		public IEnumerable<IParsedSheat> Provide(BeamsLayerAnalyzerArgs item)
		{
			var parsedSheats = new List<IParsedSheat>();

			try
			{
				// Null or empty parts give an empty list, not null.
				if (CollectionUtils.IsNullOrEmptyIList(item.Layer.LayerParts)) return parsedSheats;

				foreach (Part part in item.Layer.LayerParts)
				{
					// n and pe default to the frame's normal and the layer's PE. The view branch
					// below replaces both for each part.
					var n = item.ParsedFrame.FrameVectors.GetPV(item.ParsedFrame.FrameVectors.Normal);
					var pe = item.Layer.PE;
					if (item.ParsedFrame.Frame.HostElement is View)
					{
						// Vectors are built from the part's host, and pe becomes a plane through
						// the centre of the part's front face with that host's normal.
						var parsedHost = new FramingHost(part.GetPartsHost());
						var frameVectors = new FrameVectors(parsedHost);
						if (frameVectors != null)
						{
							n = frameVectors.GetPV(frameVectors.Normal);
							var face = part.GetPartFrontFace(frameVectors.Normal);
							pe = PlaneUtils.NewPlane(frameVectors.Normal, face.GetFaceCenter());
						}
					}
					// The part's own config decides trimming and cut analysis, and the frame's
					// Fliped flag is passed through.
					var parsedSheat = _partParserProvider.Provide().Provide(
							new PartParserArgs(part, item.ParsedFrame.Frame.HostElement,
									n, pe,
									_frameAnalyzerConfig.GetConfigForPart(part).ExportConfig.FrameElementsConfig.TrimPanelContour,
									_frameAnalyzerConfig.GetConfigForPart(part).ExportConfig.FrameElementsConfig.AnalysePanelContourForCuts,
									item.ParsedFrame.FrameVectors.Fliped));
					// Only results of the concrete type ParsedSheat are kept. A null result or any
					// other IParsedSheat implementation is dropped without notice.
					if (parsedSheat != null && parsedSheat is ParsedSheat)
					{
						var parsedSheat1 = parsedSheat as ParsedSheat;
						parsedSheat1.CornerPoints = _boundaryPointsCalculator.Calculate(item.ParsedFrame, parsedSheat1);
						parsedSheats.Add(parsedSheat1);
					}
				}
				if (!CollectionUtils.IsNullOrEmptyIList(parsedSheats))
				{
					// Sheets are sorted by bottom-left point X, then Y, then Z. For example,
					// (0,5,0) comes before (1,0,0) because X decides first.
					parsedSheats = parsedSheats
							.OrderBy(p => p.CornerPoints.BLPbyFrameBP.X)
							.ThenBy(p => p.CornerPoints.BLPbyFrameBP.Y)
							.ThenBy(p => p.CornerPoints.BLPbyFrameBP.Z)
							.ToList();
				}
			}
			catch (Exception)
			{
				throw;
			}
			return parsedSheats;
		}
		#endregion
	}
}
