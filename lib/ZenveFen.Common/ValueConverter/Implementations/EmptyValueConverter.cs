using ZenveFen.Common.ValueConverter.Interfaces;

namespace ZenveFen.Common.ValueConverter.Implementations
{
    /// <summary>
    /// Gives the value back unchanged.
    /// </summary>
    public class EmptyValueConverter : IValueConverter<object, object>
    {
        public object Convert(object value)
        {
            return value;
        }
    }
}
