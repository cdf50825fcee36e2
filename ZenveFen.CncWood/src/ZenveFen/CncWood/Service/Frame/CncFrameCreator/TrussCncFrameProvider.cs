/*
 * Builds one CNC frame per selected truss. It clears the UI selection and sorts the trusses by
 * level and id. For each truss it then reports progress, gathers the non-empty truss members and
 * passes them as frame elements with no parts, using the truss as host. When the frame's first
 * layer has elements, a collector from the injected factory fills in that layer's structural
 * connection elements from the document. Trusses with no non-empty members, and trusses that
 * produce a null frame, add nothing to the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.ProgressMessages;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Repository.Data.Factory.Interfaces;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Utilities;

namespace ZenveFen.CncWood.Service.Frame.CncFrameCreator
{
    public class TrussCncFrameProvider : ICncFrameStructureFactory<Truss>
    {
        /// <summary>
        /// Builds, for one frame layer, a provider that returns the structural connector elements
        /// related to that layer's members.
        /// </summary>
        public IFactory<IValueProvider<Document, List<Element>>, FrameLayerM> StructuralConnectorCollectorForFrameElementsFactory { get; private set; } 

        public TrussCncFrameProvider(IFactory<IValueProvider<Document, List<Element>>, FrameLayerM> structuralConnectorCollectorForFrameElementsFactory)
        {
            StructuralConnectorCollectorForFrameElementsFactory = structuralConnectorCollectorForFrameElementsFactory;
        }

        public List<CncFrame> CreateCncFrameStructure(DocumentContainer docH, List<Truss> selectedTrusses)
        {
            List<CncFrame> cncFrames = new List<CncFrame>();

            // A null or empty list returns an empty result without clearing the selection.
            if (!CollectionUtils.IsNullOrEmptyIList(selectedTrusses))
            {
                SelectionUtils.ClearSelection(docH.ActiveUiDocument);
                // The sorted list replaces the parameter, so both the progress numbering and the
                // order of the returned frames follow level and id order.
                selectedTrusses = SortUtilities.SortByLevelAndId(selectedTrusses);
                int i = 0;
                foreach (var truss in selectedTrusses)
                {
                    ProgressUtilities.SetStatus(string.Format(ProgressMessagesService.GetMessage("CollectingData"), ++i, selectedTrusses.Count, truss.Id.IntegerValue));                    

                    var nonEmptyTrussMembers = TrussUtils.GetAllNonEmptyTrussMembers(truss);                  
                    
                    if (!CollectionUtils.IsNullOrEmptyIList(nonEmptyTrussMembers))
                    {
                        // Members are cast to Element to match the element list of
                        // CreateCncFrameStructure, and the part list is left empty.
                        var cncFrame = CncFrame.CreateCncFrameStructure(docH, truss, nonEmptyTrussMembers.Cast<Element>().ToList(), new List<Part>());
                        if (cncFrame != null)
                        {                          

                            //FrameLayers[0]
                            if (!CollectionUtils.IsNullOrEmptyIList(cncFrame.Layers?[0].LayerElements))
                            {
                                var connectionCollector = StructuralConnectorCollectorForFrameElementsFactory.Construct(cncFrame.Layers[0]);
                                cncFrame.Layers[0].LayerStrucutralConnectionElements = connectionCollector.Provide(docH.Doc);
                            }

                            cncFrames.Add(cncFrame);
                        }
                    }
                }
            }

            return cncFrames;
        }       
    }
}
