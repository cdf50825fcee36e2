using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Common.Filtering.Implementations;
using ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters;
using ZenveFen.Common.Filtering.SelectionFilters;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PersistanceUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Providers
{
    /// <summary>
    /// Lets the user pick inserted sleepers (structural-material elements that carry saved sleeper
    /// insertion info), and uses the current selection when it fits: with a count of 1 only a
    /// selection of one, with any other count any selection that is not empty.
    /// </summary>
    public class InsertedSleeperProvider : IProvider<List<Element>>
    {
        private readonly DocumentContainer _docH;
        private readonly IProvider<GeneralElementSchema<SleeperInsertionInfo>> _sleeperPersistanceSchemaProvider;
        private readonly int _count;
        private readonly string _selectionMessage;

        public InsertedSleeperProvider(DocumentContainer docH,
            IProvider<GeneralElementSchema<SleeperInsertionInfo>> sleeperPersistanceSchemaProvider, int count,
            string selectionMessage)
        {
            _docH = docH;
            _sleeperPersistanceSchemaProvider = sleeperPersistanceSchemaProvider;
            _count = count;
            _selectionMessage = selectionMessage;
        }

        /// <summary>The sleepers selected or picked; null on cancel, an empty pick or any failure.</summary>
        public List<Element> Provide()
        {
            try
            {
                var filter = new CompositeElementAndFilter<Element>();
                filter.Filters.Add(GirderSideBeamsProvider.GetStrMaterialFilter());
                filter.Filters.Add(new ElementPredicateFilter(_sleeperPersistanceSchemaProvider.Provide().HasInfo));
                var selectionFilter = new SelectionFilterWithIFilter(filter);

                var sleepers = _docH.UiDoc.GetElementsFromSelection(selectionFilter);
                if (sleepers?.Count == 0 || (_count == 1 && sleepers?.Count != 1))
                {
                    sleepers = _docH.UiDoc.PromptUserToSelectInModelMultiEscape(ObjectType.Element,
                        selectionFilter, _selectionMessage, false, _count, false);
                }
                if (sleepers?.Count != 0)
                {
                    return sleepers;
                }
            }
            catch
            {
            }
            return null;
        }
    }
}
