/*
 * Sorts FrameLayerType values into groups by fixed lists of members: framing (main and secondary),
 * sheathing, paneling and siding. It also maps a type to its configuration name. The checks are
 * stateless extension methods, so callers can write layerType.IsFraming(). A member missing from
 * every list returns false from every check, as do All, NoFrame, the nailers, battens, Batting and
 * IsolationAndMembrane. IsFraming and IsSheathingOrPaneling are built on the smaller checks, so a
 * spelling added to one of those carries through.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// Sorts the kinds of layer: the framed ones, sheathing, paneling and siding.
    /// </summary>
    public static class FrameLayerTypeUtils
    {
        /// <summary>
        /// Secondary and SecondaryFrame are not in this case list, but the default branch hands
        /// them to IsSecomdaryFrame, so IsFraming is true for them as well.
        /// </summary>
        public static bool IsFraming(this FrameLayerType layerType)
        {
            switch (layerType)
            {
                case FrameLayerType.Frame:
                case FrameLayerType.FrameLayer:
                case FrameLayerType.MainFrame:
                case FrameLayerType.Main:
                case FrameLayerType.Structural:
                case FrameLayerType.StudWall:
                case FrameLayerType.VerticalFrame:
                case FrameLayerType.WoodLog:
                    return true;
                default:
                    return IsSecomdaryFrame(layerType);
            }
        }

        public static bool IsSecomdaryFrame(this FrameLayerType layerType) =>
            layerType == FrameLayerType.Secondary || layerType == FrameLayerType.SecondaryFrame;

        public static bool IsSheathing(this FrameLayerType layerType)
        {
            switch (layerType)
            {
                case FrameLayerType.Sheathing:
                case FrameLayerType.Sheating:
                case FrameLayerType.Sheeting:
                case FrameLayerType.Sheeting2:
                case FrameLayerType.ExteriorSheeting:
                // ExteriorPanelHDF counts as sheathing, so IsPaneling is false for it, while
                // IsSheathingOrPaneling is true.
                case FrameLayerType.ExteriorPanelHDF:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsPaneling(this FrameLayerType layerType) =>
            layerType == FrameLayerType.Panel || layerType == FrameLayerType.Paneling || layerType == FrameLayerType.Pan;

        public static bool IsSheathingOrPaneling(this FrameLayerType layerType) => IsSheathing(layerType) || IsPaneling(layerType);

        public static bool IsSiding(this FrameLayerType layerType) =>
            layerType == FrameLayerType.Siding || layerType == FrameLayerType.HorizontalSiding || layerType == FrameLayerType.VerticalSiding;

        /// <summary>The name of the configuration kept for the kind of layer: the name the layer shows.</summary>
        public static string ToConfigurationName(this FrameLayerType layerType) => layerType.GetDescription();
    }
}
