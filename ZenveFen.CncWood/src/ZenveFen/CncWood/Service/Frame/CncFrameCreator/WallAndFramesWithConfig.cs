/*
 * Pairs one WallAndFrames host frame with the frame analyzer configuration to use for it; the host
 * frame is fixed at construction, while the configuration can be replaced later.
 */
using Autodesk.Revit.UI;

namespace ZenveFen.CncWood.Service.Frame.CncFrameCreator
{
    public class WallAndFramesWithConfig
    {
        public Revit.FramingExtensions4D.Classes.Selection.WallAndFrames HostFrame { get; private set; }
        public ExporterConfiguration.FrameAnalyzerConfiguration FrameAnalyzerConfig { get; set; }

        public WallAndFramesWithConfig(Revit.FramingExtensions4D.Classes.Selection.WallAndFrames hostFrame, ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig) {
            HostFrame = hostFrame;
            FrameAnalyzerConfig = frameAnalyzerConfig;
        }
    }
}
