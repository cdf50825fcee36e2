using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// A settings page that shows two tabs (for example simple and custom header settings): its
    /// rows hold the pages of each tab as their values.
    /// </summary>
    public class DoubleTabOpeningRuleParameterProviderBase : RuleParameterProviderBase
    {
        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; }
    }
}
