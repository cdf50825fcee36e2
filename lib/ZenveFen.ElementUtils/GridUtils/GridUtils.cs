namespace ZenveFen.ElementUtils.GridUtils
{
    /// <summary>
    /// Grids and the planes they stand in.
    /// </summary>
    public class GridUtils
    {
    }
}
