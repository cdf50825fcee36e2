// Stand-in for Autodesk.Revit.DB.AssemblyDetailViewOrientation (Revit API): the views of an assembly that
// AssemblyViewUtils.CreateDetailSection makes; values as Revit's.
namespace Autodesk.Revit.DB
{
    public enum AssemblyDetailViewOrientation
    {
        ElevationTop = 0,
        ElevationBottom = 1,
        ElevationLeft = 2,
        ElevationRight = 3,
        ElevationFront = 4,
        ElevationBack = 5,
        DetailSectionA = 6,
        DetailSectionB = 7,
        HorizontalDetail = 8,
    }
}
