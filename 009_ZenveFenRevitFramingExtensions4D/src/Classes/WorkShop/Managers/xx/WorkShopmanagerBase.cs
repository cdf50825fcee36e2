namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    /// <summary>
    /// The base of the assembly (workshop) configurations, with the templates they use.
    /// </summary>
    public class WorkShopmanagerBase
    {
    }
}
