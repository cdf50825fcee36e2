// Stand-in for Autodesk.Revit.DB.Document (Revit API): holds its elements in memory, each with its own id.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Document : IDisposable
    {
        private readonly Dictionary<ElementId, Element> _elements = new Dictionary<ElementId, Element>();
        private readonly Guid _episode = Guid.NewGuid();
        private int _nextId = 1;

        /// <summary>Stand-in: an empty document with the given title.</summary>
        public Document(string title = "Project1", string pathName = "")
        {
            Title = title;
            PathName = pathName;
            Create = new Autodesk.Revit.Creation.Document(this);
            FamilyCreate = new Autodesk.Revit.Creation.FamilyItemFactory(this);
            ParameterBindings = new BindingMap(this);
            _application.Opened(this);
        }

        /// <summary>The creation methods of the document.</summary>
        public Autodesk.Revit.Creation.Document Create { get; }

        /// <summary>The creation methods of a family document.</summary>
        public Autodesk.Revit.Creation.FamilyItemFactory FamilyCreate { get; }

        public View ActiveView { get; set; }

        /// <summary>The parameters bound to the elements of the document.</summary>
        public BindingMap ParameterBindings { get; }

        /// <summary>The transaction that is open, if any.</summary>
        public Transaction OpenTransaction { get; internal set; }

        public bool IsModifiable => OpenTransaction != null;

        /// <summary>Stand-in: the transaction groups open in the document, the innermost last.</summary>
        internal List<TransactionGroup> OpenGroups { get; } = new List<TransactionGroup>();

        /// <summary>Stand-in: how to undo each change made while a transaction is open, in order.</summary>
        internal List<Action> UndoLog { get; } = new List<Action>();

        /// <summary>
        /// Stand-in: a change to the document, which the open transaction can undo. (The stand-in
        /// lets the host change elements with no transaction open, as it builds its documents.)
        /// </summary>
        internal void RecordChange(Action undo)
        {
            if (IsModifiable) UndoLog.Add(undo);
        }

        /// <summary>Stand-in: as Revit, refuses a change of the model with no transaction open.</summary>
        internal void EnsureModifiable()
        {
            if (!IsModifiable) throw new InvalidOperationException("Modifying the document is forbidden outside a transaction.");
        }

        /// <summary>Stand-in: undoes the changes logged since the given point, the latest first.</summary>
        internal void UndoTo(int logCount)
        {
            for (int i = UndoLog.Count - 1; i >= logCount; i--) UndoLog[i]();
            UndoLog.RemoveRange(logCount, UndoLog.Count - logCount);
        }

        /// <summary>The session that the document is open in.</summary>
        public Autodesk.Revit.ApplicationServices.Application Application
        {
            get => _application;
            set
            {
                _application = value;
                _application.Opened(this);
            }
        }

        private Autodesk.Revit.ApplicationServices.Application _application = new Autodesk.Revit.ApplicationServices.Application();

        /// <summary>Posts the failure to the open transaction, which handles it as it ends.</summary>
        public void PostFailure(FailureMessage failure)
        {
            if (OpenTransaction == null) throw new InvalidOperationException("No transaction is open in the document.");
            FailureDefinition definition = FailureDefinition.Find(failure.GetFailureDefinitionId());
            if (definition == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The failure is not defined.");
            OpenTransaction.RecordFailure(new FailureMessageAccessor(failure.GetFailureDefinitionId()) { Severity = definition.Severity });
        }

        /// <summary>Closes the document: the session raises its closing and closed events. The stand-in saves nothing.</summary>
        public bool Close(bool saveModified)
        {
            if (OpenTransaction != null || OpenGroups.Count > 0)
                throw new InvalidOperationException("A transaction is open in the document.");
            _application.Close(this);
            return true;
        }

        internal void Restore(Element element)
        {
            _elements[element.Id] = element;
            element.IsValidObject = true;
        }

        internal void Remove(Element element)
        {
            _elements.Remove(element.Id);
            element.IsValidObject = false;
        }

        /// <summary>Stand-in: the unit system the document shows, as the host set it.</summary>
        public DisplayUnit DisplayUnitSystem { get; set; } = DisplayUnit.METRIC;

        /// <summary>The document's display units: those of its unit system.</summary>
        public Units GetUnits() => new Units(DisplayUnitSystem);

        private ProjectLocation _activeProjectLocation;

        public ProjectLocation ActiveProjectLocation
        {
            get => _activeProjectLocation ?? (_activeProjectLocation = new ProjectLocation());
            set => _activeProjectLocation = value;
        }

        private ProjectInfo _projectInformation;

        /// <summary>The document's project information, an element of the document made on first use.</summary>
        public ProjectInfo ProjectInformation
        {
            get
            {
                if (_projectInformation == null)
                {
                    _projectInformation = new ProjectInfo();
                    AddElement(_projectInformation);
                }
                return _projectInformation;
            }
        }

        public string Title { get; set; }
        public string PathName { get; set; }
        public bool IsFamilyDocument { get; set; }
        public bool IsValidObject => true;

        private Settings _settings;

        /// <summary>The document's settings (its categories).</summary>
        public Settings Settings => _settings ?? (_settings = new Settings(this));

        /// <summary>The elements the document holds, in the order they were added.</summary>
        internal IEnumerable<Element> Elements => _elements.Values;

        /// <summary>
        /// Stand-in: loads the family file as a family named after it; false when the file does not
        /// exist or a family of that name is loaded already. A stand-in family document (XML: a
        /// Family of a Category and StructuralMaterialType, holding Types, each with Parameters of
        /// a Text or a length in Millimetres) gives the family those types; other files none.
        /// </summary>
        public bool LoadFamily(string filename, out Family family)
        {
            EnsureModifiable();
            family = null;
            if (!System.IO.File.Exists(filename)) return false;
            string name = System.IO.Path.GetFileNameWithoutExtension(filename);
            foreach (Element element in _elements.Values)
            {
                if (element is Family loaded && loaded.Name == name) return false;
            }
            family = new Family { Name = name };
            System.Xml.Linq.XElement root = null;
            try { root = System.Xml.Linq.XElement.Load(filename); } catch (System.Xml.XmlException) { }
            if (root?.Name == "Family")
            {
                family.Category = new Category((BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), (string)root.Attribute("Category")));
                family.StructuralMaterialType = (Structure.StructuralMaterialType)Enum.Parse(typeof(Structure.StructuralMaterialType), (string)root.Attribute("StructuralMaterialType") ?? "Undefined");
            }
            AddElement(family);
            foreach (System.Xml.Linq.XElement type in root?.Name == "Family" ? root.Elements("Type") : Enumerable.Empty<System.Xml.Linq.XElement>())
            {
                var symbol = new FamilySymbol(family) { Name = (string)type.Attribute("Name"), Category = family.Category, IsActive = false };
                foreach (System.Xml.Linq.XElement parameter in type.Elements("Parameter"))
                {
                    symbol.AddParameter(parameter.Attribute("Text") != null
                        ? new Parameter((string)parameter.Attribute("Name"), StorageType.String, (string)parameter.Attribute("Text"))
                        : new Parameter((string)parameter.Attribute("Name"), StorageType.Double, (double)parameter.Attribute("Millimetres") / 304.8));
                }
                AddElement(symbol);
            }
            return true;
        }

        /// <summary>
        /// Stand-in: loads one type of the family file: the family named after the file (loaded
        /// when it is not yet) gets the type of that name; false when the file does not exist.
        /// </summary>
        public bool LoadFamilySymbol(string filename, string symbolName, out FamilySymbol symbol)
        {
            EnsureModifiable();
            symbol = null;
            if (!System.IO.File.Exists(filename)) return false;
            string name = System.IO.Path.GetFileNameWithoutExtension(filename);
            Family family = null;
            foreach (Element element in _elements.Values)
            {
                if (element is Family loaded && loaded.Name == name) family = loaded;
            }
            if (family == null)
            {
                family = new Family { Name = name };
                AddElement(family);
            }
            foreach (ElementId id in family.GetFamilySymbolIds())
            {
                if (GetElement(id) is FamilySymbol existing && existing.Name == symbolName) symbol = existing;
            }
            if (symbol == null)
            {
                symbol = new FamilySymbol(family) { Name = symbolName, IsActive = false };
                AddElement(symbol);
            }
            return true;
        }

        /// <summary>The family that this family document edits (see EditFamily).</summary>
        private Family _editedFamily;

        /// <summary>
        /// Stand-in: opens a family document that edits the family, a family of this document.
        /// </summary>
        public Document EditFamily(Family family)
        {
            if (family == null || family.Document != this) throw new ArgumentException("The family is not in this document.");
            return new Document(family.Name + ".rfa") { IsFamilyDocument = true, _editedFamily = family };
        }

        /// <summary>
        /// Stand-in: loads the family that this family document edits into the target document, with
        /// its name, category, placement and types; a family of that name already there is returned
        /// as it is.
        /// </summary>
        public Family LoadFamily(Document targetDocument)
        {
            if (!IsFamilyDocument || _editedFamily == null) throw new InvalidOperationException("This is not a family document.");
            foreach (Element element in targetDocument._elements.Values)
            {
                if (element is Family loaded && loaded.Name == _editedFamily.Name) return loaded;
            }
            var family = new Family { Name = _editedFamily.Name, Category = _editedFamily.Category, FamilyPlacementType = _editedFamily.FamilyPlacementType, StructuralMaterialType = _editedFamily.StructuralMaterialType };
            targetDocument.AddElement(family);
            foreach (ElementId id in _editedFamily.GetFamilySymbolIds())
            {
                Element source = _editedFamily.Document.GetElement(id);
                targetDocument.AddElement(new FamilySymbol(family) { Name = source.Name, Category = source.Category, IsActive = false });
            }
            return family;
        }

        /// <summary>
        /// Stand-in: adds the element to the document with the next free id and a unique id, as a
        /// creation call of Revit does; returns the new id.
        /// </summary>
        public ElementId AddElement(Element element)
        {
            if (element.Document != null) throw new InvalidOperationException("The element is in a document already.");
            ElementId id = new ElementId(_nextId++);
            element.Id = id;
            element.UniqueId = _episode.ToString() + "-" + id.IntegerValue.ToString("x8");
            element.Document = this;
            element.IsValidObject = true;
            _elements.Add(id, element);
            OpenTransaction?.RecordAdded(element);
            return id;
        }

        public Element GetElement(ElementId id)
        {
            if (id == null) return null;
            Element element;
            return _elements.TryGetValue(id, out element) ? element : null;
        }

        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);

        /// <summary>The stand-in keeps every value up to date as it is set, so there is nothing left to regenerate.</summary>
        public void Regenerate()
        {
        }

        /// <summary>The stand-in keeps no geometry joins of its own: the joins allowed or disallowed at the members' ends are what it holds.</summary>
        public void AutoJoinElements()
        {
        }

        /// <summary>The first type of the group that the document holds, or an invalid id when it holds none.</summary>
        public ElementId GetDefaultElementTypeId(ElementTypeGroup defaultTypeId)
        {
            var type = defaultTypeId == ElementTypeGroup.TextNoteType ? typeof(TextNoteType) : typeof(DimensionType);
            return _elements.Values.FirstOrDefault(type.IsInstanceOfType)?.Id ?? ElementId.InvalidElementId;
        }

        public Element GetElement(string uniqueId) => _elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);

        /// <summary>Removes the element, and what depends on it, and returns the ids removed; an unknown id throws as in Revit.</summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            EnsureModifiable();
            Element element;
            if (elementId == null || !_elements.TryGetValue(elementId, out element))
                throw new ArgumentException("The element does not exist in the document.", nameof(elementId));
            _elements.Remove(elementId);
            element.IsValidObject = false;
            OpenTransaction?.RecordDeleted(element);
            // As in Revit, what depends on the element goes with it: the elements a view owns, the instances a host hosts, the types of a family and the instances of a type.
            var deleted = new List<ElementId> { elementId };
            foreach (Element dependent in _elements.Values.Where(e => e.OwnerViewId == elementId || (e as FamilyInstance)?.Host?.Id == elementId
                || (e as FamilyInstance)?.Symbol?.Id == elementId || (e as FamilySymbol)?.Family?.Id == elementId).ToList())
                if (_elements.ContainsKey(dependent.Id)) deleted.AddRange(Delete(dependent.Id));
            return deleted;
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            List<ElementId> deleted = new List<ElementId>();
            foreach (ElementId id in elementIds.ToList())
            {
                if (!deleted.Contains(id)) deleted.AddRange(Delete(id));
            }
            return deleted;
        }

        public void Dispose() { }
    }
}
