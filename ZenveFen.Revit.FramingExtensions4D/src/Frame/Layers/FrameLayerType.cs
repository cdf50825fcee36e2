/*
 * Names the kinds of layer a frame can stand in. Some kinds appear under several spellings, such
 * as Sheathing, Sheating and Sheeting, or Panel, Paneling and Pan. FrameLayerTypeUtils sorts these
 * spellings into the same groups.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// The kind of layer that a frame stands in.
    /// </summary>
    public enum FrameLayerType
    {
        /// <summary>
        /// INVALID is the value 0, the default of an unset FrameLayerType. INVALID, NONE, None, NA
        /// and Undefined fall into no group that FrameLayerTypeUtils checks.
        /// </summary>
        INVALID,
        NONE,
        None,
        NA,
        Undefined,
        All,
        Frame,
        FrameLayer,
        MainFrame,
        Main,
        Structural,
        StudWall,
        VerticalFrame,
        NoFrame,
        Secondary,
        SecondaryFrame,
        WoodLog,
        Sheathing,
        Sheating,
        Sheeting,
        Sheeting2,
        ExteriorSheeting,
        ExteriorPanelHDF,
        Panel,
        Paneling,
        Pan,
        Siding,
        HorizontalSiding,
        VerticalSiding,
        Nailer,
        HorizontalNailer,
        HorizontalNailerFirstLayer,
        VerticalNailer,
        VerticalNailerFirstLayer,
        Battens,
        InteriorBattens,
        Batting,
        IsolationAndMembrane,
    }
}
