using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// What is stored on a framing assembly: the configuration it was made with and whether it
    /// holds a frame or a framed or non-framed part. It is kept in the assembly's extended data.
    /// </summary>
    public class FrameAssemblyInfo
    {
        public const string FieldName = "FrameAssemblyInfo";

        public FrameAssemblyInfo()
        {
        }

        public FrameAssemblyInfo(GuidAndName assemblyConfiguration)
        {
            AssemblyConfiguration = assemblyConfiguration;
        }

        public GuidAndName AssemblyConfiguration { get; set; }

        public FrameAssemblyType FrameAssemblyType { get; set; } = FrameAssemblyType.Frame;

        /// <summary>Writes this info on the element, over what it held; needs an open transaction.</summary>
        public void Perist(Element element)
        {
            AssemblyInfo.Persist(element, this, FieldName);
        }

        /// <summary>Writes the configuration on the assembly, keeping the kind of assembly it stored.</summary>
        public static void PeristStatic(AssemblyInstance assembly, GuidAndName assemblyConfiguration)
        {
            var info = assembly.Get();
            info.AssemblyConfiguration = assemblyConfiguration;
            info.Perist(assembly);
        }
    }
}
