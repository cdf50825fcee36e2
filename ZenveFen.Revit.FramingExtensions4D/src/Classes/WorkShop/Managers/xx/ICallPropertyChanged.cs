namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    /// <summary>
    /// Something whose bound properties are refreshed when a configuration changes.
    /// </summary>
    public interface ICallPropertyChanged
    {
        void OnPropertyChanged();
    }
}
