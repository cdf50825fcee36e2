/*
 * Creates or updates top cripples, told whether a header frame exists.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    public interface ITopCrippleUpdater
    {
        void CreateUpdateTopCripples(bool headerFrameExists);
    }
}
