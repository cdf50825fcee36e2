/*
 * Contract for an item with two selection flags, a prefix, a suffix and a read-only display name.
 */
namespace ZenveFen.CommonControls.Interfaces.Dimensions
{
    public interface ISelectableItemBetweenAvailableAndSelected
    {
        bool IsSelected { get; set; }
        bool IsSelectedSelected { get; set; }
        string Prefix { get; set; }
        string Suffix { get; set; }
        string DisplayName { get; }
    }
}
