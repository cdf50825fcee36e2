/*
 * Declares JoinConfigurationData, a class with no members of its own.
 */
namespace ZenveFen.Revit.FramingExtensions4D.FramingJoins.Configuration
{
    public class JoinConfigurationData
    {
    }
}
