/*
 * Marker interface with no members; implementing it only tags a type.
 */
namespace ZenveFen.CommonControls.UI.ItemsSelection
{
    public interface ICmbBoxRevit
    {
    }
}
