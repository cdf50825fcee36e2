/*
 * Layer kinds used for host naming in CNC export; Invalid is 0, and the others run from 1 to 11.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum HostNamingLayerType
    {
        Invalid = 0,
        MainFrame = 1,
        SecondaryFrame = 2,
        VerticalNailer = 3,
        HorizontalNailer = 4,
        Siding = 5,
        VerticalSiding = 6,
        HorizontalSiding = 7,
        Sheeting = 8,
        Membrane = 9,
        NailersMarking = 10,
        Panel = 11,
        /// <summary>
        /// LocalFrame is an alias with SecondaryFrame's value 2, not a separate kind.
        /// </summary>
        LocalFrame = SecondaryFrame
    }
}
