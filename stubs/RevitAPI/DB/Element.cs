// Stand-in for Autodesk.Revit.DB.Element (Revit API): an element held by a Document, which gives it its id.
using System;

namespace Autodesk.Revit.DB
{
    public class Element : IDisposable
    {
        private string _name = string.Empty;

        /// <summary>Stand-in: an element not yet in a document; Document.AddElement gives it its id.</summary>
        public Element()
        {
            Id = ElementId.InvalidElementId;
            UniqueId = string.Empty;
        }

        public ElementId Id { get; internal set; }
        public string UniqueId { get; internal set; }
        public Document Document { get; internal set; }

        public virtual string Name
        {
            get { return _name; }
            set { _name = value ?? string.Empty; }
        }

        /// <summary>Stand-in: the id of this element's type; invalid unless the host set one.</summary>
        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetTypeId() => TypeId;

        /// <summary>False once the element was deleted from its document.</summary>
        public bool IsValidObject { get; internal set; } = true;

        public void Dispose() { }
    }
}
