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
    }
}
