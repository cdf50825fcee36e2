using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.CncWood.Utils
{
    /// <summary>
    /// The kinds of component that the exporters write, as the layers and members give them.
    /// </summary>
    public static partial class HelperUtils
    {
        public static bool IsNailer(ComponentType type)
        {
            return type == ComponentType.Nailer || type == ComponentType.VerticalNailer || type == ComponentType.HorizontalNailer;
        }

        public static bool IsSiding(ComponentType type)
        {
            return type == ComponentType.Siding || type == ComponentType.VerticalSiding || type == ComponentType.HorizontalSiding;
        }

        /// <summary>
        /// The component of a layer of that designation (the one of the same name); Invalid for
        /// a designation that names no component.
        /// </summary>
        public static ComponentType DefineComponentType(LayerDesignationType layerDesignation)
        {
            switch (layerDesignation)
            {
                case LayerDesignationType.VerticalNailer: return ComponentType.VerticalNailer;
                case LayerDesignationType.HorizontalNailer: return ComponentType.HorizontalNailer;
                case LayerDesignationType.VerticalSiding: return ComponentType.VerticalSiding;
                case LayerDesignationType.HorizontalSiding: return ComponentType.HorizontalSiding;
                case LayerDesignationType.Sheathing: return ComponentType.Sheathing;
                case LayerDesignationType.Membrane: return ComponentType.Membrane;
                case LayerDesignationType.Panel: return ComponentType.Panel;
                case LayerDesignationType.Insulation: return ComponentType.Insulation;
                default: return ComponentType.Invalid;
            }
        }

        /// <summary>
        /// The component that a framing member is: a member of a nailer or siding frame is that
        /// nailer or siding; a bottom or top plate of one of the layer's frames is a bottom or top
        /// stud; any other member a vertical stud when it runs along the frame's bottom-to-top,
        /// else a horizontal one (a frame exported rotated by 90 degrees has its vectors turned already,
        /// by its bounding planes' provider).
        /// </summary>
        public static ComponentType DefineComponentType(IParsedBeam beam, Element host, List<TotalFrame> layerTotalFrames,
            FrameVectors frameVectors, bool rotated90Clockwise)
        {
            var frames = layerTotalFrames?.Where(f => f != null).ToList() ?? new List<TotalFrame>();
            switch (frames.Select(f => f.GetConfigurationType()).FirstOrDefault())
            {
                case ConfigurationType.WoodNailer: return ComponentType.VerticalNailer;
                case ConfigurationType.HorizontalNailer: return ComponentType.HorizontalNailer;
                case ConfigurationType.Siding: return ComponentType.HorizontalSiding;
                case ConfigurationType.VerticalSiding: return ComponentType.VerticalSiding;
            }
            StudType studType = frames.Select(f => f.GetStudTypeOfElement(beam.E)).FirstOrDefault(t => t != StudType.INVALID);
            if (studType == StudType.BottomStud) return ComponentType.BottomStud;
            if (studType == StudType.TopStud) return ComponentType.TopStud;
            bool vertical = beam.LoctionLineDirection().IsAlmostEqualTo(frameVectors.BottomToTop) ||
                            beam.LoctionLineDirection().IsAlmostEqualTo(frameVectors.BottomToTop.Negate());
            return vertical ? ComponentType.VerticalStud : ComponentType.HorizontalStud;
        }

        /// <summary>
        /// The kind of member that the element is, for its marking rules: a detail, a log, a plate
        /// or a stud (in that order, as the members' usage tells them apart); None for any other.
        /// </summary>
        public static CNCElementType DefineCncElementType(Element element)
        {
            if (element.IsDetail()) return CNCElementType.Detail;
            if (element.IsLog()) return CNCElementType.Log;
            if (element.IsPlateByContains()) return CNCElementType.Plate;
            if (element.IsStudByContainsOrEmptyUsage()) return CNCElementType.Stud;
            return CNCElementType.None;
        }
    }
}
