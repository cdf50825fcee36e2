// Stand-in for Autodesk.Revit.DB.ExternalDefinition (Revit API): a shared parameter's definition, as
// the shared parameter file holds it.
using System;

namespace Autodesk.Revit.DB
{
    public class ExternalDefinition : Definition
    {
        /// <summary>Stand-in: the shared parameter of that name and Guid.</summary>
        public ExternalDefinition(string name, Guid guid) : base(name)
        {
            GUID = guid;
        }

        public Guid GUID { get; }
    }
}
