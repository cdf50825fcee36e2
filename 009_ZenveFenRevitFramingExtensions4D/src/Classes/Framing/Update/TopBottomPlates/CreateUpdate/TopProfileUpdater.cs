namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class TopProfileUpdater
    {
    }
}
