namespace ZenveFen.GeometryAnalyzer.Enums
{
    /// <summary>
    /// How a cut is made: by another element's solid, or by the voids of a family instance.
    /// </summary>
    public enum CutType
    {
        Cut,
        Void
    }
}
