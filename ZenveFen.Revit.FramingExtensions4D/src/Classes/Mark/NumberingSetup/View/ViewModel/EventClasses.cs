/*
 * Declares three Prism pub-sub events that carry no payload, so subscribers match on the event
 * type alone.
 */
using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel
{

    #region event
    public class SortMarkConfigurationsPathChangedEvent : PubSubEvent
    {
    }

    public class SortMarkConfigurationsSomeConfigurationsFoundEvent : PubSubEvent
    {
    }

    public class SortMarkConfigurationsNoneConfigurationsFoundEvent : PubSubEvent
    {
    }
    #endregion
}
