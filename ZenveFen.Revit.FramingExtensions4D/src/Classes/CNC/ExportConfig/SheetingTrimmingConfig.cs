using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// How sheathing is trimmed for CNC export: one item per kind of edge.
    /// </summary>
    public class SheetingTrimmingConfig : UiGroupCaption
    {
        public List<SheetingTrimmingConfigItem> ConfigItems { get; set; } = new List<SheetingTrimmingConfigItem>();

        /// <summary>How inner loops of arcs only (round holes) are cut.</summary>
        public RoundOvelappingHolesOperationType OvelerlappingRoundHolesCommandType { get; set; }

        /// <summary>Round holes wider than this diameter are cut with LargeRoundHolesCommandType, the others with RoundHolesCommandType.</summary>
        public double LargeRoundHolesDiameter { get; set; }

        public RoundOvelappingHolesOperationType LargeRoundHolesCommandType { get; set; }

        public RoundOvelappingHolesOperationType RoundHolesCommandType { get; set; }

        /// <summary>Round holes on the sheet's edge are trimmed as inner loops.</summary>
        public bool TreatRoundEdgeHolesAsInner { get; set; }

        /// <summary>The item of the kind of edge that curves of this trim category are cut by.</summary>
        public SheetingTrimmingConfigItem CombineCurvesForSide(TrimCategoryEnum trimCategory)
        {
            SheetingTrimmingType type;
            switch (trimCategory)
            {
                case TrimCategoryEnum.Left:
                case TrimCategoryEnum.Right:
                    type = SheetingTrimmingType.LeftRightSides;
                    break;
                case TrimCategoryEnum.Bottom:
                case TrimCategoryEnum.Top:
                    type = SheetingTrimmingType.UpperLowerSides;
                    break;
                case TrimCategoryEnum.InnerSideLoop:
                    type = SheetingTrimmingType.InnerSideCurves;
                    break;
                case TrimCategoryEnum.InnerLoop:
                    type = SheetingTrimmingType.InnerLoops;
                    break;
                case TrimCategoryEnum.RoundLoop:
                    type = SheetingTrimmingType.RoundLoops;
                    break;
                default:
                    type = SheetingTrimmingType.Internal;
                    break;
            }
            return ConfigItems.Find(x => x.TrimmingType == type);
        }

        /// <summary>
        /// One item per kind of edge, all trimmed with PSG and no tilt: opening edges and holes
        /// with control code 121, the sheet's ends, sides and inner edges with 211.
        /// </summary>
        public static SheetingTrimmingConfig InitNew()
        {
            var conf = new SheetingTrimmingConfig();
            conf.ConfigItems.AddRange(GetDefaultItems());
            return conf;
        }

        /// <summary>Adds the default item of each kind of edge that a file saved earlier lacks.</summary>
        public void AddMissing()
        {
            if (ConfigItems == null)
            {
                ConfigItems = new List<SheetingTrimmingConfigItem>();
            }
            foreach (var item in GetDefaultItems())
            {
                if (!ConfigItems.Exists(x => x.TrimmingType == item.TrimmingType))
                {
                    ConfigItems.Add(item);
                }
            }
        }

        private static IEnumerable<SheetingTrimmingConfigItem> GetDefaultItems()
        {
            yield return new SheetingTrimmingConfigItem(SheetingTrimmingType.OpeningEdges_Nr1, true, 121, TrimmingOperationType.PSG, 0.0);
            yield return new SheetingTrimmingConfigItem(SheetingTrimmingType.SheetingEnds_Nr2, true, 211, TrimmingOperationType.PSG, 0.0);
            yield return new SheetingTrimmingConfigItem(SheetingTrimmingType.SheetingSides_Nr3, true, 211, TrimmingOperationType.PSG, 0.0);
            yield return new SheetingTrimmingConfigItem(SheetingTrimmingType.SheetingHoles_Nr4, true, 121, TrimmingOperationType.PSG, 0.0);
            yield return new SheetingTrimmingConfigItem(SheetingTrimmingType.SheetingHoles_Nr5, true, 121, TrimmingOperationType.PSG, 0.0);
            yield return new SheetingTrimmingConfigItem(SheetingTrimmingType.InternalSheatingEdges_Nr6, true, 211, TrimmingOperationType.PSG, 0.0);
        }
    }
}
