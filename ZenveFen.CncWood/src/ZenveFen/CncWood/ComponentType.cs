namespace ZenveFen.CncWood
{
    //read-only table
    public enum ComponentType
    {
        /// <summary>
        /// Invalid is first, so a default ComponentType is Invalid.
        /// </summary>
        Invalid,

        /// <summary>
        /// Bottom stud
        /// </summary>
        BottomStud,

        /// <summary>
        /// Top stud 
        /// </summary>
        TopStud,

        /// <summary>
        /// Vertical stud
        /// </summary>
        VerticalStud,

        /// <summary>
        /// Horizontal stud
        /// </summary>
        HorizontalStud,

        /// <summary>
        /// Vertical nailer
        /// </summary>
        VerticalNailer,

        /// <summary>
        /// Horizontal nailer
        /// </summary>
        HorizontalNailer,

        /// <summary>
        /// Vertical siding
        /// </summary>
        VerticalSiding,

        /// <summary>
        /// Horizontal siding
        /// </summary>
        HorizontalSiding,

        /// <summary>
        /// Sheathing
        /// </summary>
        Sheathing,

        /// <summary>
        /// Membrane
        /// </summary>
        Membrane,

        /// <summary>
        /// Insulation
        /// </summary>
        Insulation,

        /// <summary>
        /// Panel box
        /// </summary>
        Panel,

        /// <summary>
        /// Floor beam BT4
        /// </summary>
        BT4,

        /// <summary>
        /// Floor beam BT6
        /// </summary>
        BT6,

        /// <summary>
        /// Roof / Floor outriger
        /// </summary>
        AngularStud,

        /// <summary>
        /// Stud
        /// </summary>
        Stud,

        /// <summary>
        /// Nailer
        /// </summary>
        Nailer,

        /// <summary>
        /// Siding
        /// </summary>
        Siding,

        /// <summary>
        /// BTn
        /// </summary>
        BTn,

        /// <summary>
        /// EBT
        /// </summary>
        EBT,

        /// <summary>
        /// Module
        /// </summary>
        Module,
    }
}
