namespace ZenveFen.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// The colour of the header of a tab or group box of a tree configuration window: black when
    /// all is well, green or red to show a found or missing item, black with a red outline for one
    /// that is set and not used.
    /// </summary>
    public enum CustomTabControlHeaderColor
    {
        Black,
        Green,
        Red,
        BlackRedOutline
    }
}
