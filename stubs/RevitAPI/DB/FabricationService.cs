// Stand-in for Autodesk.Revit.DB.FabricationService (Revit API): a fabrication service, its buttons
// held in groups (palettes).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FabricationService
    {
        private readonly List<List<FabricationServiceButton>> _groups;

        /// <summary>Stand-in: a service with the buttons of each group.</summary>
        public FabricationService(IEnumerable<IEnumerable<FabricationServiceButton>> groups)
        {
            _groups = groups.Select(g => g.ToList()).ToList();
        }

        public int GroupCount => _groups.Count;

        public int GetButtonCount(int group) => _groups[group].Count;

        public FabricationServiceButton GetButton(int group, int index) => _groups[group][index];
    }
}
