// Stand-in for Autodesk.Revit.DB.Category (Revit API): an element category with its id and name.
namespace Autodesk.Revit.DB
{
    public class Category
    {
        public Category(ElementId id, string name)
        {
            Id = id;
            Name = name;
        }

        public Category(BuiltInCategory builtInCategory) : this(new ElementId(builtInCategory), builtInCategory.ToString().Replace("OST_", string.Empty)) { }

        public ElementId Id { get; }

        public string Name { get; set; }

        /// <summary>
        /// Stand-in: an annotation category for tags, heads, dimensions, text and annotation
        /// symbols (as the built-in name tells), a model category otherwise.
        /// </summary>
        public CategoryType CategoryType =>
            System.Enum.IsDefined(typeof(BuiltInCategory), Id.IntegerValue)
            && System.Text.RegularExpressions.Regex.IsMatch(((BuiltInCategory)Id.IntegerValue).ToString(), "(Tags?|Heads|Dimensions|TextNotes|Annotation|Symbols)$")
                ? CategoryType.Annotation
                : CategoryType.Model;

        /// <summary>Stand-in: the built-in category as the document knows it; null for a number that names none.</summary>
        public static Category GetCategory(Document document, BuiltInCategory builtInCategory) =>
            System.Enum.IsDefined(typeof(BuiltInCategory), builtInCategory) && builtInCategory != BuiltInCategory.INVALID ? new Category(builtInCategory) : null;
    }
}
