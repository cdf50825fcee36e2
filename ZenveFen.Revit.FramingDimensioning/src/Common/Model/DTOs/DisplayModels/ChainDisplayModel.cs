/*
 * Display model that forms a chain link, passing the next model of the same type to the
 * ChainElement base.
 */
using ZenveFen.Revit.FramingDimensioning.Common.Structures;

namespace ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs.DisplayModels
{
    public class ChainDisplayModel : ChainElement
    {
        public ChainDisplayModel(ChainDisplayModel next) : base(next)
        { }
    }
}
