// Stand-in for Autodesk.Revit.DB.View (Revit API): a view with its directions and scale.
namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        public XYZ RightDirection { get; set; } = XYZ.BasisX;

        public XYZ UpDirection { get; set; } = XYZ.BasisY;

        /// <summary>Points from the screen towards the viewer.</summary>
        public XYZ ViewDirection { get; set; } = XYZ.BasisZ;

        public XYZ Origin { get; set; } = XYZ.Zero;

        public int Scale { get; set; } = 100;

        public bool IsTemplate { get; set; }

        public ViewType ViewType { get; set; } = ViewType.FloorPlan;

        public BoundingBoxXYZ CropBox { get; set; }

        public bool CropBoxActive { get; set; }

        public bool CropBoxVisible { get; set; } = true;

        /// <summary>Stand-in: the view's extent on paper (its crop box in the plane of the view, by its scale); empty without a crop box.</summary>
        public BoundingBoxUV Outline => CropBox == null
            ? new BoundingBoxUV()
            : new BoundingBoxUV(CropBox.Min.X / Scale, CropBox.Min.Y / Scale, CropBox.Max.X / Scale, CropBox.Max.Y / Scale);

        /// <summary>The assembly whose view this is; invalid for a view of the project.</summary>
        public ElementId AssociatedAssemblyInstanceId { get; internal set; } = ElementId.InvalidElementId;

        public bool IsAssemblyView => AssociatedAssemblyInstanceId != ElementId.InvalidElementId;

        private readonly System.Collections.Generic.HashSet<ElementId> _hidden = new System.Collections.Generic.HashSet<ElementId>();
        private System.Collections.Generic.HashSet<ElementId> _isolated;

        /// <summary>Hides the elements in the view; changing the view needs an open transaction.</summary>
        public void HideElements(System.Collections.Generic.ICollection<ElementId> elementIds)
        {
            var before = new System.Collections.Generic.List<ElementId>(_hidden);
            Document?.RecordChange(() => { _hidden.Clear(); _hidden.UnionWith(before); });
            _hidden.UnionWith(elementIds);
        }

        public void UnhideElements(System.Collections.Generic.ICollection<ElementId> elementIds)
        {
            var before = new System.Collections.Generic.List<ElementId>(_hidden);
            Document?.RecordChange(() => { _hidden.Clear(); _hidden.UnionWith(before); });
            _hidden.ExceptWith(elementIds);
        }

        /// <summary>Shows, for the time being, only the elements given; no transaction is needed.</summary>
        public void IsolateElementsTemporary(System.Collections.Generic.ICollection<ElementId> elementIds) =>
            _isolated = new System.Collections.Generic.HashSet<ElementId>(elementIds);

        public void DisableTemporaryViewMode(TemporaryViewMode mode)
        {
            if (mode == TemporaryViewMode.TemporaryHideIsolate) _isolated = null;
        }

        public bool IsInTemporaryViewMode(TemporaryViewMode mode) => mode == TemporaryViewMode.TemporaryHideIsolate && _isolated != null;

        /// <summary>The template that governs the view; invalid when it has none.</summary>
        public ElementId ViewTemplateId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Whether the element of the id is a template that this view can take: a template view of the same kind.</summary>
        public bool IsValidViewTemplate(ElementId templateId) =>
            Document?.GetElement(templateId) is View template && template.IsTemplate && template.ViewType == ViewType;

        public ViewDiscipline Discipline { get; set; } = ViewDiscipline.Architectural;

        public DisplayStyle DisplayStyle { get; set; } = DisplayStyle.HLR;

        /// <summary>A template sets these for the views that it governs; a sheet or schedule has none.</summary>
        public bool CanModifyViewDiscipline() => ViewTemplateId == ElementId.InvalidElementId && ViewType != ViewType.DrawingSheet && ViewType != ViewType.Schedule;

        public bool CanModifyDisplayStyle() => CanModifyViewDiscipline();

        /// <summary>Stand-in: whether the view shows the element: it is not hidden in it, nor left out of its temporary isolation.</summary>
        internal bool Hides(Element element) => _hidden.Contains(element.Id);

        internal virtual bool Shows(Element element) => !_hidden.Contains(element.Id) && (_isolated == null || _isolated.Contains(element.Id));
    }
}
