namespace ZenveFen.BimCore.Enums
{
    /// <summary>
    /// Where a parameter was read from: the element, its type or family, the element's host, or
    /// calculated.
    /// </summary>
    public enum ParameterSource
    {
        Undefined,
        Instance,
        InstanceShared,
        Type,
        TypeShared,
        Family,
        FamilyShared,
        HostInstance,
        HostInstanceShared,
        HostType,
        HostTypeShared,
        HostFamily,
        HostFamilyShared,
        Calculated
    }
}
