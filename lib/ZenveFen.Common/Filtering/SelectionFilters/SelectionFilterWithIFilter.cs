namespace ZenveFen.Common.Filtering.SelectionFilters
{
    public class SelectionFilterWithIFilter
    {
    }
}
