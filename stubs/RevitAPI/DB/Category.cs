// Stand-in for Autodesk.Revit.DB.Category (Revit API): a category of elements, with its id and name.
namespace Autodesk.Revit.DB
{
    public class Category
    {
        /// <summary>Stand-in: a category with the given id and name.</summary>
        public Category(ElementId id, string name)
        {
            Id = id;
            Name = name;
        }

        public ElementId Id { get; }
        public string Name { get; }
    }
}
