using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;

namespace ZenveFen.CncWood.Utils
{
    /// <summary>
    /// What kind of frame member an element is, by its usage, as the framing sorts its members.
    /// </summary>
    public static class TotalFrameHelperUtils
    {
        public static bool IsStudByContainsOrEmptyUsage(this Element element) =>
            BeamAutoParameterFiller.IsStudByContainsOrEmptyUsage(element);

        public static bool IsPlateByContains(this Element element) =>
            BeamAutoParameterFiller.IsPlateByContains(element);

        public static bool IsLog(this Element element) =>
            BeamAutoParameterFiller.IsLog(element);

        /// <summary>A wooden detail: a structural connection, as the details' naming and filters take them.</summary>
        public static bool IsDetail(this Element element) =>
            element?.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_StructConnections;
    }
}
