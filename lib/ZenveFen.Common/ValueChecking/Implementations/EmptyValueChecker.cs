using ZenveFen.Common.ValueChecking.Interfaces;

namespace ZenveFen.Common.ValueChecking.Implementations
{
    /// <summary>
    /// A value check that checks nothing.
    /// </summary>
    public class EmptyValueChecker : IValueCheckForObject
    {
    }
}
