namespace ZenveFen.CncWood
{
    /// <summary>
    /// The kind of a layer of a framed host: its inner and outer side, and the sheeting layers that
    /// the WUP export trims.
    /// </summary>
    public enum LayerType
    {
        Interior,
        Exterior,
        OSB,
        Sheathing,
        Cladding,
        CavityWall,
        VerticalExteriorSheating,
        VerticalInteriorSheating
    }
}
