namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    public enum SplitMode
    {
    }
}
