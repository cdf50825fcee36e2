using ZenveFen.CompoundStructureExtensions.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    /// <summary>
    /// Where a layer of the wall in the rows meets a layer of the wall in the columns at a joint,
    /// and whether the row's layer runs on through the column's layer or stops at it.
    /// </summary>
    public class JoinTableCell
    {
        public JoinTableCell(CompoundStructureLayerInfo rowLayer, CompoundStructureLayerInfo columnLayer)
        {
            RowLayer = rowLayer;
            ColumnLayer = columnLayer;
        }

        public CompoundStructureLayerInfo RowLayer { get; }

        public CompoundStructureLayerInfo ColumnLayer { get; }

        /// <summary>
        /// Whether the row's layer runs through the column's. As LayersByPriorityJoiner has it, a
        /// layer stops at a layer of its own or a higher priority (a function number not above its
        /// own: Structure 1, Substrate 2, ...) and runs through the others; a core layer runs
        /// through every layer outside the core.
        /// </summary>
        public bool RowPassesColumn => CanPass(RowLayer, ColumnLayer);

        /// <summary>
        /// Whether the column's layer runs through the row's, by the same rule.
        /// </summary>
        public bool ColumnPassesRow => CanPass(ColumnLayer, RowLayer);

        private static bool CanPass(CompoundStructureLayerInfo layer, CompoundStructureLayerInfo through)
        {
            if (layer.IsInCoreBoundary && !through.IsInCoreBoundary)
            {
                return true;
            }
            return (int)through.Layer.Function > (int)layer.Layer.Function;
        }
    }
}
