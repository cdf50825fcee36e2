/*
 * Pairs a fixed CncFrame with a string-keyed map of FrameAnalyzerConfiguration and a list of
 * elements that have no configuration; both collections start empty for callers to fill.
 */
using System.Collections.Generic;
using ZenveFen.CncWood.ExporterConfiguration;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.Service.Frame.LayeredFrame
{
    public class CncFrameWithPartsConfig
    {
        public CncFrame Frame { get; private set; }

        public Dictionary<string, FrameAnalyzerConfiguration> PartsWithConfigs { get; set; } = new Dictionary<string, FrameAnalyzerConfiguration>();


        public List<Element> PartsWithoutConfig = new List<Element>();


        public CncFrameWithPartsConfig(CncFrame frame)
        {
            Frame = frame;
        }
    }
}
