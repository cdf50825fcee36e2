using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// One view (or schedule, or sheet) of an assembly as the configuration sets it: its kind and
    /// layer, whether it is made for assemblies and for free section views, its name, and the
    /// templates (view, view type, tags, dimensioning) it takes. Each view made by it keeps, in an
    /// AssemblyViewInfo, which item it was made by.
    /// </summary>
    [XmlInclude(typeof(AssemblyViewSheetConfigItem))]
    public class AssemblyViewConfigItem : INotifyPropertyChanged
    {
        private RevitAssemblyViewType _assemblieViewType = RevitAssemblyViewType.Invalid;
        private bool _createView;
        private FrameLayerType _layerType = FrameLayerType.Frame;
        private int _viewNumber;
        private string _sheetNumberPrefix = "";
        private string _sheetNumberPostfix = "";

        /// <summary>The document the item's templates are looked up in; not kept.</summary>
        [XmlIgnore]
        public Document _doc;

        public AssemblyViewConfigItem()
        {
        }

        public AssemblyViewConfigItem(RevitAssemblyViewType viewType, bool createView, string viewName, bool createFreeView = false)
        {
            _assemblieViewType = viewType;
            _createView = createView;
            ViewName = viewName;
            CreateFreeView = createFreeView;
            ViewTemplate = new ViewTemplateConfigItem { AssViewType = viewType };
        }

        public RevitAssemblyViewType AssemblieViewType
        {
            get => _assemblieViewType;
            set { _assemblieViewType = value; OnPropertyChanged(nameof(AssemblieViewType)); }
        }

        /// <summary>Whether the view is made for assemblies.</summary>
        public bool CreateView
        {
            get => _createView;
            set { _createView = value; OnPropertyChanged(nameof(CreateView)); }
        }

        /// <summary>Whether the row is selected in the window's list; not kept.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelected
        {
            get => _isSelected;
            set { _isSelected = value; OnPropertyChanged(nameof(IsSelected)); }
        }

        private bool _isSelected;

        /// <summary>Whether the view is made as a free section view (a detail view of a host without an assembly).</summary>
        public bool CreateFreeView { get; set; }

        public string ViewName { get; set; } = "";

        /// <summary>Tells apart views of the same kind and layer.</summary>
        public int ViewNumber
        {
            get => _viewNumber;
            set { _viewNumber = value; OnPropertyChanged(nameof(ViewNumber)); }
        }

        /// <summary>The kind of layer that the view shows.</summary>
        public FrameLayerType LayerType
        {
            get => _layerType;
            set { _layerType = value; OnPropertyChanged(nameof(LayerType)); }
        }

        /// <summary>The layer of the host type that the view shows; -1 for the layer the kind of layer gives.</summary>
        public int LayerNumber { get; set; } = -1;

        /// <summary>Whether an existing view is updated (named, templated, dimensioned and tagged again).</summary>
        public bool UpdateView { get; set; } = true;

        /// <summary>Whether the view gets the grids that cross the frame host.</summary>
        public bool InsertGrids { get; set; }

        /// <summary>Whether the elements of the other categories (not members, parts or connections) are tagged in the view too.</summary>
        public bool TagOtherCategories { get; set; }

        public string SheetNumberPrefix
        {
            get => _sheetNumberPrefix;
            set { _sheetNumberPrefix = value; OnPropertyChanged(nameof(SheetNumberPrefix)); }
        }

        public string SheetNumberPostfix
        {
            get => _sheetNumberPostfix;
            set { _sheetNumberPostfix = value; OnPropertyChanged(nameof(SheetNumberPostfix)); }
        }

        public ViewTemplateConfigItem ViewTemplate { get; set; } = new ViewTemplateConfigItem();

        public ViewTypeConfigItem ViewTypeTemplate { get; set; } = new ViewTypeConfigItem();

        public TagTemplateConfigItem TagTemplate { get; set; } = new TagTemplateConfigItem();

        public TagTemplateConfigItem TagTemplateSecond { get; set; } = new TagTemplateConfigItem();

        public TagTemplateConfigItem TagTemplateThird { get; set; } = new TagTemplateConfigItem();

        public DimensioningConfigItem DimensioningTemplate { get; set; } = new DimensioningConfigItem();

        [XmlIgnore]
        public ElementId ViewTemplateId => ViewTemplate?.ViewTemplateId ?? ElementId.InvalidElementId;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public void SetDoc(Document doc)
        {
            _doc = doc;
            if (ViewTemplate != null) ViewTemplate._doc = doc;
        }

        /// <summary>
        /// Whether the view is made for the kind of view given (for either kind when none is given).
        /// </summary>
        public bool IsCreateViewOrCreateFreeView(WorkshopViewType? workshopViewType = null)
        {
            switch (workshopViewType)
            {
                case WorkshopViewType.AssemblyView: return CreateView;
                case WorkshopViewType.FreeSectionView: return CreateFreeView;
                default: return CreateView || CreateFreeView;
            }
        }

        /// <summary>Grids go into a view that asks for them and can show them: not a schedule, sheet, legend or 3D view.</summary>
        public bool IsGridsInsertable() =>
            InsertGrids
            && !AssemblyViewTypeUtiltes.IsSchedule(AssemblieViewType)
            && AssemblieViewType != RevitAssemblyViewType.Sheet
            && AssemblieViewType != RevitAssemblyViewType.Legend
            && AssemblieViewType != RevitAssemblyViewType.TreeDOrtho
            && AssemblieViewType != RevitAssemblyViewType.Invalid;

        /// <summary>Sections, elevations and plan details are dimensioned; schedules, sheets, 3D views and legends are not.</summary>
        public bool IsViewDimensionable() =>
            AssemblyViewTypeUtiltes.IsSectionView(AssemblieViewType)
            || AssemblieViewType == RevitAssemblyViewType.ElevationTop
            || AssemblieViewType == RevitAssemblyViewType.ElevationBottom;

        /// <summary>
        /// Gives a view of the assembly what this item sets: its name (a new view, or when renaming
        /// is asked), its view template and view type, and the info that ties the view to this item.
        /// Changing the view needs an open transaction.
        /// </summary>
        public void SetViewByConfig(View view, AssemblyViewConfig assemblyConfig, AssemblyData assemblyData, bool isUpdate,
            bool applyViewTemplate = true, string viewNamePrefix = "", bool isMakeshiftAssembly = false, bool renameView = true)
        {
            if (view == null) return;
            SetDoc(view.Document);
            if (!isUpdate || renameView)
            {
                SetViewName(view, (viewNamePrefix ?? "") + ViewName);
            }
            if (applyViewTemplate || !isUpdate)
            {
                ViewTemplate?.ApplyTo(view);
                ViewTypeTemplate?.ApplyTo(view);
            }
            new AssemblyViewInfo(this, isMakeshiftAssembly).PersistOn(view);
        }

        /// <summary>
        /// Names the view; as view names are unique, a name another view of the document has gets
        /// its number added.
        /// </summary>
        public void SetViewName(View view, string name)
        {
            if (view == null || string.IsNullOrWhiteSpace(name)) return;
            var taken = new FilteredElementCollector(view.Document).OfClass(typeof(View)).Cast<View>()
                .Where(v => v.Id != view.Id).Select(v => v.Name).ToList();
            string unique = name;
            for (int i = 2; taken.Contains(unique); i++) unique = name + " (" + i + ")";
            view.Name = unique;
        }

        /// <summary>The sheet that the sheets made by this item copy: the sheet its template names.</summary>
        public ViewSheet GetSheetTemplate(Document doc, View view) =>
            ViewTemplate?.GetViewTemplate(doc, view, this) as ViewSheet;

        /// <summary>The kind of assembly view that the view was made as; Invalid for a view not made by an item.</summary>
        public static RevitAssemblyViewType GetViewType(View view) =>
            AssemblyViewInfo.GetPersisted(view)?.AssemblieViewType ?? RevitAssemblyViewType.Invalid;

        /// <summary>The kind of view that the persisted information tells; Invalid for none.</summary>
        public static RevitAssemblyViewType GetViewType(AssemblyViewInfo info) => info?.AssemblieViewType ?? RevitAssemblyViewType.Invalid;

        /// <summary>The kind of layer that the view was made for; NONE for a view not made by an item.</summary>
        public static FrameLayerType GetLayerType(View view) =>
            AssemblyViewInfo.GetPersisted(view)?.LayerType ?? FrameLayerType.NONE;

        /// <summary>Hides the view at scales coarser than the one given.</summary>
        public static void SetHideAtScalesCoarserThatParameter(View view, int scale) =>
            view?.get_Parameter(BuiltInParameter.VIEW_PHOTO_EXPOSURE_HIDDEN_IN_UI)?.Set(scale);

        public static void CopyHideAtScalesCoarserThatParameter(View to, View from) =>
            CopyParameter(to, from, BuiltInParameter.VIEW_PHOTO_EXPOSURE_HIDDEN_IN_UI);

        public static void CopyFarClipOffset(View to, View from) => CopyParameter(to, from, BuiltInParameter.VIEWER_BOUND_OFFSET_FAR);

        public static void CopyDetailLevel(View to, View from) => CopyParameter(to, from, BuiltInParameter.VIEW_DETAIL_LEVEL);

        /// <summary>The view takes the detail number (on its sheet) of the other.</summary>
        public static void CopyDetailNumber(View to, View from) => CopyParameter(to, from, BuiltInParameter.VIEWPORT_DETAIL_NUMBER);

        private static void CopyParameter(View to, View from, BuiltInParameter builtInParameter)
        {
            Parameter source = from?.get_Parameter(builtInParameter);
            Parameter target = to?.get_Parameter(builtInParameter);
            if (source == null || target == null || target.IsReadOnly) return;
            switch (source.StorageType)
            {
                case StorageType.Double: target.Set(source.AsDouble()); break;
                case StorageType.Integer: target.Set(source.AsInteger()); break;
                case StorageType.String: target.Set(source.AsString()); break;
                case StorageType.ElementId: target.Set(source.AsElementId()); break;
            }
        }
    }
}
