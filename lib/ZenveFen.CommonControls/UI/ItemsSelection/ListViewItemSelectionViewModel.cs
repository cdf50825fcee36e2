namespace ZenveFen.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// The items of a list with the ones selected, for a list view.
    /// </summary>
    public class ListViewItemSelectionViewModel<T>
    {
    }
}
