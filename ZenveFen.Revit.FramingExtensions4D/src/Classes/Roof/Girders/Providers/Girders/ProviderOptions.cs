namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Girders;

/// <summary>
/// How many inserted elements a provider of them asks for, as the count it is given.
/// </summary>
public static class ProviderOptions
{
    /// <summary>One element: the one selected, else one picked in the model.</summary>
    public const int SelectFromModelIfAbsent = 1;
}
