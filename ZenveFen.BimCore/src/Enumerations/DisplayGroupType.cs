namespace ZenveFen.BimCore.Enumerations
{
    /// <summary>
    /// How a parameter is shown.
    /// </summary>
    public enum DisplayGroupType
    {
        Column
    }
}
