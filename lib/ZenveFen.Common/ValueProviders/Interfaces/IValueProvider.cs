namespace ZenveFen.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Gives a value of TResult for an argument of TArg.
    /// </summary>
    public interface IValueProvider<TArg, TResult>
    {
        TResult Provide(TArg arg);
    }
}
