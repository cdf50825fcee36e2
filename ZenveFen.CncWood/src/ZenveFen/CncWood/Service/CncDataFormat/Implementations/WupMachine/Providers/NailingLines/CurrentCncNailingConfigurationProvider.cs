/*
 * Finds where a compound-structure layer sits among a framing host's sheathing layers, then uses
 * that 1-based position to choose a CNC nailing configuration. The constructor splits the
 * sheathing layers once into an exterior group (outside the core or within its boundary) and an
 * interior group. Both lookup methods search the exterior group first, then the interior group,
 * using LayerComparer.IsEqual. Numbering restarts at 1 in each group, so an exterior layer and an
 * interior layer can share a number.
 */
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines
{
   public class CurrentCncNailingConfigurationProvider
   {
      private Document _doc;
      private List<HostObjectLayerConfigVM> _sheetingLayersVm;
      private List<HostObjectLayerConfigVM> _exteriorSheathings;
      private List<HostObjectLayerConfigVM> _interiorSheathings;

      public CurrentCncNailingConfigurationProvider(FramingHost frameHost)
      {
         _doc = frameHost.Document;


         // If getting the layers throws, the fields stay null; later lookups then throw inside
         // their own try blocks and fall back to their defaults.
         try
         {
            _sheetingLayersVm = FrameAssemblyUtilities.GetSheathingLayers(frameHost);

            _exteriorSheathings = _sheetingLayersVm.FindAll(x => x.IsExteriorFromCore || x.IsInCoreBoundary);
            // Reversing means the last exterior layer in the fetched order becomes number 1; with
            // three exterior layers, the first one fetched becomes number 3.
            _exteriorSheathings.Reverse();

            _interiorSheathings = _sheetingLayersVm.FindAll(x => !x.IsExteriorFromCore && !x.IsInCoreBoundary);
         }
         catch { }
      }

      public CurrentCncNailingConfiguration GetCurrentCncNailingConfiguration(CompoundStructureLayerInfo layerToCalculate, CncNailingConfiguration cncNailingConfig)
      {
         try
         {

            if (_sheetingLayersVm.Any())
            {
               for (var j = 0; j < _exteriorSheathings.Count; j++)
               {
                  // The first match wins, and its index plus one is the layer number, so the third
                  // exterior layer passes 3.
                  if (LayerComparer.IsEqual(_doc, _exteriorSheathings[j], layerToCalculate))
                     return CncNailingCalculator.GetCncNailingConfig(cncNailingConfig, j + 1);
               }
               for (var j = 0; j < _interiorSheathings.Count; j++)
               {
                  if (LayerComparer.IsEqual(_doc, _interiorSheathings[j], layerToCalculate))
                     return CncNailingCalculator.GetCncNailingConfig(cncNailingConfig, j + 1);
               }
            }

         }
         catch { }

         // Returned when there are no sheathing layers, when nothing matches, or when any
         // exception occurs.
         return null;
      }

      public int GetLayerNumber(CompoundStructureLayerInfo layerToCalculate)
      {
         try
         {

            if (_sheetingLayersVm.Any())
            {
               for (var j = 0; j < _exteriorSheathings.Count; j++)
               {
                  if (LayerComparer.IsEqual(_doc, _exteriorSheathings[j], layerToCalculate))
                     return j + 1;
               }
               for (var j = 0; j < _interiorSheathings.Count; j++)
               {
                  if (LayerComparer.IsEqual(_doc, _interiorSheathings[j], layerToCalculate))
                     return j + 1;
               }
            }

         }
         catch { }

         // An unmatched layer gets 1, which is the same number as the first layer in either group.
         return 1;
      }
   }
}
