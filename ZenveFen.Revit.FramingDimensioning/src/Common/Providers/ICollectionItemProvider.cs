using System.Collections.Generic;

namespace ZenveFen.Revit.FramingDimensioning.Common.Providers
{
    /// <summary>
    /// Picks one item of a collection.
    /// </summary>
    public interface ICollectionItemProvider<T>
    {
        T Provide(IEnumerable<T> items);
    }
}
