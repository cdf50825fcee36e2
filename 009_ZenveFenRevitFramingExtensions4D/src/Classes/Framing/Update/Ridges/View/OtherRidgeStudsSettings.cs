namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.View
{
    public struct OtherRidgeStudsSettings
    {
    }
}
