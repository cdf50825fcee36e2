using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer
{
    public static class AssemblyViewLayerElementVisibilityFactory
    {
        /// <summary>The layer visibility of the assembly (or free section view) and the frames of its host.</summary>
        public static IAssemblyViewLayerElementVisibility Create(AssemblyAndFramesInAssembly assemblyAndFrames) =>
            new AssemblyViewLayerVisibility(assemblyAndFrames.FrameHostAndFrames, assemblyAndFrames.Assembly);
    }
}
