namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// WallFrame is the zero value and the default when unset.
    /// </summary>
    public enum FrameHostType
    {
        WallFrame,
        FloorFrame,
        RoofFrame,
        TrussFrame,
        RafterFrame,
        CltFrame,
        NONE,

        /// <summary>The host type whose details face against the datum normal.</summary>
        SSET,
        BasePlateFrame,
        StructuralFramingFrame,

        /// <summary>A balloon frame (studs running the full height of the storeys).</summary>
        Balloon
    }
}
