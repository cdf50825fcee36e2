using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Types, symbols and phases of elements.
    /// </summary>
    public static class ElementInfoUtils
    {
        /// <summary>
        /// The type of the family with that name, or null.
        /// </summary>
        public static FamilySymbol GetSymbol(Family family, string name)
        {
            return family.GetFamilySymbolIds()
                .Select(id => family.Document.GetElement(id))
                .OfType<FamilySymbol>()
                .FirstOrDefault(s => s.Name == name);
        }

        /// <summary>
        /// Gives the instance another type; the instance is read again from its document, since
        /// a change of type can give it another id.
        /// </summary>
        public static void ChangeTypeId(ref FamilyInstance instance, ElementId typeId)
        {
            ElementId id = instance.ChangeTypeId(typeId);
            if (id != null && id != ElementId.InvalidElementId && instance.Document.GetElement(id) is FamilyInstance changed)
            {
                instance = changed;
            }
        }

        /// <summary>
        /// The phase in which the element was created, or null.
        /// </summary>
        public static Phase GetPhase(this Element element)
        {
            Parameter parameter = element.get_Parameter(BuiltInParameter.PHASE_CREATED);
            if (parameter == null) return null;
            return element.Document.GetElement(parameter.AsElementId()) as Phase;
        }
    }
}
