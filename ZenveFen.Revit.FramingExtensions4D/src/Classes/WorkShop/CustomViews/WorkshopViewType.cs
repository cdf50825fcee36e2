namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews
{
    /// <summary>
    /// Whether a view is a view of an assembly or a free section view made without one.
    /// </summary>
    public enum WorkshopViewType
    {
        AssemblyView,
        FreeSectionView,
    }
}
