namespace ZenveFen.Common.ValueConverter.Interfaces
{
    /// <summary>
    /// Converts a value from one form into another.
    /// </summary>
    public interface IValueConverter<TFrom, TTo>
    {
        TTo Convert(TFrom value);
    }
}
