using Prism.Events;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// Published with the main trimmer type when it is to be copied to every joined trimmer.
    /// </summary>
    public class SetTypeForAllJoinedTrimmersEvent : PubSubEvent<SerializedTypeByDepth>
    {
    }
}
