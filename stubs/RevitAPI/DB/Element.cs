// Stand-in for Autodesk.Revit.DB.Element (Revit API): an element held by a Document, which gives it its id.
using System;
using System.Collections.Generic;
using System.Linq;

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

        public virtual ElementId GetTypeId() => TypeId;

        public ElementId ChangeTypeId(ElementId typeId)
        {
            TypeId = typeId;
            return Id;
        }

        /// <summary>Stand-in: an element has no geometry unless a kind of element builds one.</summary>
        public virtual GeometryElement get_Geometry(Options options) => new GeometryElement(new List<GeometryObject>());

        public Category Category { get; set; }

        public Location Location { get; set; }

        /// <summary>The view that owns a view-specific element; invalid for model elements.</summary>
        public ElementId OwnerViewId { get; set; } = ElementId.InvalidElementId;

        private readonly List<Parameter> _parameters = new List<Parameter>();

        public IEnumerable<Parameter> Parameters => _parameters;

        public IList<Parameter> GetOrderedParameters() => _parameters.ToList();

        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            _parameters.FirstOrDefault(p => p.Id.IntegerValue == (int)parameterId);

        public Parameter get_Parameter(Guid guid) => _parameters.FirstOrDefault(p => p.IsShared && p.GUID == guid);

        public Parameter LookupParameter(string name) => _parameters.FirstOrDefault(p => p.Definition.Name == name);

        public IList<Parameter> GetParameters(string name) => _parameters.Where(p => p.Definition.Name == name).ToList();

        /// <summary>Stand-in: the host gives the element a parameter; one of the same id or name is replaced.</summary>
        public Parameter AddParameter(Parameter parameter)
        {
            _parameters.RemoveAll(p => p.Id.IntegerValue == parameter.Id.IntegerValue || p.Definition.Name == parameter.Definition.Name);
            parameter.Element = this;
            _parameters.Add(parameter);
            return parameter;
        }

        /// <summary>False once the element was deleted from its document.</summary>
        public bool IsValidObject { get; internal set; } = true;

        public void Dispose() { }
    }
}
