namespace ZenveFen.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.AddVirtualLayerProjectSettings
{
    /// <summary>
    /// Whether the frame hosts of a project get virtual layers: an external one on exterior walls,
    /// an external and an internal one on interior walls.
    /// </summary>
    public class ProjectVirtualLayerSettings
    {
        public bool AddVirtualExternalLayerToExternalWalls { get; set; }

        public bool AddBothVirtualLayersForInternalWalls { get; set; }
    }
}
