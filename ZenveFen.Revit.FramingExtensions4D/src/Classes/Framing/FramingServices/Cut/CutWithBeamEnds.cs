/*
 * Runs repeated cut passes on beams the user selects. Each pass pairs every selected beam with the
 * elements found at its ends inside its bounding box, removes existing cuts on those pairs,
 * regenerates the document, and then cuts them again through MultiHostCutBeamsService. After a
 * pass it hides the progress bar, commits the shared transaction, refreshes the active view and
 * prompts again. An empty selection ends the loop, and a Cancelled result from uncutting or
 * cutting returns at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenveFen.Common.ValueProviders.Implementations;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.FramingDimensioning.Common.Providers;

using Ac.Mui;
using Ac.ProgressBar;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Cut
{
  public class CutWithBeamEnds
  {
    private readonly IProvider<IEnumerable<FamilyInstance>> _beamsToCutProvider;
    private readonly IValueProvider<FamilyInstance, List<Element>> _intersectingElementsAtEndProvider;
    private readonly IValueProvider<List<Tuple<FamilyInstance, List<Element>>>, Result> _uncut;

    private readonly UIDocument _uiDoc;

    public CutWithBeamEnds(UIDocument uiDoc)
    {
      _uiDoc = uiDoc;
      // The prompt is re-run on every Provide call, so each pass in CutBeamEnds starts from a
      // fresh user selection.
      _beamsToCutProvider = new FuncProvider<IEnumerable<FamilyInstance>>(() => MultiHostCutBeamsService.GetBeams(uiDoc, Localization.GetString("messageSelectBeamToCutWith")));
      _intersectingElementsAtEndProvider = new FucValueProvider<FamilyInstance, List<Element>>
      (el =>
      {
        // The bounding box query narrows the candidates before the end-intersection test in
        // GetBemsIntersectingEnds.
        List<Element> elementsBbXyZ = MultiHostCutBeamsService.GetBeamsInBBox(el);
        List<Element> modelsCutten = MultiHostCutBeamsService.GetBemsIntersectingEnds(uiDoc, el, elementsBbXyZ);
        return modelsCutten;
      });

      _uncut = new FucValueProvider<List<Tuple<FamilyInstance, List<Element>>>, Result>(MultiHostCutBeamsService.Uncut);
    }

    public Result CutBeamEnds()
    {
      Result result = Result.Succeeded;
      // A cancel ends all passes and returns the last assigned result, which is Succeeded if none
      // was assigned; any other exception goes on to the caller.
      try
      {
        // If the first selection is empty, the loop never runs and the method returns Succeeded
        // with nothing changed.
        IEnumerable<FamilyInstance> beams = _beamsToCutProvider.Provide();
        while (beams.Any())
        {
          Progress.Show(Localization.GetString("messageUnCuttingFrame"), true);
          Progress.ShowCancelButton();
          Progress.SetStatus(Localization.GetString("messageCollectingData"));

          List<Tuple<FamilyInstance, List<Element>>> data = new List<Tuple<FamilyInstance, List<Element>>>();


          foreach (FamilyInstance el in beams)
          {
            List<Element> modelsCutten = _intersectingElementsAtEndProvider.Provide(el);
            data.Add(new Tuple<FamilyInstance, List<Element>>(el, modelsCutten));
          }

          if (data.Any())
          {
            result = _uncut.Provide(data);
            if (result == Result.Cancelled) return result;

            // Regenerating after the uncut lets the following cut read geometry that no longer
            // includes the removed cuts.
            DocumentRefreshUtils.RegenerateDocument(_uiDoc.Document);
          }

          result = MultiHostCutBeamsService.Cut(data, false, false);
          if (result == Result.Cancelled) return result;

          if (Progress.IsShown)
          {
            Progress.Hide(true);
          }

          // Each pass commits separately, so later cancellations leave earlier passes in place.
          GlobalTransaction.CommitTransactionWallPlus();
          DocumentRefreshUtils.RefreshActiveView(_uiDoc);
          // Asking again here is what ends the loop: an empty selection stops it.
          beams = _beamsToCutProvider.Provide();
        }
      }
      catch (Autodesk.Revit.Exceptions.OperationCanceledException)
      {
        //Ignore cancelation, make no sence to log it 
      }
      finally
      {
        if (Progress.IsShown)
        {
          Progress.Hide(true);
        }
      }

      return result;
    }
  }
}
