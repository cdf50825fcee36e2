using System.Collections.Generic;
using System.Linq;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;

namespace ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// Parsed paneling layer holding sheets and contours for one or more grouped frame layers.
    /// </summary>
    public class ParsedLayerPaneling : IParsedLayer
    {
        public int LayerIndex {get;set;} = -1;

        public List<FrameLayerM> Layers { get; set; } // multiple layered in case of temp attached panelling layers

        public List<IParsedSheat> Sheets { get; set; } = new List<IParsedSheat>();

        public List<ContourAnalyzerByVectors> PanelingContours { get; set; } // for Reversed contours

        public ContourAnalyzerByVectors PanelingParentPartContour { get; set; } // for Reversed contours

        public ContourAnalyzerByVectors LayerMainContour { get; set; } // for Reversed contours
        
        public bool IsVirtualByCompoundLayerStructureInfo
        {
            get
            {
                try
                {
                    // True if any grouped layer is virtual by structure info; a null Layers list
                    // gives false.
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
