namespace ZenveFen.SplitExtentions.Enums
{
    /// <summary>
    /// How a value is checked against its lower bound: Less rejects values below it, LessOrEqual
    /// rejects the bound itself as well.
    /// </summary>
    public enum ValidationType
    {
        Less,
        LessOrEqual
    }
}
