namespace ZenveFen.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// Whether a layer is framed with the configuration it names, or the user picks one each time.
    /// </summary>
    public enum LayerConfigurationLinking
    {
        Linking_NoLink,
        Linking_PromptToPick,
    }
}
