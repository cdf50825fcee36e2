// Stand-in for Autodesk.Revit.DB.Structure.TrussMemberInfo (Revit API): a member's truss and its part in it.
namespace Autodesk.Revit.DB.Structure
{
    public struct TrussMemberInfo
    {
        public ElementId hostTrussId;
        public bool lockedToTruss;
        public TrussMemberType memberTypeKey;
    }
}
