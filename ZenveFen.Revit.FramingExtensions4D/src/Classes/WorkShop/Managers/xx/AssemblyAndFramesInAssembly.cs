using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    /// <summary>
    /// An assembly (none for a free section view) and the frame host with the frames it holds.
    /// </summary>
    public class AssemblyAndFramesInAssembly
    {
        public AssemblyAndFramesInAssembly(AssemblyInstance assembly, WallAndFrames frameHostAndFrames)
        {
            Assembly = assembly;
            FrameHostAndFrames = frameHostAndFrames;
        }

        public AssemblyInstance Assembly { get; }

        public WallAndFrames FrameHostAndFrames { get; }
    }
}
