/*
 * Display model whose value is an int, with the id and name passed through to the generic base.
 */
using ZenveFen.Common.Model;

namespace ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs
{
    public class IntegerDisplayModel : DisplayModel<int>
    {
        public IntegerDisplayModel() : base() { }
        public IntegerDisplayModel(string id, string name, int value) : base(id, name, value) { }
    }
}
