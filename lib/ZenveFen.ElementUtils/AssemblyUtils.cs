using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static class AssemblyUtils
    {
        /// <summary>
        /// The members of the assembly; a nested assembly gives its own members instead of itself.
        /// </summary>
        public static List<Element> GetAllAssemblyElements(this AssemblyInstance assembly)
        {
            var elements = new List<Element>();
            foreach (var memberId in assembly.GetMemberIds())
            {
                var member = assembly.Document.GetElement(memberId);
                if (member is AssemblyInstance nestedAssembly)
                    elements.AddRange(GetAllAssemblyElements(nestedAssembly));
                else if (member != null)
                    elements.Add(member);
            }

            return elements;
        }

        /// <summary>The assembly's own axes (its origin and directions).</summary>
        /// <summary>
        /// The assembly of the element: the one a view or sheet belongs to, else the one the
        /// element is a member of; null when there is none.
        /// </summary>
        public static AssemblyInstance GetAssemblyFromElement(this Element element)
        {
            var id = (element as View)?.AssociatedAssemblyInstanceId ?? element?.AssemblyInstanceId;
            return id == null || id == ElementId.InvalidElementId ? null : element.Document.GetElement(id) as AssemblyInstance;
        }

        public static Transform GetAssemblyTransform(this AssemblyInstance assembly)
        {
            return assembly.GetTransform();
        }

        /// <summary>The assembly's own members.</summary>
        public static List<Element> GetMembers(this AssemblyInstance assembly)
        {
            return assembly.GetMemberIds().Select(id => assembly.Document.GetElement(id)).Where(e => e != null).ToList();
        }

        /// <summary>
        /// The main element of the assembly: its first member of the category that names the
        /// assembly; null when it has none.
        /// </summary>
        public static Element GetMainElementOfAssembly(this AssemblyInstance assembly)
        {
            return assembly.GetMembers().FirstOrDefault(e => e.Category != null && e.Category.Id == assembly.NamingCategoryId);
        }

        /// <summary>Adds the elements that are in no assembly yet.</summary>
        public static void AddMembers(ref AssemblyInstance assembly, List<Element> elements)
        {
            var ids = (elements ?? new List<Element>())
                .Where(e => e != null && e.AssemblyInstanceId == ElementId.InvalidElementId)
                .Select(e => e.Id).Distinct().ToList();
            if (ids.Count > 0)
            {
                assembly.AddMemberIds(ids);
            }
        }

        /// <summary>Takes the elements out of the assembly, as long as some member stays.</summary>
        public static void RemoveMembers(ref AssemblyInstance assembly, List<Element> elements)
        {
            var members = assembly.GetMemberIds();
            var ids = (elements ?? new List<Element>()).Where(e => e != null && members.Contains(e.Id)).Select(e => e.Id).Distinct().ToList();
            if (ids.Count > 0 && ids.Count < members.Count)
            {
                assembly.RemoveMemberIds(ids);
            }
        }

        /// <summary>True when another assembly instance shares the assembly's type.</summary>
        public static bool HasMoreThanOneAssemblyInstance(AssemblyInstance assembly)
        {
            var typeId = assembly.GetTypeId();
            return new FilteredElementCollector(assembly.Document).OfClass(typeof(AssemblyInstance))
                .Count(e => e.GetTypeId() == typeId) > 1;
        }

        /// <summary>Of the assemblies, the first of each type.</summary>
        public static List<ElementId> GetUniqeAssemblies(Document document, List<ElementId> assemblyIds)
        {
            return assemblyIds
                .Select(id => document.GetElement(id) as AssemblyInstance)
                .Where(a => a != null)
                .GroupBy(a => a.GetTypeId())
                .Select(g => g.First().Id)
                .ToList();
        }

        /// <summary>
        /// Of the assemblies just made, those whose views are to be made: the first of each type,
        /// unless an assembly of that type owns views already.
        /// </summary>
        public static List<ElementId> GetCreatedAssembliesForViews(List<AssemblyInstance> assemblies)
        {
            var result = new List<ElementId>();
            foreach (var group in assemblies.Where(a => a != null && a.IsValidObject).GroupBy(a => a.GetTypeId()))
            {
                var document = group.First().Document;
                var ofType = new FilteredElementCollector(document).OfClass(typeof(AssemblyInstance))
                    .Where(e => e.GetTypeId() == group.Key).Select(e => e.Id).ToList();
                bool hasViews = new FilteredElementCollector(document).OfClass(typeof(View)).Cast<View>()
                    .Any(v => ofType.Contains(v.AssociatedAssemblyInstanceId));
                if (!hasViews)
                {
                    result.Add(group.First().Id);
                }
            }
            return result;
        }
    }
}
