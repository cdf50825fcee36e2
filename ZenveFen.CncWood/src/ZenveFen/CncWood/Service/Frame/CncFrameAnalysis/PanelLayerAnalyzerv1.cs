/*
 * Parses a paneling layer into sheets and contours. For each part of the layer it finds the front
 * face against the frame normal, derives bounding planes and sets their corners from where they
 * cross the layer plane. It then records a ParsedSheat with corner points and a profile contour.
 * When at least one part qualified, contour analyzers built from all the layer's parts compute
 * their profiles and are stored, nearest to the host's left plane first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementExtentions;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Utilities;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Geometry;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
	public class PanelLayerAnalyzerv1 : IPanelLayerAnalyzer
	{
		public DocumentContainer DocH { get; set; }
		public IPanelBoundaryPointsCalculatorByFrame BoundaryPointsCalculator { get; set; }

		public IParsedLayer Analyze(IParsedHost parsedFrame, FrameLayerM layer, FrameAnalyzerConfiguration frameAnalyzerConfig)
		{
			var parsedLayer = new ParsedLayerPaneling() {Layers = new List<FrameLayerM>() {layer}, LayerIndex = layer.LayerIndex};

			// A layer without parts comes back as this paneling layer with no sheets or contours.
			if (!layer.LayerParts.IsNullOrEmptyIList())
			{
				var boundingPointsLayups = new List<Tuple<BoundingPlanes, Face, Part>>();
				foreach (var part in layer.LayerParts)
				{
					Transform partTransform;
					var face = PartUtilities.GetPartFrontFace(FaceUtils.GetFacesAll(part, out partTransform, true, false), partTransform, parsedFrame.Frame.FrameVectors.Normal);
					if (face != null)
					{
						var boungingPlanes = ModelParsingUtils.DefineBoundingPlanesForFace(face, parsedFrame.Frame.FrameVectors);
						if (boungingPlanes != null && boungingPlanes.NotEmpty)
						{
							// The four corners are read by position as bottom-left, top-left,
							// top-right and bottom-right, so the list must hold at least four
							// points in that order.
							var points = boungingPlanes.GetCornerPointsOfPlanesIntersectingPlane(layer.PI);
							if (!points.IsNullOrEmptyIList())
							{
								boungingPlanes.BLP = points[0];
								boungingPlanes.TLP = points[1];
								boungingPlanes.TRP = points[2];
								boungingPlanes.BRP = points[3];
								boundingPointsLayups.Add(Tuple.Create(boungingPlanes, (Face)face, part));
								var sheat = new ParsedSheat(part) {BP = boungingPlanes};
								sheat.CornerPoints = BoundaryPointsCalculator.Calculate(parsedFrame,sheat);
								sheat.ProfileContour = ProfileByVectorsAnalyzer.GetProfileByVectors(face.GetEdgesAsCurves().ToList(), layer.PI, parsedFrame.Frame.FrameVectors.GetPV(layer.PI.Normal));
								// Each sheet's profile is drawn into the document as it is parsed.
								sheat.ProfileContour.Profile.DrawProfile(DocH.Doc);
								parsedLayer.Sheets.Add(sheat);
							}
						}
					}
				}

				if (!boundingPointsLayups.IsNullOrEmptyIList())
				{
					// The layups are sorted by bottom-left X and then Y, but only whether any
					// exist decides if the contour step below runs.
					boundingPointsLayups = boundingPointsLayups.OrderBy(x => x.Item1.BLP.X).ThenBy(x => x.Item1.BLP.Y).ToList();
					var contourAnalysors = ContourAnalyzerByVectors.CreateContourAnalyzer(DocH.Doc, layer.PI, parsedFrame.Frame.FrameVectors.LeftToRight, parsedFrame.Frame.FrameVectors.BottomToTop, layer.LayerParts);
					if (!contourAnalysors.IsNullOrEmptyIList())
					{
						contourAnalysors.ForEach(x => x.CalculateProfileFromParts());
						// Contours are ordered by the distance from their bottom-left corner to
						// its projection on the host's left plane; e.g. corners 0.5 and 3 units
						// from that plane come out in that order.
						contourAnalysors = contourAnalysors.OrderBy(x => x.CornerPoints.BLP.DistanceTo(parsedFrame.BP.Left.PointProjectionOnPlane(x.CornerPoints.BLP))).ToList();
						parsedLayer.PanelingContours = contourAnalysors;
					}
				}
			}
			else
			{
				CreateVoidPanel(parsedFrame, layer, frameAnalyzerConfig);
			}

			return parsedLayer;
		}


		private void CreateVoidPanel(IParsedHost parsedFrame, FrameLayerM layer, FrameAnalyzerConfiguration frameAnalyzerConfig)
		{
			_ = layer.PI;
		}
	}
}
