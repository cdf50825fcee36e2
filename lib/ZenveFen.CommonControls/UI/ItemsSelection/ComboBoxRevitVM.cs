namespace ZenveFen.CommonControls.UI.ItemsSelection
{
    public class ComboBoxRevitVM
    {
    }
}
