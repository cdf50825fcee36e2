namespace ZenveFen.Revit.WPFStyles.Base
{
    /// <summary>
    /// How a dialog's view model ended: the button that closed it, or the choice made in it.
    /// </summary>
    public enum ViewModelResult
    {
        None,
        Ok,
        OK,
        Windows_Ok,
        Cancel,
        Closed,
        Exit,
        DialogFalse,
        SelectConfigByParameter,
        ConfigurationByParameter,
        Config_For_Elements,
        ReadFromElements
    }
}
