using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    public static partial class FrameAssemblyUtilities
    {
        /// <summary>
        /// The members of the category that another frame links to this host ("Link to Connected
        /// Wall"): those whose boxes meet the host's; the host's own elements and members only with
        /// includeOwn.
        /// </summary>
        public static List<T> GetLinkedToWall<T>(HostObject host, List<Element> elements, List<T> members, BuiltInCategory category, bool includeOwn) where T : Element
        {
            var box = host?.get_BoundingBox(null);
            if (box == null)
            {
                return new List<T>();
            }
            var own = new HashSet<ElementId>((elements ?? new List<Element>()).Select(x => x.Id).Concat((members ?? new List<T>()).Select(x => x.Id)));
            return new FilteredElementCollector(host.Document).OfCategory(category)
                .WherePasses(new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max), 0.01))
                .OfType<T>()
                .Where(x => (includeOwn || !own.Contains(x.Id)) && x.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.LINK_TO_WALL))
                .ToList();
        }

        /// <summary>
        /// The elements of the host's frames as a frame assembly holds them: the frame members with
        /// what AssemblyMembersManager.GetSubComponents adds to them, each once.
        /// </summary>
        public static List<Element> GetAllFrameElementsAsInFramingAssembly(FramingHost frameHost, bool include_obstructingLayers = true,
            bool include_attachedFramedMembers = true)
        {
            var frameMembers = WallAndFrames.Get(frameHost).GetAllFrameBeams(frameHost.Document);
            var elements = AssemblyMembersManager.GetSubComponents(frameMembers, new List<FramingHost> { frameHost },
                SubComponentsUtils.GetSuperComponents(frameMembers), include_obstructingLayers, include_attachedFramedMembers);
            elements.AddRange(frameMembers);
            return elements.GroupBy(e => e.Id).Select(g => g.First()).ToList();
        }

        /// <summary>
        /// Creates for each assembly the views that the configuration asks for, its sheets last
        /// (with frames given: for the layers of the frames; with onlyIfLayerFramesExist, only for
        /// the layers that have frames); the views created, and among them by kind the sections
        /// and elevations, the detail sections A, the schedules and the material take-offs.
        /// </summary>
        public static List<View> CreateAllAssemblyViewsGetDetailSectionA(Document doc, List<ElementId> assemblyIds, AssemblyViewConfig config,
            out List<ViewSection> views, out List<ViewSection> detailViews, out List<ViewSchedule> schedules, out List<ViewSchedule> takeOffs,
            WallAndFrames layerFrames = null, bool onlyIfLayerFramesExist = false)
        {
            views = new List<ViewSection>();
            detailViews = new List<ViewSection>();
            schedules = new List<ViewSchedule>();
            takeOffs = new List<ViewSchedule>();
            var created = new List<View>();
            var frames = layerFrames == null ? null : UpdateAssembly.GetLayerTypeToFramesBinding(layerFrames);
            var items = config.AssemblyViewConfigItems.Where(i => i != null)
                .OrderBy(i => i.AssemblieViewType == RevitAssemblyViewType.Sheet).ToList();
            foreach (var assemblyId in assemblyIds)
            {
                if (!(doc.GetElement(assemblyId) is AssemblyInstance assembly))
                {
                    continue;
                }
                var assemblyData = new AssemblyData(assembly);
                foreach (var item in items.Where(i => IsCreateView(i, frames, WorkshopViewType.AssemblyView, frames != null && onlyIfLayerFramesExist)))
                {
                    var view = AssemblyViewCreator.CreateAssemblyView(doc, assemblyId, item, config, assemblyData);
                    if (view == null)
                    {
                        continue;
                    }
                    created.Add(view);
                    if (view is ViewSection section)
                    {
                        views.Add(section);
                        if (item.AssemblieViewType.IsDetailSectionA())
                        {
                            detailViews.Add(section);
                        }
                    }
                    else if (view is ViewSchedule schedule)
                    {
                        (item.AssemblieViewType == RevitAssemblyViewType.ScheduleMaterialakeoff ? takeOffs : schedules).Add(schedule);
                    }
                }
            }
            return created;
        }

        /// <summary>Creates for each assembly the views that the configuration asks for; the views created.</summary>
        public static List<View> CreateAllAssemblyViewsGetDetailSectionA(Document doc, List<ElementId> assemblyIds, AssemblyViewConfig config)
        {
            return CreateAllAssemblyViewsGetDetailSectionA(doc, assemblyIds, config, out _, out _, out _, out _);
        }

        /// <summary>A schedule of the assembly's members of its naming category.</summary>
        public static View CreateSingleSchedule(Document doc, ElementId assemblyId, AssemblyViewConfigItem config)
        {
            var assembly = doc.GetElement(assemblyId) as AssemblyInstance;
            return assembly == null ? null : AssemblyViewUtils.CreateSingleCategorySchedule(doc, assemblyId, assembly.NamingCategoryId);
        }

        /// <summary>
        /// The elements less those that stay out of assemblies: the members built in place and,
        /// with alsoLinkedToConnectedWall, the members linked to a connected wall.
        /// </summary>
        public static List<Element> FilterOutElementsFromAssembly(List<Element> elements, bool alsoLinkedToConnectedWall = true)
        {
            return elements.Where(e =>
                    !e.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE)
                    && !(alsoLinkedToConnectedWall && e.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE2)))
                .ToList();
        }

        /// <summary>
        /// Whether the view of the item is made for the kind of view: the item asks for it and,
        /// with onlyIfLayerFramesExist, the frames include frames of the item's layer (an item of
        /// no layer needs none).
        /// </summary>
        public static bool IsCreateView(AssemblyViewConfigItem item, Dictionary<FrameLayerType, List<TotalFrame>> frames,
            WorkshopViewType viewType, bool onlyIfLayerFramesExist = true)
        {
            if (item == null || !item.IsCreateViewOrCreateFreeView(viewType))
            {
                return false;
            }
            if (!onlyIfLayerFramesExist || item.LayerType == FrameLayerType.NONE || item.LayerType == FrameLayerType.INVALID)
            {
                return true;
            }
            return frames != null && frames.TryGetValue(item.LayerType, out var layerFrames) && layerFrames != null && layerFrames.Count > 0;
        }
    }
}
