namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public interface IElementCachedParameters
    {
    }
}
