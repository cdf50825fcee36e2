using System;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Prism.Events;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The page of an additional vertical element: the block of its members and where it is
    /// locked, as its settings hold them.
    /// </summary>
    public class AdditionalVerticalElementBlockVm : AdditionalVerticalBlockVm
    {
        public AdditionalVerticalElementBlockVm(AdditionalVerticalInfo info, AdditionalElementType additionalElementType, StudType studType,
            bool extendEndsEnabled, bool isInstanceConfiguration, TypesFilter typesFilter, Document doc,
            Action<bool> selectExternalElementChanged, bool isLeft, IEventAggregator eventAggregator)
            : base(info.Settings, extendEndsEnabled, studType, isInstanceConfiguration, typesFilter, doc, selectExternalElementChanged, isLeft, eventAggregator)
        {
        }

        /// <summary>
        /// A change of the page's rows: the rows of the block already keep each other consistent
        /// through their own handlers, so nothing more follows here.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
