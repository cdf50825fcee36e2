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

        /// <summary>Stand-in: the built-in category as the document knows it.</summary>
        public static Category GetCategory(Document document, BuiltInCategory builtInCategory) => new Category(builtInCategory);
    }
}
