/*
 * Declares an empty interface that asks nothing of its implementers.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile
{
    public interface IHostObjectProfile
    {
    }
}
