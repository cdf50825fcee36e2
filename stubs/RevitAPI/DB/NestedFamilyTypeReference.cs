// Stand-in for Autodesk.Revit.DB.NestedFamilyTypeReference (Revit API): a type of a family nested in a
// family, known by its family and type name.
namespace Autodesk.Revit.DB
{
    public class NestedFamilyTypeReference : ElementType
    {
        public string TypeName { get; set; } = string.Empty;
    }
}
