/*
 * Always returns a StudsUpdaterCustom, passing it the default vertical studs block from the
 * frame's default frame info.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public static class StudUpdaterFactory
    {

        public static IStudsUpdater Create(WallFramingManager frameManager, FrameBoxes frameBoxes)
        {
            return new StudsUpdaterCustom(frameManager, frameBoxes, frameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.Block);
        }

    }
}
