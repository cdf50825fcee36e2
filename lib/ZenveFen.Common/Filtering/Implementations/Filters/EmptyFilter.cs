using ZenveFen.Common.Filtering.Interfaces;

namespace ZenveFen.Common.Filtering.Implementations.Filters
{
    /// <summary>
    /// A filter that lets every item through.
    /// </summary>
    public class EmptyFilter<T> : IFilter<T>
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        public bool Belongs(T item)
        {
            return true;
        }

        public void Reset()
        {
        }
    }
}
