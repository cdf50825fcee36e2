using Autodesk.Revit.DB;

namespace ZenveFen.BimCore.Models.BimElement
{
    /// <summary>
    /// An element of a model, as the parameter and sorting services read it.
    /// </summary>
    public interface IBimElement
    {
        Element E { get; }
    }
}
