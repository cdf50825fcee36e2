// Stand-in for Autodesk.Revit.DB.MaterialFunctionAssignment (Revit API): the function of a layer of a
// compound structure, with Revit's numbers.
namespace Autodesk.Revit.DB
{
    public enum MaterialFunctionAssignment
    {
        Structure = 1,
        Substrate = 2,
        Insulation = 3,
        Finish1 = 4,
        Finish2 = 5,
        Membrane = 100,
    }
}
