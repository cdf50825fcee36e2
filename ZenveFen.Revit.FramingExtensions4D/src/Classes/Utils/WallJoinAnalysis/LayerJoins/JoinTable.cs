using ZenveFen.CompoundStructureExtensions.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    /// <summary>
    /// The layers of two walls at a joint, each list read from the side that faces the joint: the
    /// layer at which a layer of one wall stops is the first layer of the other wall that it cannot
    /// run through.
    /// </summary>
    public class JoinTable
    {
        private readonly JoinTableCell[,] _cells;

        public JoinTable(JoinTableCell[,] cells, bool currentWallIsLNotButt)
        {
            _cells = cells;
            CurrentWallIsLNotButt = currentWallIsLNotButt;
        }

        /// <summary>Whether the current wall's layers are the rows (an L joint) or the columns (a butt joint).</summary>
        public bool CurrentWallIsLNotButt { get; }

        /// <summary>
        /// For a layer of the wall in the rows, the layer of the other wall that it stops at; null
        /// when it runs through them all or is not in the table.
        /// </summary>
        public CompoundStructureLayerInfo GetConnectedLayer(CompoundStructureLayerInfo currentLayer)
        {
            if (_cells.GetLength(1) == 0) return null;
            for (int i = 0; i < _cells.GetLength(0); i++)
            {
                if (IsSameLayer(_cells[i, 0].RowLayer, currentLayer))
                {
                    for (int j = 0; j < _cells.GetLength(1); j++)
                    {
                        if (!_cells[i, j].RowPassesColumn) return _cells[i, j].ColumnLayer;
                    }
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// For a layer of the wall in the columns, the layer of the wall in the rows that it stops
        /// at; null when it runs through them all or is not in the table.
        /// </summary>
        public CompoundStructureLayerInfo GetConnectedLayerCurrentWallIsInColumnLisInRow(CompoundStructureLayerInfo currentLayer)
        {
            if (_cells.GetLength(0) == 0) return null;
            for (int j = 0; j < _cells.GetLength(1); j++)
            {
                if (IsSameLayer(_cells[0, j].ColumnLayer, currentLayer))
                {
                    for (int i = 0; i < _cells.GetLength(0); i++)
                    {
                        if (!_cells[i, j].ColumnPassesRow) return _cells[i, j].RowLayer;
                    }
                    return null;
                }
            }
            return null;
        }

        private static bool IsSameLayer(CompoundStructureLayerInfo layer, CompoundStructureLayerInfo other)
        {
            return layer?.Layer != null && other?.Layer != null && layer.Layer.LayerId == other.Layer.LayerId;
        }
    }
}
