namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// How the geometry that smart assemblies dimension is read.
    /// </summary>
    public static class CopiedGeometryHelper
    {
        /// <summary>
        /// Set when the geometry is read as a view shows it: its edges are then used for dimensions
        /// only where they carry end point references. Off by default.
        /// </summary>
        public static bool SM_USE_VIEW_Geometry = false;
    }
}
