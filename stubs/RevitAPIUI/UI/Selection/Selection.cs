// Stand-in for Autodesk.Revit.UI.Selection.Selection (Revit API): the ids of the elements the user selected.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        private List<ElementId> _elementIds = new List<ElementId>();

        public ICollection<ElementId> GetElementIds() => new List<ElementId>(_elementIds);

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            _elementIds = new List<ElementId>(elementIds);
        }
    }
}
