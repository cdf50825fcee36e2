namespace ZenveFen.Global
{
    /// <summary>
    /// How a tool's window stands to Revit: modal, modeless, or modeless and kept as the active window.
    /// </summary>
    public enum FormDialogType
    {
        Modal,
        Modeless,
        KeepActveWindow,
    }
}
