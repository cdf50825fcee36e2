// Stand-in for Autodesk.Revit.DB.Element (Revit API): an element held by a Document, which gives it its id.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Element : IDisposable
    {
        private string _name = string.Empty;
        private readonly List<Parameter> _parameters = new List<Parameter>();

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

        /// <summary>Stand-in: the element's category; null unless the host set one.</summary>
        public Category Category { get; set; }

        /// <summary>
        /// Stand-in: gives the element the parameter, after those it has; returns the parameter.
        /// </summary>
        public Parameter AddParameter(Parameter parameter)
        {
            parameter.Element = this;
            _parameters.Add(parameter);
            return parameter;
        }

        public ParameterSet Parameters
        {
            get
            {
                ParameterSet set = new ParameterSet();
                _parameters.ForEach(p => set.Insert(p));
                return set;
            }
        }

        /// <summary>The parameters in the order the element was given them.</summary>
        public IList<Parameter> GetOrderedParameters() => _parameters.ToList();

        /// <summary>The built-in parameter; null when the element does not have it.</summary>
        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            parameterId == BuiltInParameter.INVALID
                ? null
                : _parameters.FirstOrDefault(p => (p.Definition as InternalDefinition)?.BuiltInParameter == parameterId);

        public void Dispose() { }
    }
}
