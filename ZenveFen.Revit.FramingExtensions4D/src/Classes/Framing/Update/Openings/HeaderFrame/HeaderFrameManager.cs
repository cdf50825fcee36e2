using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    /// <summary>
    /// Forms an opening's header frame: the frame's segments made to follow the top of the
    /// opening's profile, lengthened at both sides, and their members placed by the updater.
    /// </summary>
    public class HeaderFrameManager
    {
        protected readonly WallFramingManager _frameManager;
        protected readonly FrameOpening _fOpening;

        public HeaderFrameManager(WallFramingManager frameManager, FrameOpening fOpening)
        {
            _frameManager = frameManager;
            _fOpening = fOpening;
        }

        public void FormHeaderFrameProfile(FrameOpening fOpening, ComplexHeaderSillBase updater, RidgeBlock ridgeBlock)
        {
            var frame = GetFrame(fOpening) ?? SetFrame(fOpening, new OpeningHeaderFrame());
            updater.Update(frame, fOpening.OpeningInfo.ProfileOfOpening, updater.AddOpeningLeftAndRightSideOffsets, ridgeBlock);
        }

        protected virtual OpeningHeaderFrame GetFrame(FrameOpening fOpening) => fOpening.HeaderFrame;

        protected virtual OpeningHeaderFrame SetFrame(FrameOpening fOpening, OpeningHeaderFrame frame) => fOpening.HeaderFrame = frame;
    }
}
