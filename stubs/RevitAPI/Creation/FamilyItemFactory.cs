// Stand-in for Autodesk.Revit.Creation.FamilyItemFactory (Revit API): the creation methods of a family
// document; it makes what the project's creation methods make (Revit shares them through ItemFactoryBase).
namespace Autodesk.Revit.Creation
{
    public class FamilyItemFactory : Document
    {
        public FamilyItemFactory(Autodesk.Revit.DB.Document document) : base(document) { }
    }
}
