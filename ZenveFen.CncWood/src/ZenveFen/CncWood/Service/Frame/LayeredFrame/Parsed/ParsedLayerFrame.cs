/*
 * A parsed frame layer that groups one or more FrameLayerM layers under one index and holds the
 * beams parsed from them. Its helpers flatten per-layer data across the group: top pads, bottom
 * pads and separately placed top studs are gathered layer by layer in list order.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CommonControls;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts;
using Autodesk.Revit.DB;
using ZenveFen.Utilities;
using ZenveFen.ElementUtils;

namespace ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed
{
    public class ParsedLayerFrame : IParsedLayer
    {
        public List<FrameLayerM> Layers { get; set; }
        /// <summary>
        /// Starts at -1 until an index is assigned.
        /// </summary>
        public int LayerIndex { get; set; }= -1;
        public bool IsVirtualByCompoundLayerStructureInfo
        {
            get
            {
                try
                {
                    // True if any grouped layer is virtual by compound-structure info; a null
                    // Layers makes Any throw, which the catch turns into false.
                    return Layers.Any(l => l.IsVirtualByCompoundLayerStructureInfo);
                }
                catch
                {

                }
                return false;
            }
        }
        private bool _isVirtual = false;

        public bool IsVirtual
        {
            get { return _isVirtual; }
            set { _isVirtual = value; }
        }
        public List<IParsedBeamWithCuts> ParsedBeams { get; set; }=new List<IParsedBeamWithCuts>();

        public List<Element> GetLayerTopPads()
        {
            var res = new List<Element>();
            // There is no try here, so Layers must be non-null; layers with a null or empty pad
            // list add nothing.
            foreach (var parsedFrameLayer in Layers)
            {
                if (!CollectionUtils.IsNullOrEmptyIList(parsedFrameLayer.LayerTopPads))
                {
                    res.AddRange(parsedFrameLayer.LayerTopPads);
                }
            }
            return res;
        }

        public List<Element> GetLayerBottomPads()
        {
            var res= new List<Element>();
            foreach (var parsedFrameLayer in Layers)
            {
                if (!CollectionUtils.IsNullOrEmptyIList(parsedFrameLayer.LayerBottomPads))
                {
                    res.AddRange(parsedFrameLayer.LayerBottomPads);
                }
            }
            return res;
        }

        public List<Element> GetAllSeparatelyPlacedTopStuds(Document doc)
        {
            var res = new List<Element>();
            try
            {
                // An exception from one layer ends the loop, but studs gathered from earlier
                // layers are still returned.
                foreach (var layer in Layers)
                {
                    var studs = layer.GetAllSeparatelyPlacedTopStuds(doc);
                    if (!CollectionUtils.IsNullOrEmptyIList(studs))
                    {
                        res.AddRange(studs);
                    }
                }
            }
            catch 
            {
            }
            return res;
        }
    }
}
