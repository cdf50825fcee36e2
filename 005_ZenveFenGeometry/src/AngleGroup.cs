namespace ZenveFen.Geometry
{
    /// <summary>
    /// The half turn that an angle measured round a full turn lies in: quadrants I and II (0 to pi)
    /// or III and IV (pi to 2pi).
    /// </summary>
    public enum AngleGroup
    {
        None,
        IAndII,
        IIIAndIV
    }
}
