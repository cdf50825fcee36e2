namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.View
{
    /// <summary>
    /// The ridge settings that belong to no ridge block: whether the top plates are connected
    /// over the ridges (the ridge plates gap switch).
    /// </summary>
    public class OtherRidgeStudsSettings
    {
        public bool TopPlatesConnected { get; set; }
    }
}
