/*
 * Pairs a Revit curtain cell with a curve loop array, which the analyzer fills from that same
 * cell's CurveLoops when it collects grid cells.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes
{
    public class CellObject
    {
        public CurtainCell CurtainCell { get; set; }
        public CurveArrArray CurveArrArray { get; set; }
        public CellObject()
        {

        }

        public CellObject(CurtainCell curtainCell, CurveArrArray curveArrArray)
        {
            CurtainCell = curtainCell;
            CurveArrArray = curveArrArray;
        }
    }
}
