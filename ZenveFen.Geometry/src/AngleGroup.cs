namespace ZenveFen.Geometry
{
    /// <summary>
    /// The half turn that an angle measured round a full turn lies in.
    /// </summary>
    public enum AngleGroup
    {
    }
}
