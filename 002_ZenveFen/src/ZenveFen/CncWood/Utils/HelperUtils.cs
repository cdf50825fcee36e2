using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.StorageClasses;

namespace ZenveFen.CncWood.Utils
{
    /// <summary>
    /// The kinds of component that the exporters write, as the layers and members give them.
    /// </summary>
    public static class HelperUtils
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
