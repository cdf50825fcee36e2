namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// How loading a family type went.
    /// </summary>
    public enum LoadFamilyResult
    {
        Other,
        AlreadyLoaded,
        Loaded,
        FileNotFound,
        Failed
    }
}
