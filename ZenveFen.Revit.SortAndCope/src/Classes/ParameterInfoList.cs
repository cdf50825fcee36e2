using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.SortAndCope.Classes
{
    /// <summary>
    /// The parameters to write again once the copings between truss chords are taken away.
    /// </summary>
    public class ParameterInfoList
    {
        public List<ParameterInfo> Parameters = new List<ParameterInfo>();

        public void AddParameter(Element element, string parameterName, double value)
        {
            Parameters.Add(new ParameterInfo(element, parameterName, value));
        }
    }
}
