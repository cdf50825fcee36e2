using System.Collections.Generic;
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
        public static void ChangeTypeId<T>(ref T instance, ElementId typeId) where T : Element
        {
            ElementId id = instance.ChangeTypeId(typeId);
            if (id != null && id != ElementId.InvalidElementId && instance.Document.GetElement(id) is T changed)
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

        /// <summary>
        /// The element's Mark; "" when it has none.
        /// </summary>
        public static string GetMark(this Element element)
        {
            return element?.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).GetParameterValueAsStringNotNullable(string.Empty) ?? string.Empty;
        }

        /// <summary>
        /// "Family: Type" of an instance or type, to name it to the user.
        /// </summary>
        public static string GetFamilyAndTypeName(this Element element)
        {
            FamilySymbol symbol = (element as FamilyInstance)?.Symbol ?? element as FamilySymbol;
            if (symbol == null) return element.Name;
            return symbol.FamilyName + ": " + symbol.Name;
        }

        /// <summary>
        /// The family and type names of an instance or type ("Family: Type" together), and the
        /// space an instance stands in (null for none).
        /// </summary>
        public static void GetFamilyAndTypeInfo(this Element element, ref string familyName, ref string typeName, ref string familyAndTypeName, ref Autodesk.Revit.DB.Mechanical.Space space)
        {
            var type = (element as FamilyInstance)?.Symbol ?? element as ElementType ?? element?.Document?.GetElement(element.GetTypeId()) as ElementType;
            familyName = type?.FamilyName ?? string.Empty;
            typeName = type?.Name ?? string.Empty;
            familyAndTypeName = element.GetFamilyAndTypeName();
            space = (element as FamilyInstance)?.Space;
        }

        /// <summary>
        /// "Family: Type" as the element's "Family and Type" parameter gives it, or as worked out
        /// from its type (GetFamilyAndTypeName) when it has no such parameter.
        /// </summary>
        public static string GetFamilyAndTypeNameFromParameter(this Element element)
        {
            var parameter = element?.get_Parameter(BuiltInParameter.ELEM_FAMILY_AND_TYPE_PARAM);
            var value = parameter?.AsValueString() ?? parameter?.AsString();
            return string.IsNullOrEmpty(value) ? element.GetFamilyAndTypeName() : value;
        }

        /// <summary>
        /// "Family: Type" of the element, read from its parameter or worked out from its type.
        /// </summary>
        public static string GetFamilyAndTypeName(this Element element, bool fromParameter)
        {
            return fromParameter ? element.GetFamilyAndTypeNameFromParameter() : element.GetFamilyAndTypeName();
        }

        /// <summary>
        /// The members that cope the member; null when none does.
        /// </summary>
        public static ElementSet GetCopings(FamilyInstance member)
        {
            ICollection<ElementId> copingIds = member.GetCopingIds();
            if (copingIds.Count == 0) return null;
            ElementSet copings = new ElementSet();
            foreach (ElementId id in copingIds)
            {
                Element coping = member.Document.GetElement(id);
                if (coping != null) copings.Insert(coping);
            }
            return copings;
        }

        public static BuiltInCategory GetBuiltinCategoryOfElement(this Element element)
        {
            return (BuiltInCategory)(element?.Category?.Id.IntegerValue ?? (int)BuiltInCategory.INVALID);
        }

        public static ElementId GetElementTypeId(this Element element)
        {
            return element.GetTypeId();
        }

        /// <summary>
        /// The family name of the element's type; empty when it has no type.
        /// </summary>
        public static string GetFamilyNameFromElementType(this Element element)
        {
            return (element.Document.GetElement(element.GetTypeId()) as ElementType)?.FamilyName ?? string.Empty;
        }

        /// <summary>
        /// Whether the element's geometry has any face.
        /// </summary>
        public static bool HasFaces(this Element element)
        {
            return ZenveFen.Geometry.FaceUtils.GetFacesAll(element).Count > 0;
        }

        /// <summary>
        /// The same element: both null, or the same id in the same document.
        /// </summary>
        public static bool IsEqual(this Element element, Element other)
        {
            if (element == null || other == null)
            {
                return element == other;
            }

            return element.Id == other.Id && element.Document == other.Document;
        }

        /// <summary>
        /// The element and the instances it is nested in, innermost first.
        /// </summary>
        public static void GetAllSuperComponents(this Element element, ref List<Element> superComponents)
        {
            superComponents = new List<Element>();
            for (Element e = element; e != null; e = (e as FamilyInstance)?.SuperComponent)
            {
                superComponents.Add(e);
            }
        }

        /// <summary>
        /// Turns the element about the axis; with regenerate the document is regenerated after.
        /// </summary>
        public static void RotateElement(this Element element, Line axis, double angle, bool regenerate)
        {
            ElementTransformUtils.RotateElement(element.Document, element.Id, axis, angle);
            if (regenerate)
            {
                element.Document.Regenerate();
            }
        }

        public static void ActivateSymbolIfNeeded(this FamilySymbol symbol)
        {
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
        }

        public static GeometryElement GetInstanceGeometryElementFromGeometryInstance(this GeometryInstance instance)
        {
            return instance.GetInstanceGeometry();
        }
    }
}
