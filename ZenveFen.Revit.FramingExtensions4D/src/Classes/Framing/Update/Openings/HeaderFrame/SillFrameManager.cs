using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    /// <summary>Forms an opening's sill frame, as the header frame is formed, on the bottom of the profile.</summary>
    public class SillFrameManager : HeaderFrameManager
    {
        public SillFrameManager(WallFramingManager frameManager, FrameOpening fOpening) : base(frameManager, fOpening)
        {
        }

        protected override OpeningHeaderFrame GetFrame(FrameOpening fOpening) => fOpening.SillFrame;

        protected override OpeningHeaderFrame SetFrame(FrameOpening fOpening, OpeningHeaderFrame frame) => fOpening.SillFrame = frame;
    }
}
