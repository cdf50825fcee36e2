/*
 * Always returns a StudsCreatorCustom built from the given framing manager and frame boxes.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public static class StudCreatorFactory
    {

        public static IStudsCreator Create(WallFramingManager frameManager, FrameBoxes frameBoxes)
        {
            return new StudsCreatorCustom(frameManager, frameBoxes);
        }

    }
}
