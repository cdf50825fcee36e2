using System.Collections.Generic;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using System.Linq;

namespace ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// Parsed cross-laminated layer that can group several frame layers with their sheets and
    /// beams.
    /// </summary>
    public class ParsedLayerCLT : IParsedLayer
    {
        public int LayerIndex {get;set;} = -1;

        public List<FrameLayerM> Layers { get; set; } // multiple layered 

        public List<IParsedSheat> Sheets { get; set; } = new List<IParsedSheat>();
        
        public List<IParsedBeamWithCuts> ParsedBeams { get; set; } = new List<IParsedBeamWithCuts>();

        public List<ContourAnalyzerByVectors> PanelingContours { get; set; } // for Reversed contours
        
        public bool IsVirtualByCompoundLayerStructureInfo
        {
            get
            {
                try
                {
                    // Virtual if any grouped layer is virtual; a null Layers list gives false.
                    return Layers.Any(l => l.IsVirtualByCompoundLayerStructureInfo);
                }
                catch
                {
                    // ignored
                }
                return false;
            }
        }

        /// <summary>
        /// Virtual means there is no real single host element, its elementId == Not Defined etc like an empty placeholder element
        /// </summary>
        public bool IsVirtual { get; set; }
    }
}
