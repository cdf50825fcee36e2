namespace ZenveFen.Common.ValueChecking.Interfaces
{
    /// <summary>
    /// Checks a value given as an object.
    /// </summary>
    public interface IValueCheckForObject
    {
    }
}
