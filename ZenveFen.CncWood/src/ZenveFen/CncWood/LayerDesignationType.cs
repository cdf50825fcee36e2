/*
 * Role of a frame layer; Invalid is zero and so the default, while Unknown is a separate last
 * value.
 */
namespace ZenveFen.CncWood
{
    public enum LayerDesignationType
    {
        Invalid,

        MainFrame,

        SecondaryFrame,

        VerticalNailer,

        HorizontalNailer,

        VerticalSiding,

        HorizontalSiding,

        Sheathing,

        Membrane,

        NailersMarking,

        Panel,

        Insulation,

        Unknown,
    }
}
