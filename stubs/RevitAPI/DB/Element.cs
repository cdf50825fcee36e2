// Stand-in for Autodesk.Revit.DB.Element (RevitAPI.dll): an element held in memory by its document, with its parameters.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Element
    {
        private readonly Dictionary<BuiltInParameter, Parameter> _builtInParameters = new Dictionary<BuiltInParameter, Parameter>();
        private ElementId _typeId = ElementId.InvalidElementId;

        /// <summary>
        /// The stand-in's way of creating: the element is added to the document, which gives it its ids.
        /// </summary>
        protected Element(Document document)
        {
            Document = document;
            document?.AddElement(this);
        }

        public Document Document { get; }
        public ElementId Id { get; internal set; }
        public string UniqueId { get; internal set; }
        public virtual string Name { get; set; }

        /// <summary>
        /// Every built-in parameter is there; one that was never set has no value.
        /// </summary>
        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            if (!_builtInParameters.TryGetValue(parameterId, out var parameter))
                _builtInParameters[parameterId] = parameter = new Parameter(this);
            return parameter;
        }

        public ElementId GetTypeId() => _typeId;

        public ElementId ChangeTypeId(ElementId typeId)
        {
            _typeId = typeId;
            return Id;
        }

        public virtual GeometryElement get_Geometry(Options options) => new GeometryElement(new List<GeometryObject>());

        /// <summary>
        /// Moves the element by the translation; an element without a position has nothing to move.
        /// </summary>
        internal virtual void Translate(XYZ translation)
        {
        }
    }
}
