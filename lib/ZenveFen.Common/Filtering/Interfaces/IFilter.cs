namespace ZenveFen.Common.Filtering.Interfaces
{
    /// <summary>
    /// Tells whether an item belongs to what the filter lets through. Name and Guid identify the
    /// filter where filters are offered for choice.
    /// </summary>
    public interface IFilter<T>
    {
        string Name { get; set; }

        string Guid { get; set; }

        bool Belongs(T item);

        void Reset();
    }
}
