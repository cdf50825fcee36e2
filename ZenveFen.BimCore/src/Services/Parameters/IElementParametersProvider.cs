using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.BimCore.Services.Parameters
{
    /// <summary>
    /// Gives the parameters of an element that a parameter source shows.
    /// </summary>
    public interface IElementParametersProvider
    {
        IEnumerable<Parameter> Provide(Element item);
    }
}
