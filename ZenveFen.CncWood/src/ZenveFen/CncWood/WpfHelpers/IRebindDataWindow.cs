/*
 * Lets a window bind a new configuration object of type T.
 */
namespace ZenveFen.CncWood.WpfHelpers
{
    public interface IRebindDataWindow<T>
    {
        void BindCurrentConfig(T data);
    }
}
