using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    /// <summary>
    /// The layer of a wall that another wall connects to: its line and width, and where things
    /// meet it.
    /// </summary>
    public interface IConnectingLayerInfo
    {
        Curve LayerCurve { get; }

        double Width { get; }

        XYZ GetIntersection(Curve curve);

        XYZ Project(XYZ point);

        CompoundStructureLayerInfo GetLayer();
    }
}
