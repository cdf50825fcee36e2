using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge
{
    /// <summary>
    /// A ridge page that holds two pages (the simple and the cripple ridge studs of the top or of
    /// the bottom) as nested tabs: its one row carries both.
    /// </summary>
    public class SimpleAndCrippleRidgeDoubleTab : RuleParameterProviderBase
    {
        public SimpleAndCrippleRidgeDoubleTab()
        {
            GroupName = "Ridge";
        }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; } = new ObservableCollectionEx<RuleParameterExtended>();
    }
}
