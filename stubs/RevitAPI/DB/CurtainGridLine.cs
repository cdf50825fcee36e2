// Stand-in for Autodesk.Revit.DB.CurtainGridLine (Revit API): a line of a curtain grid.
namespace Autodesk.Revit.DB
{
    public class CurtainGridLine : Element
    {
        public CurtainGridLine(Curve fullCurve)
        {
            FullCurve = fullCurve;
        }

        /// <summary>The whole line across the grid, its segments included.</summary>
        public Curve FullCurve { get; }
    }
}
