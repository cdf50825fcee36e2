/*
 * Filter that accepts every item, null included; Reset does nothing, and Name and Guid are plain
 * properties.
 */
namespace ZenveFen.Revit.FramingDimensioning.Common.Searching.Filters
{
    public class EmptyFilter : IFilter
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        public bool Belongs(object item)
        {
            return true;
        }

        public void Reset()
        { }
    }
}
