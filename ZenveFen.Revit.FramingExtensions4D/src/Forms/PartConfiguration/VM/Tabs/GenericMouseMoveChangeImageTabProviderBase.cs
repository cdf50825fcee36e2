/*
 * Tab provider whose tag, caption, image folder and file stem all come from constructor arguments.
 * All four are set before SetDefaultImages, so the first 2D and 3D paths are built from them.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class GenericMouseMoveChangeImageTabProviderBase : MouseMoveChangeImageTabBase
    {
        public GenericMouseMoveChangeImageTabProviderBase(string tag, string displayName, string baseImagePath,
            string baseImageName)
        {
            TAG = tag;
            DisplayName = displayName;
            BaseImagePath = baseImagePath;
            BaseImageName = baseImageName;
            SetDefaultImages();
        }
    }
}
