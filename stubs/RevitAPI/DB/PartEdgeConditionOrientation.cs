// Stand-in for Autodesk.Revit.DB.PartEdgeConditionOrientation (Revit API): how the profile of a division
// edge is matched on the two sides of the joint.
namespace Autodesk.Revit.DB
{
    public enum PartEdgeConditionOrientation
    {
        Normal = 0,
        Mirror = 1,
    }
}
