namespace ZenveFen.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Gives a value without input.
    /// </summary>
    public interface IProvider<out T>
    {
        T Provide();
    }
}
