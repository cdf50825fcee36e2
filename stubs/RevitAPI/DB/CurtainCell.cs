// Stand-in for Autodesk.Revit.DB.CurtainCell (Revit API): a cell of a curtain grid, with the loops that bound it.
namespace Autodesk.Revit.DB
{
    public class CurtainCell
    {
        /// <summary>Stand-in: the host makes the cell from its boundary loops.</summary>
        public CurtainCell(CurveArrArray curveLoops)
        {
            CurveLoops = curveLoops;
        }

        public CurveArrArray CurveLoops { get; }

        /// <summary>The loops of the cell on its plane; the stand-in's cells are flat already.</summary>
        public CurveArrArray PlanarizedCurveLoops => CurveLoops;
    }
}
