namespace ZenveFen.Common.Filtering.Interfaces
{
    /// <summary>
    /// Tells whether an item belongs to the filtered set.
    /// </summary>
    public interface IFilter<in T>
    {
        string Name { get; set; }

        string Guid { get; set; }

        bool Belongs(T item);

        void Reset();
    }
}
