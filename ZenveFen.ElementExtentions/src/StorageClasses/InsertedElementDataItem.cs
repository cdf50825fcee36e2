using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementExtentions.StorageClasses
{
    /// <summary>
    /// One inserted element with the element it was inserted for.
    /// </summary>
    public class InsertedElementDataItem
    {
        public Element RelatedElement { get; set; }
        public Element InsertedElement { get; set; }

        /// <summary>
        /// The connectors of an inserted fitting that join it to the pieces of the related curve.
        /// </summary>
        public List<Connector> Connectors { get; set; }
    }
}
