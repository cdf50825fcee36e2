/*
 * Parameter list provider that yields nothing; passing it as a stage's provider makes that stage
 * produce no output.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.BimCore.Services.Parameters
{
    public class EmptyElementParametersProvider : IElementParametersProvider
    {
        public IEnumerable<Parameter> Provide(Element item)
        {
            yield break;
        }
    }
}
