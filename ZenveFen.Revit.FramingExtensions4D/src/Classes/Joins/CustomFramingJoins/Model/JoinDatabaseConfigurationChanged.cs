using Prism.Events;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// Told when a custom join's stored configuration was saved, duplicated or renamed; it carries
    /// the join as it now stands.
    /// </summary>
    public class JoinDatabaseConfigurationChanged : PubSubEvent<CustomConnectionBaseBase>
    {
    }
}
