using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Manager
{
    /// <summary>
    /// Finds the assemblies that share a type, and which of them is the main one: the one that
    /// owns the assembly views; the others are copies.
    /// </summary>
    public static class FramingAssemblyManagerUtils
    {
        /// <summary>
        /// All assembly instances of the document with the same type as the one given, the given
        /// one included, in the order of their ids.
        /// </summary>
        public static List<AssemblyInstance> GetAllAssemblyInstancesOfSameType(AssemblyInstance assembly)
        {
            if (assembly?.Document == null)
            {
                return new List<AssemblyInstance>();
            }
            var typeId = assembly.GetTypeId();
            return new FilteredElementCollector(assembly.Document)
                .OfClass(typeof(AssemblyInstance))
                .Cast<AssemblyInstance>()
                .Where(a => a.GetTypeId() == typeId)
                .OrderBy(a => a.Id.IntegerValue)
                .ToList();
        }

        /// <summary>The assembly instances of the document whose type has that name, in the order of their ids.</summary>
        public static List<AssemblyInstance> GetAllAssemblyInstancesOfType(this Document document, string assemblyTypeName)
        {
            return new FilteredElementCollector(document)
                .OfClass(typeof(AssemblyInstance))
                .Cast<AssemblyInstance>()
                .Where(a => a.AssemblyTypeName == assemblyTypeName)
                .OrderBy(a => a.Id.IntegerValue)
                .ToList();
        }

        /// <summary>True when at least one view of the document belongs to the assembly.</summary>
        public static bool IsMainAssemblieByOwningViews(this AssemblyInstance assembly)
        {
            if (assembly?.Document == null)
            {
                return false;
            }
            return new FilteredElementCollector(assembly.Document)
                .OfClass(typeof(View))
                .Cast<View>()
                .Any(v => v.AssociatedAssemblyInstanceId == assembly.Id);
        }

        /// <summary>The first assembly of the list that owns views, or null when none does.</summary>
        public static AssemblyInstance GetMainAssemblieByOwningViews(this List<AssemblyInstance> assemblies)
        {
            return assemblies?.FirstOrDefault(a => a != null && a.IsMainAssemblieByOwningViews());
        }

        /// <summary>
        /// The main assembly of the list: the one that owns views, else the oldest (lowest id).
        /// </summary>
        public static AssemblyInstance GetMainAssemblie(List<AssemblyInstance> assemblies)
        {
            return GetMainAssemblieByOwningViews(assemblies)
                ?? assemblies?.Where(a => a != null).OrderBy(a => a.Id.IntegerValue).FirstOrDefault();
        }
    }
}
