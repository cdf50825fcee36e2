/*
 * Gathers the geometry for one sheathing layer and passes it to NailingAnalysisEngine: the layer's
 * parts, the beams of the frame closest to the layer, the offset from the part face to the framing
 * face and a nailing direction. Export builds a new engine on every call, using a beam filter
 * bound to that closest frame. DrawNailingLines runs Export and draws the sorted curves of each
 * part. NailingCurve holds one curve and its spacing type.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using ZenveFen.Common.Filtering.Implementations.Filters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Utilities;
using Element = Autodesk.Revit.DB.Element;
using ZenveFen.ElementUtils.PartUtilities;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public class NailingAnalysis
    {
        /// <summary>
        /// Replaced on every Export call; it holds nothing shared between calls.
        /// </summary>
        private NailingAnalysisEngine _analysisEngine;
        private readonly CurrentCncNailingConfiguration _currentConfig;

        public NailingAnalysis(CurrentCncNailingConfiguration currentConfig)
        {
            _currentConfig = currentConfig;
        }

        /// <summary>
        /// Regenerates and refreshes the view after each part's curves, then refreshes once more at
        /// the end. An exception stops drawing silently.
        /// </summary>
        public void DrawNailingLines(FramingHost frameHost, CompoundStructureLayerInfo partLayer)
        {
            try
            {
                var partsNailingsInfos = this.Export(frameHost, partLayer);
                foreach (var partNailingInfo in partsNailingsInfos)
                {
                    var nailingCurves = CncNailingCalculator.GetNailingCurvesSorted(partNailingInfo, frameHost);
                    foreach (var nailingCurve in nailingCurves)
                    {
                        DrawUtils.DrawCurve(frameHost.Document, nailingCurve.C);
                    }
                    DocumentRefreshUtils.RegenerateWithRefreshActiveView(frameHost.Document);
                }
                DocumentRefreshUtils.RefreshActiveView(frameHost.Document);
            }
            catch { }
        }

        public List<PartNailingInfo> Export(FramingHost frameHost, CompoundStructureLayerInfo partLayer)
        {
            var result = new List<PartNailingInfo>();
            try
            {
                List<FamilyInstance> allBeams;
                List<Part> layerParts;
                double distance;
                TotalFrame closestFrameToSplitBy;
                // InitData must run first, because the engine and its filter need the closest
                // frame it finds.
                var vecLineBottomToTop = InitData(frameHost, partLayer, out closestFrameToSplitBy, out layerParts, out allBeams, out distance);
                // The engine gets the filter as a delegate, so beams are filtered against the
                // frame found for this layer.
                _analysisEngine = new NailingAnalysisEngine(_currentConfig, new NailingFilterForFraming(closestFrameToSplitBy, frameHost.Document).FilterBeamsUnderPart);
                return _analysisEngine.Export(frameHost, layerParts, allBeams, distance, vecLineBottomToTop);
            }
            catch{   }
            return result;
        }


        public  static XYZ InitData(FramingHost frameHost, 
            CompoundStructureLayerInfo partLayer, 
            out TotalFrame closestFrameToSplitBy,
            out List<Part> layerParts,
            out List<FamilyInstance> allBeams,
            out double distanceFromPartOuterFaceToFramingLayerOuterFace)
        {
            // Starts from the host normal and flips it for layers that are not exterior from the
            // core.
            XYZ vecLineBottomToTop = frameHost.Fv.Normal;

            if (partLayer.IsExteriorFromCore == false)
            {
                vecLineBottomToTop = vecLineBottomToTop.Negate();
            }

            var layers = HostObjectProfileUtilities.GetAllLayers(frameHost.ParentHost);
            var frames = TotalFrameUtils.GetTotalFramesFromElement(frameHost);
            var closestFrame = SheatingPartManagerBase.FindClosestFarmeToLayer(frameHost.Document, layers, frames, partLayer);
            var allParts = PartUtilities.GetAllParts(frameHost.ParentHost);

            // Keeps only the parts that belong to this one layer.
            layerParts = AssemblyPartsByConfigUtilities.GetLayerParts(frameHost, new List<CompoundStructureLayerInfo>() { partLayer }, allParts, frameHost.Fv.BottomToTop);


            allBeams = closestFrame.GetAllFrameBeams(frameHost.Document, true);

            // Swaps in the matching layer from the host's full layer list, so the frame's main
            // layer has the CenterCurve used below. If no layer matches, the lookup gives null and
            // the distance step throws, which Export catches.
            closestFrame.LayerInfo.MainLayer = layers.Find(x => x.Layer.LayerId == closestFrame.LayerInfo.MainLayer.Layer.LayerId);


            // A layer passed without a CenterCurve is replaced by the host's layer with the same
            // LayerId, for the same reason.
            if (partLayer.CenterCurve == null)
            {
                partLayer = layers.Find(x => x.Layer.LayerId == partLayer.Layer.LayerId);
            }
            // Center distance minus both half-widths gives the gap between the two layers. Adding
            // the part width measures from the part's far face, and 0.001 adds a small margin.
            // Example: distance 0.5, frame width 0.3, part width 0.05 gives
            // 0.5−0.15−0.025+0.05+0.001 = 0.376.
            distanceFromPartOuterFaceToFramingLayerOuterFace = CurveUtils.GetDistanceBetweenParallelLines(closestFrame.LayerInfo.MainLayer.CenterCurve,partLayer.CenterCurve) - closestFrame.LayerInfo.MainLayer.Layer.Width / 2.0 -partLayer.Layer.Width /2.0 + partLayer.Layer.Width + 0.001;

            closestFrameToSplitBy = closestFrame;
            return vecLineBottomToTop;
        }


    }
    /// <summary>
    /// One nailing line and the spacing type (interior or exterior edge) that applies to it.
    /// </summary>
    public class NailingCurve
    {
        public Curve C { get; set; }
        public NailingLineOffsetType NailingSpacingType { get; set; } = NailingLineOffsetType.NailingSpacingInterior;
        public NailingCurve(Curve nailsCurve, NailingLineOffsetType nailingSpacingType)
        {
            C = nailsCurve;
            NailingSpacingType = nailingSpacingType;
        }
    }
}
