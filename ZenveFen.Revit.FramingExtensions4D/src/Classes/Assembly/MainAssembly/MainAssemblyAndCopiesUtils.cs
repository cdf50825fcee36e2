/*
 * Builds MainAssemblyAndCopies groups from a list of instances. Group and
 * GroupAssemblyInstancesFraming group by AssemblyTypeName and build one object per type from its
 * first member, choosing the main instance with different selectors. GroupAssemblyInstancesSA uses
 * a global setting to choose between grouping and one object per instance.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using AssemblyInstance = Autodesk.Revit.DB.AssemblyInstance;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly
{
    public static class MainAssemblyAndCopiesUtils
    {
        public static List<MainAssemblyAndCopies> GroupAssemblyInstancesSA(List<AssemblyInstance> assemblies)
        {
            var assemblyCopiesGroups = new List<MainAssemblyAndCopies>();

            // Three instances of one type give one group when the setting is on and three
            // single-instance groups when it is off, each with itself as main.
            if (GLOBAL_SETTINGS.SA_ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE)
            {
                assemblyCopiesGroups = Group(assemblies);
            }
            else
            {
                foreach (var assembliesOfSameType in assemblies)
                    assemblyCopiesGroups.Add(new MainAssemblyAndCopies(assembliesOfSameType, new List<AssemblyInstance>() { assembliesOfSameType }));
            }


            return assemblyCopiesGroups;
        }
        public static List<MainAssemblyAndCopies> Group(List<AssemblyInstance> assemblies)
        {   
            var assemblyCopiesGroups = new List<MainAssemblyAndCopies>();
            // An exception in any group ends the loop, and only the groups built before it are
            // returned.
            try
            {
                // Only each group's first member is passed on, and the constructor looks up the
                // same-type instances itself. For input A1, A2 of type "A", only A1 is handed
                // over.
                var groups = assemblies.GroupBy(x => x.AssemblyTypeName);

                foreach (var @group in groups)
                {
                    var ma = new MainAssemblyAndCopies(@group.FirstOrDefault(),
                        FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews);
                    assemblyCopiesGroups.Add(ma);
                }
            }
            catch  
            {
            }

            return assemblyCopiesGroups;
        }

        /// <summary>
        /// Same as Group except for the selector; if FramingMainAssemblyCallback is null, the
        /// constructor falls back to GetMainAssemblie.
        /// </summary>
        public static List<MainAssemblyAndCopies> GroupAssemblyInstancesFraming(this List<AssemblyInstance> assemblies)
        {
           
            var assemblyCopiesGroups = new List<MainAssemblyAndCopies>();
            try
            {  
                var groups = assemblies.GroupBy(x => x.AssemblyTypeName);
              
                foreach (var @group in groups)
                {
                    var ma = new MainAssemblyAndCopies(@group.FirstOrDefault(),
                        GLOBAL_SETTINGS.FramingMainAssemblyCallback);
                    assemblyCopiesGroups.Add(ma);
                }
            }
            catch
            {
            }

            return assemblyCopiesGroups;
        }
   }
}
