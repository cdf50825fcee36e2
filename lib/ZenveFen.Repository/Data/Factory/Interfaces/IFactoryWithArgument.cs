namespace ZenveFen.Repository.Data.Factory.Interfaces
{
    /// <summary>
    /// Makes a new T for the argument given.
    /// </summary>
    public interface IFactory<out T, in TArgument>
    {
        T Construct(TArgument argument);
    }
}
