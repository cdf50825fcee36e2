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
        /// <summary>The info stored on the element; null when it holds none.</summary>
        public static FrameAssemblyInfo Get(this Element element)
        {
            return AssemblyInfo.Get<FrameAssemblyInfo>(element, FrameAssemblyInfo.FieldName);
        }

        /// <summary>Whether the element holds the extended data of a framing assembly.</summary>
        public static bool HasExtendedData(this Element element)
        {
            return AssemblyInfo.HasExtendedData(element);
        }
    }
}
