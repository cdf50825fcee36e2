/*
 * Contract with one parameterless Update call for trimmer updates.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
    public interface IUpdater
    {
        void Update();
    }
}
