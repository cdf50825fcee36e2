using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Features.SlopedRoof.DeltaZ
{
    /// <summary>
    /// The Z deltas of a frame's members, measured from the point that the project persists for them. Nothing in the
    /// project persists such a point, so the setter has nothing to measure from and writes nothing.
    /// </summary>
    public class DeltaZFromProjectPersistedPoint : ISetZDeltas
    {
        public static ISetZDeltas GetDeltaZSetter(WallFramingManager frameManager, Document doc)
        {
            return new DeltaZFromProjectPersistedPoint();
        }

        public void SetZDeltas()
        {
        }
    }
}
