// Stand-in for Autodesk.Revit.DB.CurtainGrid (Revit API): the grid of a curtain wall, with its grid
// lines, mullions, panels and cells, as the host set them.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurtainGrid
    {
        /// <summary>Stand-in: the ids of the U grid lines (those that run along the wall).</summary>
        public List<ElementId> UGridLineIds { get; } = new List<ElementId>();

        /// <summary>Stand-in: the ids of the V grid lines (those that run up the wall).</summary>
        public List<ElementId> VGridLineIds { get; } = new List<ElementId>();

        /// <summary>Stand-in: the ids of the mullions on the grid.</summary>
        public List<ElementId> MullionIds { get; } = new List<ElementId>();

        /// <summary>Stand-in: the ids of the panels in the cells of the grid.</summary>
        public List<ElementId> PanelIds { get; } = new List<ElementId>();

        /// <summary>Stand-in: the cells of the grid.</summary>
        public List<CurtainCell> Cells { get; } = new List<CurtainCell>();

        public ICollection<ElementId> GetUGridLineIds() => new List<ElementId>(UGridLineIds);

        public ICollection<ElementId> GetVGridLineIds() => new List<ElementId>(VGridLineIds);

        public ICollection<ElementId> GetMullionIds() => new List<ElementId>(MullionIds);

        public ICollection<ElementId> GetPanelIds() => new List<ElementId>(PanelIds);

        public ICollection<CurtainCell> GetCurtainCells() => new List<CurtainCell>(Cells);
    }
}
