namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class SideOffsetBase
    {
    }
}
