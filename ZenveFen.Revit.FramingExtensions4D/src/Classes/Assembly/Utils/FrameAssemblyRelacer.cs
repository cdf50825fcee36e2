using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    /// <summary>
    /// The assemblies of a group take the place of their main assembly: they keep its info.
    /// </summary>
    public static class FrameAssemblyRelacer
    {
        /// <summary>Stores the main assembly's info on each assembly of the group, under the type each has.</summary>
        public static void SetAsseblyInfo(AssemblyInstance mainAssembly, List<AssemblyInstance> assemblies)
        {
            var info = AssemblyInfo.Get(mainAssembly);
            foreach (var assembly in assemblies)
            {
                SmartAssembliesChangeTypeUtils.SetAssemblyInfo(info, assembly);
            }
        }
    }
}
