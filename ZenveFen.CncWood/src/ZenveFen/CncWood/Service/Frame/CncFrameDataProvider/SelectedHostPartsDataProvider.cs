/*
 * Resolves which frames the user means from the current selection, in a fixed order of preference.
 * First come selected parts that pass both the framed-part filter and the main-frame-layer filter.
 * Next come selected host objects, each added only if its parent host was not already reached
 * through a part. If neither yields anything, the user is prompted to pick one host object or
 * part, and that pick alone becomes the result. Parts are reduced to one frame per distinct parent
 * host.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.ElementUtils.SelectionFilter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using MessageBoxUtilities = ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities;
using ZenveFen.Utilities;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using System.Windows.Forms;
using ZenveFen.Revit.FramingExtensions4D;

namespace ZenveFen.CncWood.Service.Frame.CncFrameDataProvider
{
    public class SelectedHostPartsDataProvider : ICncFrameDataProvider<WallAndFrames>
    {
        /// <summary>
        /// Provide reads the selection through its docH argument, while the filter and the prompt
        /// use this field from the constructor.
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// Признаюсь, весь код фактически хранит знания о предпочтительной последовательности выбора на случай
        /// когда выбиратся части, хоста или хосты, и на этой основе строит выбор.
        /// </summary>
        public SelectedHostPartsDataProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<WallAndFrames> Provide(DocumentContainer docH)
        {
            List<WallAndFrames> selectedFrames = new List<WallAndFrames>();

            // One instance is shared by the part filter, the host lookup and the prompt, so its
            // UniqueId cache carries over between all three steps in one call.
            ISelectionFilter hostFilter = new FrameHostObjectMainLayerIsPart(_docH);

            var partsSelFilter = new LogicalAndSelectionFilter(
                            new FramedPartSelectionFilter(true),
                            hostFilter
                            );

            //Сначала попробуем выбрать фрагменты
            var parts = SelectionUtils.GetElementsFromSelection(docH.UiDoc, partsSelFilter)
                .Cast<Part>().ToList();
            if (!CollectionUtils.IsNullOrEmptyIList(parts))
            {
                selectedFrames = ExtractFramesFromParts(parts);
            }
            //Дальше попробуем выбрать хосты с уже предварительно выбранными фрагментами
            var hosts = FramedHostObjectSelectionManager.GetHostObjectsFromSelection(docH.UiDoc, hostFilter);
            if (!CollectionUtils.IsNullOrEmptyIList(hosts))
            {
                var hostFrames = ExtractFramesFromHostObjects(hosts);
                // Duplicates are matched by the parent host's UniqueId. For example, if a part of
                // wall A plus walls A and B are selected, A comes from the part and only B is
                // added here.
                if (!CollectionUtils.IsNullOrEmptyIList(hostFrames))
                {
                    //Присоединятся только фреймы, которых не было выбрано (предварительно выбранные части).
                    selectedFrames.AddRange(hostFrames.FindAll(f => selectedFrames.Any(sf =>
                             sf.FrameHost.ParentHost.UniqueId == f.FrameHost.ParentHost.UniqueId) == false));
                }
            }

            // The prompt runs only when both the part and host passes produced nothing.
            if (CollectionUtils.IsNullOrEmptyIList(selectedFrames))
            {
                var hostObjectFilterForPromt = new FramedHostObjectSelectionFilter(checkPartsForFrame: false);
                var selFilter = new LogicalAndSelectionFilter(hostObjectFilterForPromt, hostFilter);

                var selFilters = new ISelectionFilter[]
                {
                    selFilter,
                    partsSelFilter
                };

                // The Or filter lets the user pick either a host that passes both host filters or
                // a part that passes the part filter.
                var comaSelFilter = new LogicalOrSelectionFilter(selFilters);

                //Если не выбралось части и хосты с предварительно выбранными фрагментами, а из частей не удалось получить фреймы, 
                //выбирем в ручную.
                var el = SelectionUtils.PromptUserToSelectInModel(_docH.UiDoc, Autodesk.Revit.UI.Selection.ObjectType.Element, comaSelFilter,
                                                                                                Ac.Mui.Localization.GetString("messagePleaseSelectHostObjectOrPart"));
                // If nothing comes back from the prompt, selectedFrames stays the empty list.
                if (el != null)
                {
                    if (el is Part)
                        selectedFrames = ExtractFramesFromParts(new List<Part> { el as Part });
                    else if (el is HostObject)
                        selectedFrames = ExtractFramesFromHostObjects(new List<HostObject> { el as HostObject });
                }

            }

            return selectedFrames;

        }

        /// <summary>
        /// Gives one frame per host, in input order, without de-duplication. An exception stops the
        /// loop and returns the frames added so far.
        /// </summary>
        private List<WallAndFrames> ExtractFramesFromHostObjects(List<HostObject> hosts)
        {
            List<WallAndFrames> res = new List<WallAndFrames>();
            try
            {
                foreach (var host in hosts)
                {
                    res.Add(new WallAndFrames(new FramingHost(host)));
                }
            }
            catch
            {
            }
            return res;
        }
        public List<WallAndFrames> ExtractFramesFromParts(List<Part> parts)
        {
            List<WallAndFrames> res = new List<WallAndFrames>();
            try
            {
                // Parts are grouped by parent UniqueId, so five parts from two walls give two
                // frames, each built from the first part's parent. A failure returns the groups
                // already processed.
                var pt = parts.GroupBy(p => PartUtilities.GetPartParent(p).UniqueId);
                foreach (var p in pt)
                {
                    res.Add(new WallAndFrames(new FramingHost(PartUtilities.GetPartParent(p.FirstOrDefault()))));
                }
            }
            catch
            {
            }
            return res;
        }
    }
}
