using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;

namespace ZenveFen.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// Reads the framing assembly info stored on an element.
    /// </summary>
    public static class FrameAssemblyInfoExtensions
    {
        /// <summary>
        /// The info stored on the element; a new one (of a frame, with no configuration) when it holds
        /// none, as AssemblyInfo.Get gives, since Frame Assemblies (AssemblyFramer) reads the
        /// configuration of an assembly of hosts, which none stores, unchecked.
        /// </summary>
        public static FrameAssemblyInfo Get(this Element element)
        {
            return AssemblyInfo.Get<FrameAssemblyInfo>(element, FrameAssemblyInfo.FieldName) ?? new FrameAssemblyInfo();
        }

        /// <summary>Whether the element holds the extended data of a framing assembly.</summary>
        public static bool HasExtendedData(this Element element)
        {
            return AssemblyInfo.HasExtendedData(element);
        }
    }
}
