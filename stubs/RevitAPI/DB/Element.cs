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
            set
            {
                Document?.EnsureModifiable();
                // As Revit, refuses a name that a view of the same kind, or a type of the same family, holds already.
                if (Document != null && Document.Elements.Any(e => e != this && e.Name == value && ((this is View v && !(this is ViewSheet) && e is View o && o.ViewType == v.ViewType && o.IsTemplate == v.IsTemplate)
                    || (this is FamilySymbol f && e is FamilySymbol g && g.Family == f.Family))))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The name " + value + " is already in use.");
                _name = value ?? string.Empty;
            }
        }

        /// <summary>Stand-in: the id of this element's type; invalid unless the host set one.</summary>
        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        public virtual ElementId GetTypeId() => TypeId;

        /// <summary>Gives the element another type; returns its id, which stays the same in the stand-in.</summary>
        public virtual ElementId ChangeTypeId(ElementId typeId)
        {
            TypeId = typeId;
            return Id;
        }

        private readonly List<GeometryObject> _geometry = new List<GeometryObject>();

        /// <summary>Stand-in: the host gives the element the geometry that Revit would compute for it.</summary>
        public void SetGeometry(params GeometryObject[] geometry)
        {
            _geometry.Clear();
            _geometry.AddRange(geometry);
        }

        /// <summary>Stand-in: the geometry the host gave the element, none by default; a kind of element may build its own.</summary>
        public virtual GeometryElement get_Geometry(Options options) => new GeometryElement(_geometry);

        /// <summary>The geometry object that the reference points at.</summary>
        public GeometryObject GetGeometryObjectFromReference(Reference reference) => reference?.GeometryObject;

        public Category Category { get; set; }

        public Location Location { get; set; }

        private bool _pinned;

        /// <summary>A pinned element can't be moved; changing the pin needs a transaction.</summary>
        public bool Pinned
        {
            get => _pinned;
            set
            {
                bool before = _pinned;
                Document?.RecordChange(() => _pinned = before);
                _pinned = value;
            }
        }

        /// <summary>The view that owns a view-specific element; invalid for model elements.</summary>
        public ElementId OwnerViewId { get; set; } = ElementId.InvalidElementId;

        /// <summary>The group the element is a member of, or an invalid id.</summary>
        public ElementId GroupId { get; internal set; } = ElementId.InvalidElementId;

        /// <summary>The assembly the element is a member of, or an invalid id.</summary>
        public ElementId AssemblyInstanceId { get; internal set; } = ElementId.InvalidElementId;

        private List<Parameter> _parameters = new List<Parameter>();

        private readonly Dictionary<Guid, ExtensibleStorage.Entity> _entities = new Dictionary<Guid, ExtensibleStorage.Entity>();

        /// <summary>The element's data of the schema; an invalid entity when it holds none.</summary>
        public ExtensibleStorage.Entity GetEntity(ExtensibleStorage.Schema schema) =>
            _entities.TryGetValue(schema.GUID, out var entity) ? new ExtensibleStorage.Entity(entity) : new ExtensibleStorage.Entity();

        public void SetEntity(ExtensibleStorage.Entity entity)
        {
            if (!entity.IsValid()) throw new Autodesk.Revit.Exceptions.ArgumentException("The entity is not valid.");
            _entities[entity.Schema.GUID] = new ExtensibleStorage.Entity(entity);
        }

        public bool DeleteEntity(ExtensibleStorage.Schema schema) => _entities.Remove(schema.GUID);

        public IEnumerable<Parameter> Parameters => _parameters;

        public IList<Parameter> GetOrderedParameters() => _parameters.ToList();

        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            _parameters.FirstOrDefault(p => p.Id.IntegerValue == (int)parameterId);

        public Parameter LookupParameter(string name) => _parameters.FirstOrDefault(p => p.Definition.Name == name);

        /// <summary>Stand-in: the host gives the element a parameter; one of the same id or name is replaced.</summary>
        public Parameter AddParameter(Parameter parameter)
        {
            _parameters.RemoveAll(p => p.Id.IntegerValue == parameter.Id.IntegerValue || p.Definition.Name == parameter.Definition.Name);
            parameter.Element = this;
            _parameters.Add(parameter);
            return parameter;
        }

        /// <summary>Stand-in: the level the element stands on; invalid unless the host set one.</summary>
        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Whether the element is hidden in the view (not counting a temporary hide or isolation).</summary>
        public bool IsHidden(View view) => view != null && view.Hides(this);

        /// <summary>The box around the element's geometry; null when it has none.</summary>
        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            GeometryElement geometry = get_Geometry(new Options());
            if (geometry == null) return null;
            List<XYZ> corners = new List<XYZ>();
            foreach (GeometryObject obj in geometry)
            {
                if (obj is Solid solid) corners.AddRange(solid.Corners);
                else if (obj is GeometryInstance instance) corners.AddRange(instance.GetInstanceGeometry().OfType<Solid>().SelectMany(s => s.Corners));
            }
            if (corners.Count == 0) return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(corners.Min(c => c.X), corners.Min(c => c.Y), corners.Min(c => c.Z)),
                Max = new XYZ(corners.Max(c => c.X), corners.Max(c => c.Y), corners.Max(c => c.Z)),
            };
        }

        /// <summary>
        /// Stand-in: a copy of the element outside any document, with copies of its parameters and
        /// location, as ElementTransformUtils.CopyElement makes it.
        /// </summary>
        internal virtual Element CopyStandIn()
        {
            Element copy = (Element)MemberwiseClone();
            copy.Id = ElementId.InvalidElementId;
            copy.UniqueId = string.Empty;
            copy.Document = null;
            copy._parameters = new List<Parameter>();
            copy._analyticalModel = null;
            foreach (Parameter parameter in _parameters) copy.AddParameter(parameter.CopyStandIn());
            if (Location is LocationCurve curve) copy.Location = new LocationCurve(curve.Curve.Clone());
            else if (Location is LocationPoint point) copy.Location = new LocationPoint(point.Point, point.Rotation);
            return copy;
        }

        /// <summary>The change that triggers an updater when an element is added.</summary>
        public static ChangeType GetChangeTypeElementAddition() => ChangeType.Addition();

        /// <summary>The change that triggers an updater when the given parameter of an element changes.</summary>
        public static ChangeType GetChangeTypeParameter(ElementId parameterId) => ChangeType.OfParameter(parameterId);

        /// <summary>False once the element was deleted from its document.</summary>
        private readonly List<ElementId> _materialIds = new List<ElementId>();

        /// <summary>Stand-in: the host gives the element the materials its geometry is made of.</summary>
        public void SetMaterialIds(params ElementId[] materialIds)
        {
            _materialIds.Clear();
            _materialIds.AddRange(materialIds);
        }

        /// <summary>
        /// The materials of the element: those it was given, and a family instance's structural
        /// material. Paint isn't kept by the stand-in.
        /// </summary>
        public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials)
        {
            var ids = new List<ElementId>(_materialIds);
            var structural = (this as FamilyInstance)?.StructuralMaterialId;
            if (structural != null && structural != ElementId.InvalidElementId && !ids.Contains(structural)) ids.Add(structural);
            return ids;
        }

        /// <summary>
        /// The volume of the element's solids made of the material: all of it for the element's
        /// only material, shared evenly between several.
        /// </summary>
        public double GetMaterialVolume(ElementId materialId)
        {
            var ids = GetMaterialIds(false);
            if (!ids.Contains(materialId)) return 0;
            var geometry = get_Geometry(new Options());
            double volume = geometry == null ? 0 : geometry.OfType<Solid>().Sum(s => s.Volume)
                + geometry.OfType<GeometryInstance>().SelectMany(g => g.GetInstanceGeometry()).OfType<Solid>().Sum(s => s.Volume);
            return volume / ids.Count;
        }

        /// <summary>The analytical model of a structural member: one kept per element.</summary>
        public Structure.AnalyticalModel GetAnalyticalModel() => _analyticalModel ?? (_analyticalModel = new Structure.AnalyticalModel(this));

        private Structure.AnalyticalModel _analyticalModel;

        public bool IsValidObject { get; internal set; } = true;

        public void Dispose() { }
    }
}
