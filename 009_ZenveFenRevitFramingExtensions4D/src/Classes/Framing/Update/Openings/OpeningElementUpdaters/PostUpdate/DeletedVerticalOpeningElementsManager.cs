namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate
{
    public class DeletedVerticalOpeningElementsManager
    {
    }
}
