namespace ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening
{
    public enum TrimmerType
    {
    }
}
