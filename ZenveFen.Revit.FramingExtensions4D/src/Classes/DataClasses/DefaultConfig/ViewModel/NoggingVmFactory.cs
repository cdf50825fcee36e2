/*
 * Builds a nogging row page in two steps: first a NoggingInfoVM over the row's Settings, then a
 * NoggingBlockVm over the row's Block that takes the first page as its filter.
 */
using Autodesk.Revit.DB;
using Prism.Events;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public static class NoggingVmFactory
    {
        /// <summary>
        /// The page of a row of noggings of the given kind and place: its placement page over the
        /// row's settings, and its block.
        /// </summary>
        public static NoggingBlockVm CreateStandard(NoggingSettings settings, ConfigurationType ct, TypeOfNogging typeOfNogging, int index,
            TypesFilter typesFilter, bool extendEndsEnabled, Document doc, IEventAggregator eventAggregator)
        {
            // This page is built first because the block page takes it as its filter and reads its
            // StudsType.
            var filter = new NoggingInfoVM(settings.Settings, ct, typeOfNogging, index, typesFilter, extendEndsEnabled);
            // Pages built here always have fixed angles turned off, and both pages receive the
            // same extendEnds flag.
            return new NoggingBlockVm(
                noggingSettings: settings.Block
                , filter: filter
                , extendEnds: extendEndsEnabled
                , studType: filter.StudsType
                , configurationType: ct
                , isFixedAnglesEnabled: false
                , typesFilter: typesFilter
                , doc: doc
                , typeOfNogging: typeOfNogging
                , eventAggregator: eventAggregator);
        }
    }
}
