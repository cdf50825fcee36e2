using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate
{
    /// <summary>
    /// What a smart assembly keeps when its type changes.
    /// </summary>
    public static class SmartAssembliesChangeTypeUtils
    {
        /// <summary>
        /// Stores the info on the assembly under the assembly's type name as it is now, so that
        /// the type counts as the assembly's own (a new info when there is none).
        /// </summary>
        public static void SetAssemblyInfo(AssemblyInfo info, AssemblyInstance assembly)
        {
            (info ?? new AssemblyInfo()).Persist(assembly);
        }
    }
}
