// Stand-in for Autodesk.Revit.DB.CompoundStructure (Revit API): the layers of a wall, floor or roof type,
// from the exterior side inwards, with the core between its first and last core layer.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CompoundStructure
    {
        private readonly List<CompoundStructureLayer> _layers;
        private readonly int _firstCoreLayerIndex;
        private readonly int _lastCoreLayerIndex;

        /// <summary>Stand-in: the host makes the structure of its layers; each layer takes its index as its id.</summary>
        public CompoundStructure(IList<CompoundStructureLayer> layers, int firstCoreLayerIndex, int lastCoreLayerIndex)
        {
            _layers = layers.ToList();
            for (int i = 0; i < _layers.Count; i++) _layers[i].LayerId = i;
            _firstCoreLayerIndex = firstCoreLayerIndex;
            _lastCoreLayerIndex = lastCoreLayerIndex;
            StructuralMaterialIndex = _layers.FindIndex(l => l.Function == MaterialFunctionAssignment.Structure);
        }

        /// <summary>The layer whose material is the type's structural material: as Revit sets it, the first structure layer; -1 for none.</summary>
        public int StructuralMaterialIndex { get; set; }

        public IList<CompoundStructureLayer> GetLayers() => _layers.ToList();

        public int LayerCount => _layers.Count;

        public int GetFirstCoreLayerIndex() => _firstCoreLayerIndex;

        public int GetLastCoreLayerIndex() => _lastCoreLayerIndex;

        public double GetWidth() => _layers.Sum(l => l.Width);
    }
}
