// Stand-in for Autodesk.Revit.DB.CompoundStructureLayer (Revit API): one layer of a compound structure,
// its width, function and material.
namespace Autodesk.Revit.DB
{
    public class CompoundStructureLayer
    {
        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width;
            Function = function;
            MaterialId = materialId;
        }

        public double Width { get; }
        public MaterialFunctionAssignment Function { get; }
        public ElementId MaterialId { get; }

        /// <summary>The id of the layer within its compound structure; -1 for a layer that is in none.</summary>
        public int LayerId { get; internal set; } = -1;
    }
}
