namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails
{
    /// <summary>
    /// The category of the detail families that a rule places; allcategories stands for every supported one.
    /// </summary>
    public enum SelectCategory
    {
        allcategories,
        structuralframing,
        structuralconnections,
        genericmodel,
        MechanicalEquipment,
        ElectricalEquipment,
        DuctFitting,
        PipeFitting,
        CableTrayFitting,
        ConduitFitting,
        DuctAccesories,
        PipeAccesories,
        FabricationDuctwork,
        All
    }
}
