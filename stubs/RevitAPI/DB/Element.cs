// Stand-in for Autodesk.Revit.DB.Element (Revit API): an element of a document with its id,
// category, location, type and parameters.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Element
    {
        private readonly List<Parameter> _parameters = new List<Parameter>();
        private ElementId _typeId = ElementId.InvalidElementId;

        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;

        public Document Document { get; internal set; }

        public string UniqueId { get; } = Guid.NewGuid().ToString();

        public Category Category { get; set; }

        public virtual string Name { get; set; } = string.Empty;

        public Location Location { get; set; }

        public ElementId OwnerViewId { get; set; } = ElementId.InvalidElementId;

        public bool IsValidObject => Document != null && Document.GetElement(Id) == this;

        public virtual ElementId GetTypeId() => _typeId;

        /// <summary>Stand-in: the host gives the element its type.</summary>
        public void SetTypeId(ElementId typeId) => _typeId = typeId ?? ElementId.InvalidElementId;

        public IList<Parameter> GetOrderedParameters() => _parameters.ToList();

        public IEnumerable<Parameter> Parameters => _parameters;

        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            _parameters.FirstOrDefault(p => p.Id.IntegerValue == (int)parameterId);

        public Parameter get_Parameter(Guid guid) => _parameters.FirstOrDefault(p => p.IsShared && p.GUID == guid);

        public Parameter LookupParameter(string name) => _parameters.FirstOrDefault(p => p.Definition.Name == name);

        public IList<Parameter> GetParameters(string name) => _parameters.Where(p => p.Definition.Name == name).ToList();

        /// <summary>Stand-in: the host gives the element a parameter; one of the same name or id is replaced.</summary>
        public Parameter AddParameter(Parameter parameter)
        {
            _parameters.RemoveAll(p => p.Id.IntegerValue == parameter.Id.IntegerValue || p.Definition.Name == parameter.Definition.Name);
            parameter.Element = this;
            _parameters.Add(parameter);
            return parameter;
        }
    }
}
