// Stand-in for Autodesk.Revit.DB.FamilyHostingBehavior (Revit API): what a family is hosted by.
namespace Autodesk.Revit.DB
{
    public enum FamilyHostingBehavior
    {
        None = 0,
        Wall = 1,
        Floor = 2,
        Ceiling = 3,
        Roof = 4,
        Face = 5
    }
}
