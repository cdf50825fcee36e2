/*
 * Contract with one parameterless, result-less call that updates studs.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public interface IStudsUpdater
    {
        void UpdateStuds();
    }
}
