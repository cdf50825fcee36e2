// Stand-in for Autodesk.Revit.DB.SharedParameterElement (Revit API): the element that stands for a
// shared parameter in a document.
using System;

namespace Autodesk.Revit.DB
{
    public class SharedParameterElement : Element
    {
        /// <summary>Stand-in: the element of the shared parameter of that name and Guid.</summary>
        public SharedParameterElement(string name, Guid guid)
        {
            Name = name;
            GuidValue = guid;
        }

        public Guid GuidValue { get; }
    }
}
