// Stand-in for Autodesk.Revit.DB.PartType (Revit API): the part type of an MEP family (its FAMILY_CONTENT_PART_TYPE).
namespace Autodesk.Revit.DB
{
    public enum PartType
    {
        Undefined = 0,
        Elbow = 6,
        Tee = 7,
        Transition = 8
    }
}
