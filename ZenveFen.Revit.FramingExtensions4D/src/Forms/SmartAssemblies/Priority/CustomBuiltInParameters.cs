namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// Values that a dimension note shows besides the host's parameters. They are stored by number beside the built-in parameters' numbers, which are negative, so they are numbered from 0 up.
    /// </summary>
    public enum CustomBuiltInParameters
    {
        INVALID = 0,
        CustomWidthAndHeight,
        FamilyName,
        FamilyNameAndType,
        Type
    }
}
