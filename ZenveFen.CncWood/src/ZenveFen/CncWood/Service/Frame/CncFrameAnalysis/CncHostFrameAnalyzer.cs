/*
 * Turns CNC frames into parsed hosts for export. Analyze sorts each frame's layers and builds a
 * parsed host holding its bounding planes, frame vectors and rotation transform. It then sends
 * every layer to the CLT, beam or panel analyzer and collects the non-null results. Collaborators
 * are set through properties after construction, and all but CltAnalyzer and
 * RotationCalculatorProvider are used without a null check. Frames without bounding planes or
 * without any parsed layer are left out of the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementExtentions;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Interfaces;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Utils;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D;
using Autodesk.Revit.DB.Structure;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.Revit.Extentions.Utilities;
using static ZenveFen.CncWood.Service.ProgressMessages.ProgressMessagesService;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameBoudaryPlanesProviders;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
	public class CncHostFrameAnalyzer : ICncHostFrameAnalyzer
	{
		public CncHostFrameAnalyzer(DocumentContainer docH, bool setFramesCountStatus)
		{
			DocH = docH;
			SetFramesCountStatus = setFramesCountStatus;
		}

		public DocumentContainer DocH { get; set; }
		public IParsedHostProvider ParsedFrameProvider { get; set; }
		public ILayerSorter LayerSorter { get; set; }
		public IBeamsLayerAnalyzer FrameBeamsAnalyzer { get; set; }
		public IPanelLayerAnalyzer FramePanelsLayerAnalyzer { get; set; }
		public ICltLayerAnalyzer CltAnalyzer { get; set; }
		public bool SetFramesCountStatus { get; set; } = true;
		public FrameAnalyzerConfiguration FrameAnalyzerConfig { get; set; }
		public IRotationCalculatorProvider RotationCalculatorProvider { get; set; }
		public IParsedFrameBoundingPlanesProvider HostBoundingPlanesProvider { get; set; }

		public List<IParsedHost> Analyze(List<CncFrame> frames)
		{
			var parsedfFrames = new List<IParsedHost>();
			int currentFrameNr = 0;
			foreach (var frame in frames)
			{
				if (SetFramesCountStatus)
				{
					ProgressUtilities.SetStatus(GetFormattedMessage("AnalyzingFrame", new List<object>
					{
						++currentFrameNr, frames.Count, frame.HostElement.Id.IntegerValue, frame.HostElement.GetMark()
					}));
				}

				// Sorting rewrites the LayerIndex values that the beam and panel analyzers copy,
				// so it has to run before the layer loop.
				frame.Layers = LayerSorter.SortLayers(frame.Layers);

				
				var parsedFrame = ParsedFrameProvider.Provide(DocH);
				parsedFrame.Frame = frame;
				parsedFrame.BP= HostBoundingPlanesProvider.Provide(frame);
				parsedFrame.FrameVectors = frame.FrameVectors;
				// Without bounding planes the frame gets no layer analysis and is not returned.
				if (parsedFrame.BP != null)
				{
					// If no rotation provider is set, the null-conditional chain also skips the
					// delegate call and the transform stays null.
					parsedFrame.RotationToXYZTransform = RotationCalculatorProvider?.Provide(parsedFrame)(parsedFrame.BP);
					
					int currentLayerNr = 0;
					foreach (var layer in frame.Layers)
					{
						ProgressUtilities.SetComment(GetFormattedMessage("AnalyzingLayers", new List<object>
						{
							++currentLayerNr, frame.Layers.Count, frame.HostElement.Id.IntegerValue, frame.HostElement.GetMark()
						}), false);


						IParsedLayer parsedLayer = null;

						// A main-frame layer goes to the CLT analyzer when the config exports CLT
						// panels or when the layer has parts but no elements, so a parts-only main
						// layer takes this path under any config; a null CltAnalyzer here drops
						// the layer.
						if ((FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportLayers == ExporteLayersType.CLTPanel
							|| (layer.LayerElements.IsNullOrEmptyIList() && !layer.LayerParts.IsNullOrEmptyIList()))
							&& layer.LayerDesignation == LayerDesignationType.MainFrame)
						{
                            // here we filter out elements with EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE from the CNC.
                            FilterOutBuiltInPlaceElementsAndAddLinkedElements(frame, layer);

                            parsedLayer =
								CltAnalyzer?
									.Provide(new BeamsLayerAnalyzerArgs(parsedFrame, layer));
						}
                        else if (!layer.LayerTotalFrames.IsNullOrEmptyIList() || layer.LayerDesignation == LayerDesignationType.MainFrame)
                        {
                            // here we filter out elements with EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE from the CNC.
                            FilterOutBuiltInPlaceElementsAndAddLinkedElements(frame, layer);

                            // Layers with total frames, or main layers not taken above, are
                            // filtered in place and then parsed as beams.
                            parsedLayer = FrameBeamsAnalyzer.Provide(new BeamsLayerAnalyzerArgs(parsedFrame, layer));
                        }
						else if (CltAnalyzer != null)
						{
							// Other layers skip the exclusion filter, and the panel analyzer runs
							// only when no CLT analyzer is set.
							parsedLayer = CltAnalyzer
								.Provide(new BeamsLayerAnalyzerArgs(parsedFrame, layer));
						}
						else
						{
							parsedLayer = FramePanelsLayerAnalyzer.Analyze(parsedFrame,layer,FrameAnalyzerConfig);
						}

						if (parsedLayer != null) parsedFrame.ParsedLayers.Add(parsedLayer);
					}

					// A frame whose layers all came back null is dropped.
					if (!parsedFrame.ParsedLayers.IsNullOrEmptyIList())
						parsedfFrames.Add(parsedFrame);
				}
			}

			return parsedfFrames;
		}

		/// <summary>
		/// Removes, in place, entries of the layer's element, part and excluded lists whose
		/// exclude-from-assembly parameter is true, and keeps pads regardless of that parameter.
		/// Any exception is swallowed, which leaves the lists filtered up to the point of failure.
		/// </summary>
		private static void FilterOutBuiltInPlaceElementsAndAddLinkedElements(CncFrame frame, FrameLayerM layer)
		{
			try
			{
				// Only filter if not a view or certain family type
				if (frame.HostElement is View ||
				    frame.HostElement is FamilyInstance ||
				    frame.HostElement is DirectShape ||
				    frame.HostElement is Truss) return;

				if (!layer.LayerElements.IsNullOrEmptyIList())
					layer.LayerElements.RemoveAll(element =>
						!layer.MemberIsPad(element) &&
						element.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS
							.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE));

				if (!layer.LayerParts.IsNullOrEmptyIList())
					layer.LayerParts.RemoveAll(element =>
						!layer.MemberIsPad(element) &&
						element.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS
							.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE));

				if (!layer.ExcludedLayerElements.IsNullOrEmptyIList())
					layer.ExcludedLayerElements.RemoveAll(element =>
						!layer.MemberIsPad(element) &&
						element.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS
							.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE));
			}
			catch
			{
			}
		}
	}
}
