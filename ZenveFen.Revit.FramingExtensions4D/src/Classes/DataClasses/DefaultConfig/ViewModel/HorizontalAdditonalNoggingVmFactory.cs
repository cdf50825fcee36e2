/*
 * Builds the view model for a block nogging placed on a horizontal additional element, using the
 * element's create data and its frame. A HorAdditionalElementVM is built first from the settings
 * and frame. It is then handed to the NoggingBlockVm along with the block part of the same
 * settings, so both read from one settings object and the frame's configuration type.
 */
using Autodesk.Revit.DB;
using Prism.Events;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public static class HorizontalAdditonalNoggingVmFactory
    {
        public static NoggingBlockVm CreateStandard(
            AdditionalElementCreateData settings
            ,TotalFrame frame
            ,TypesFilter typesFilter
            ,bool extendEndsEnabled
            ,Document doc
            ,FormShowReason formShowReason
            ,IEventAggregator eventAggregator
            )
        {
            // Fixed angles are never enabled for noggings built here.
            var isFixedAnglesEnabled = false;
            // Formula support comes from the frame's tool settings, and showReason is set through
            // the object initializer after the constructor runs.
            var horizontalAdditionalElementVm = new HorAdditionalElementVM(
                settings
                , typesFilter
                , frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements
                , frame.GetConfigurationType()
                , frame)
                {
                    showReason = formShowReason
                };

            // No filter is passed; the stud type and nogging type mark the result as a horizontal
            // additional nogging.
            var vm = new NoggingBlockVm(
                noggingSettings: settings.NoggingSettings.Block
                , filter: null
                , extendEnds: extendEndsEnabled
                , studType: StudType.HorAdditionalElementStud
                , configurationType: frame.GetConfigurationType()
                , isFixedAnglesEnabled: isFixedAnglesEnabled
                , typesFilter: typesFilter
                , doc: doc
                , typeOfNogging: TypeOfNogging.HorizontalAdditionalNogging
                , eventAggregator: eventAggregator
                , horAdditionalElementVM: horizontalAdditionalElementVm
            );

            return vm;
        }
    }
}
