/*
 * Bundles the framing host, the frame that parts are split by, and whether that frame sits in the
 * same layer as the parts; all three stay settable after construction.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public class SplitByFrame
    {
        public FramingHost FrameHost { get; set; }
        public TotalFrame Frame { get; set; }

        public bool FrameIsInSameLayerAsParts { get; set; }

        public SplitByFrame(FramingHost frameHost, TotalFrame splitByFrame, bool frameIsInSameLayerAsParts)
        {
            FrameHost = frameHost;
            Frame = splitByFrame;
            FrameIsInSameLayerAsParts = frameIsInSameLayerAsParts;
        }
    }
}
