/*
 * Defines a visible opening-rule tab for plates, grouped under the fixed name "PlatesDoubleTab"
 * and bound to the given stud type.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;

public class PlatesDoubleTab : DoubleTabOpeningRuleParameterProviderBase
{
    public PlatesDoubleTab(StudType studType)
    {
        IsVisible = true;
        GroupName = "PlatesDoubleTab";
        StudsType = studType;
        // The rule parameter collection always starts empty for each new tab.
        RuleParameters = new ObservableCollectionEx<Forms.RP.RuleParameterExtended>();
    }
}
