/*
 * Returns the wood trusses gathered by TrussUtils from the active UI document, or an empty list
 * when it returns none.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Utilities;

using Autodesk.Revit.DB.Structure;

using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.CncWood.Service.Frame.CncFrameDataProvider
{
    public class TrussDataProvider : ICncFrameDataProvider<Truss>
    {
        public List<Truss> Provide(ElementExtentions.DocumentContainer docH)
        {
            List<Truss> result = new List<Truss>();
            var trusses = TrussUtils.GetOrPromptToSelectWoodTruss(docH.ActiveUiDocument);
            if (!trusses.IsNullOrEmptyIList())
            {
                // Cast<Truss> throws InvalidCastException if any returned element is not a Truss.
                result = trusses.Cast<Truss>().ToList();
            }
            return result;
        }
    }
}
