/*
 * Contract with a single parameterless Cut call for custom connections.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public interface ICustomConnectionCutter
    {
        void Cut();
    }
}
