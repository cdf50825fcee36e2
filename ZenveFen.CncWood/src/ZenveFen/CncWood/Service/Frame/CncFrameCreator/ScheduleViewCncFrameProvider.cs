/*
 * Builds CNC frames from Revit schedule views. For each view of type Schedule it reports progress
 * and asks the injected provider for the schedule's BIM elements. It then drops those the element
 * filter rejects and splits the rest into Parts and other elements for
 * CncFrame.CreateCncFrameStructure, passing the document's active view as the host. When the new
 * frame's first layer has elements, a collector built by the injected factory for that layer fills
 * in its structural connection elements from the document. Each schedule view yields at most one
 * frame, and null frames are not returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.BimCore.Models.BimElement;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.ProgressMessages;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Repository.Data.Factory.Interfaces;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Utilities;

namespace ZenveFen.CncWood.Service.Frame.CncFrameCreator
{
    public class ScheduleViewCncFrameProvider : ICncFrameStructureFactory<View>
    {      
        /// <summary>
        /// Supplies the elements listed in a schedule; each wrapper exposes the Revit element as E,
        /// which both the filter and the Part split below read.
        /// </summary>
        private IValueProvider<ViewSchedule, IEnumerable<IBimElement>> _scheduleVieweElementsProvider;
        /// <summary>
        /// Decides which schedule elements become frame members; any element for which Belongs
        /// returns false is removed before the frame is built.
        /// </summary>
        public IFilter<Element> ElementsFilter { get; private set; }
        /// <summary>
        /// Builds, for one frame layer, a provider that returns the structural connector elements
        /// related to that layer's elements.
        /// </summary>
        public IFactory<IValueProvider<Document, List<Element>>, FrameLayerM> StructuralConnectorCollectorForFrameElementsFactory { get; private set; } 

        public ScheduleViewCncFrameProvider(IValueProvider<ViewSchedule, IEnumerable<IBimElement>> scheduleVieweElementsProvider,
            IFilter<Element> elementsFilter,
            IFactory<IValueProvider<Document, List<Element>>, FrameLayerM> structuralConnectorCollectorForFrameElementsFactory)
        {
            _scheduleVieweElementsProvider = scheduleVieweElementsProvider;
            ElementsFilter = elementsFilter;
            StructuralConnectorCollectorForFrameElementsFactory = structuralConnectorCollectorForFrameElementsFactory;
        }

        /// <summary>
        /// Views that are not schedules are skipped silently, so the result can hold fewer frames
        /// than views; an empty list gives an empty result.
        /// </summary>
        public List<CncFrame> CreateCncFrameStructure(DocumentContainer docH, List<View> scheduleViews)
        {
            List<CncFrame> cncFrames = new List<CncFrame>();
            // Only schedule views advance the counter, while the total shown is the full list
            // count: with 3 views of which 2 are schedules, the last message reads 2 of 3.
            int i = 0;
            foreach (var scheduleView in scheduleViews)
            {
                if (scheduleView.ViewType == ViewType.Schedule)
                {
                    ProgressUtilities.SetStatus(string.Format(ProgressMessagesService.GetMessage("CollectingData"), ++i, scheduleViews.Count, scheduleView.Id.IntegerValue));                 
                    var scheduleElements = _scheduleVieweElementsProvider.Provide(scheduleView as ViewSchedule);
                    // A null or empty element set skips the view, so no frame is created for it.
                    if (scheduleElements != null && scheduleElements.Any())
                    {
                        var ses = scheduleElements.ToList();
                        // Filtering works on a List copy made by ToList, so removing elements does
                        // not touch the enumerable returned by the provider.
                        ses.RemoveAll(x => !ElementsFilter.Belongs(x.E));
                        if (!CollectionUtils.IsNullOrEmptyIList(ses))
                        {
                            // Every non-Part element goes into the frame's element list and every
                            // Part into its part list.
                            var cncFrame = CncFrame.CreateCncFrameStructure(docH, docH.Doc.ActiveView,
                                ses.FindAll(x => !(x.E is Part)).Select(x => x.E).ToList(),
                                ses.FindAll(x => x.E is Part).Select(x => x.E as Part).ToList());
                            if (cncFrame != null)
                            {
                                
                                //FrameLayers[0]
                                if (!CollectionUtils.IsNullOrEmptyIList(cncFrame.Layers?[0].LayerElements))
                                {
                                    var connectionCollector = StructuralConnectorCollectorForFrameElementsFactory.Construct(cncFrame.Layers[0]);
                                    cncFrame.Layers[0].LayerStrucutralConnectionElements = connectionCollector.Provide(docH.Doc);
                                }

                                // The frame is kept even when no connectors were collected for it.
                                cncFrames.Add(cncFrame);
                            }
                        }                        
                    }

                }
            }
            return cncFrames;
        }
    }
}
