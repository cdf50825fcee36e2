// Stand-in for Autodesk.Revit.DB.ParameterSet (Revit API): a set of parameters.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ParameterSet : IEnumerable
    {
        private readonly List<Parameter> _parameters = new List<Parameter>();

        /// <summary>Adds the parameter unless the set holds it already; tells whether it was added.</summary>
        public bool Insert(Parameter item)
        {
            if (_parameters.Contains(item)) return false;
            _parameters.Add(item);
            return true;
        }

        public IEnumerator GetEnumerator() => _parameters.GetEnumerator();
    }
}
