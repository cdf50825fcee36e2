namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// How a row of noggings is laid diagonally between the members it joins (None: straight).
    /// </summary>
    public class DiagonalNoggingSettings
    {
        public DiagonalNoggingPlacementType PlacementType { get; set; }
    }
}
