using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils.PersistanceUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Providers
{
    /// <summary>
    /// All the inserted sleepers of the roofs that the selected sleepers were inserted on: every
    /// element of the document whose saved sleeper insertion info names one of those roofs.
    /// </summary>
    public class AllInsertedSleepersBySelectionProvider : IProvider<List<Element>>
    {
        private readonly DocumentContainer _docH;
        private readonly IProvider<GeneralElementSchema<SleeperInsertionInfo>> _sleeperPersistanceSchemaProvider;
        private readonly IProvider<List<Element>> _selectedSleepersProvider;

        public AllInsertedSleepersBySelectionProvider(DocumentContainer docH,
            IProvider<GeneralElementSchema<SleeperInsertionInfo>> sleeperPersistanceSchemaProvider,
            IProvider<List<Element>> selectedSleepersProvider)
        {
            _docH = docH;
            _sleeperPersistanceSchemaProvider = sleeperPersistanceSchemaProvider;
            _selectedSleepersProvider = selectedSleepersProvider;
        }

        /// <summary>The sleepers; null when none was selected.</summary>
        public List<Element> Provide()
        {
            List<Element> selected = _selectedSleepersProvider.Provide();
            if (selected == null || selected.Count == 0)
            {
                return null;
            }
            var schema = _sleeperPersistanceSchemaProvider.Provide();
            var roofs = new HashSet<string>(selected.Select(x => schema.GetInfo(x)?.RoofGuid).Where(x => x != null));
            return new FilteredElementCollector(_docH.Doc).WhereElementIsNotElementType()
                .Where(x => schema.HasInfo(x) && roofs.Contains(schema.GetInfo(x).RoofGuid))
                .ToList();
        }
    }
}
