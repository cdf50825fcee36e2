namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    public class GuidAndName
    {
    }
}
