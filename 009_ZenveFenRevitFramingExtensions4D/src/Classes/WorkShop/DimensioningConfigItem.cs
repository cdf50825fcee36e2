namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class DimensioningConfigItem
    {
    }
}
