/*
 * Creates a plate block view model for one plate kind, passing the settings, document, type filter
 * and event aggregator straight through, with newFormulasEnabled deciding whether the cut type
 * rule can be shown.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

using Prism.Events;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel
{
    /// <summary>
    /// Builds the plate block view model for the given stud type.
    /// </summary>
    public static class PlateBlockVmFactory
    {
        /// <summary>
        /// extendEndsEnabled is ignored: the view model is always created with extend-ends off and
        /// as an instance configuration.
        /// </summary>
        public static PlateBlockVm Create(StudType studsType, PlateSettings plateSettings, 
            Document doc, TypesFilter typesFilter, 
            bool extendEndsEnabled, bool newFormulasEnabled,
            IEventAggregator eventAggregator)
        {
            // Fixed to true whatever the caller passes; PlateBlockVm hands it unchanged to its
            // custom join base.
            bool isInstanceConfiguration = true;

            // studsType becomes the view model's stud type, which picks the visible rules; for
            // TopStud or BottomStud it also picks the aggregator event published when block rows
            // are added or removed.
            return new PlateBlockVm(plateSettings, false, studsType,
                isInstanceConfiguration, typesFilter, doc, newFormulasEnabled, eventAggregator);
        }
    }
}
