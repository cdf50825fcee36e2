/*
 * Gathers one sheeting layer's trimming contours into per-side lists of loops, tagging each curve
 * with the layer and paneling layer it cuts through. Convert first copies the layer, paneling
 * layer and configuration from a SheetLayerTrimmingCurve. It then walks the ContourCurves
 * dictionary: SideOf picks the target list for each trim category, and ToCurveAndLayers wraps
 * every curve of each non-empty loop. The lists start empty and Convert only appends, so calling
 * it again accumulates loops. LayerType and LayerPlane are not set by Convert.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// The trimming curves of a sheeting layer, by the side of the panel they trim, each loop as a
    /// list of curves with the layers that they are cut through.
    /// </summary>
    public class SheetLayersCombinedTrimmingInfo
    {
        public LayerType LayerType { get; set; }

        public Plane LayerPlane { get; set; }

        public HostLayer Layer { get; set; }

        public ParsedLayerPaneling PanelingLayer { get; set; }

        public FrameAnalyzerConfiguration LayerConfiguration { get; set; }

        /// <summary>
        /// Each inner list is one loop, its curves in the order the source loop gave them.
        /// </summary>
        public List<List<CurveAndLayers>> LeftSidesCurves { get; set; } = new List<List<CurveAndLayers>>();

        public List<List<CurveAndLayers>> RightSidesCurves { get; set; } = new List<List<CurveAndLayers>>();

        public List<List<CurveAndLayers>> BottomSideCurves { get; set; } = new List<List<CurveAndLayers>>();

        public List<List<CurveAndLayers>> TopSideCurves { get; set; } = new List<List<CurveAndLayers>>();

        public List<List<CurveAndLayers>> InnerSideLoopsCurves { get; set; } = new List<List<CurveAndLayers>>();

        public List<List<CurveAndLayers>> InnerLoopsCurves { get; set; } = new List<List<CurveAndLayers>>();

        public List<List<CurveAndLayers>> RoundLoopsCurves { get; set; } = new List<List<CurveAndLayers>>();

        /// <summary>
        /// Receives every trim category that SideOf does not name explicitly.
        /// </summary>
        public List<List<CurveAndLayers>> InternalCurves { get; set; } = new List<List<CurveAndLayers>>();

        /// <summary>
        /// Takes the curves of one layer as they are, none combined with another layer: each
        /// non-empty loop of a category goes to the side that the category trims.
        /// </summary>
        public void Convert(SheetLayerTrimmingCurve trimmingCurve)
        {
            Layer = trimmingCurve.Layer;
            PanelingLayer = trimmingCurve.PanelingLayer;
            LayerConfiguration = trimmingCurve.LayerConfiguration;

            foreach (KeyValuePair<TrimCategoryEnum, List<List<Curve>>> category in trimmingCurve.ContourCurves)
            {
                List<List<CurveAndLayers>> side = SideOf(category.Key);
                // Null and empty loops are skipped, so no empty loop enters a side. For example,
                // loops [null, [], [c1, c2]] add a single loop of two entries.
                foreach (List<Curve> loop in category.Value.Where(l => l != null && l.Count > 0))
                {
                    // Every curve gets its own CurveAndLayers, so the layer is recorded once per
                    // curve rather than once per loop.
                    side.Add(loop.Select(curve => ToCurveAndLayers(curve, trimmingCurve)).ToList());
                }
            }
        }

        private static CurveAndLayers ToCurveAndLayers(Curve curve, SheetLayerTrimmingCurve trimmingCurve)
        {
            // The new entry is tagged with the source's layer and paneling layer only, and with no
            // other layer.
            var curveAndLayers = new CurveAndLayers { TrimCurve = curve };
            curveAndLayers.Layers.Add(trimmingCurve.Layer);
            curveAndLayers.PanelingLayers.Add(trimmingCurve.PanelingLayer);
            return curveAndLayers;
        }

        private List<List<CurveAndLayers>> SideOf(TrimCategoryEnum category)
        {
            // Returns the live property list, not a copy, so adding to the result changes this
            // object.
            switch (category)
            {
                case TrimCategoryEnum.Left: return LeftSidesCurves;
                case TrimCategoryEnum.Right: return RightSidesCurves;
                case TrimCategoryEnum.Bottom: return BottomSideCurves;
                case TrimCategoryEnum.Top: return TopSideCurves;
                case TrimCategoryEnum.InnerSideLoop: return InnerSideLoopsCurves;
                case TrimCategoryEnum.InnerLoop: return InnerLoopsCurves;
                case TrimCategoryEnum.RoundLoop: return RoundLoopsCurves;
                // Internal curves and any unlisted category end up here.
                default: return InternalCurves;
            }
        }
    }
}
