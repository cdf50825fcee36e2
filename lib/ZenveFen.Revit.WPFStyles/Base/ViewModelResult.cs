namespace ZenveFen.Revit.WPFStyles.Base
{
    /// <summary>
    /// How a dialog's view model ended: the button that closed it, or the choice made in it. A dialog
    /// closed without OK is one result, under each name its callers read it by; so is the choice of the
    /// configuration by the elements' parameter.
    /// </summary>
    public enum ViewModelResult
    {
        None,
        Ok,
        OK,
        Windows_Ok,
        Cancel,
        Closed = Cancel,
        Exit = Cancel,
        DialogFalse = Cancel,
        SelectConfigByParameter,
        ConfigurationByParameter = SelectConfigByParameter,
        Config_For_Elements = SelectConfigByParameter,
        ReadFromElements = SelectConfigByParameter
    }
}
