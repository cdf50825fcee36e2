using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// The members of an assembly to make, with the name to give it.
    /// </summary>
    public class NameElementList
    {
        public NameElementList(string name, List<Element> elements)
        {
            Name = name;
            Elements = elements;
        }

        public string Name { get; }

        public List<Element> Elements { get; }
    }
}
