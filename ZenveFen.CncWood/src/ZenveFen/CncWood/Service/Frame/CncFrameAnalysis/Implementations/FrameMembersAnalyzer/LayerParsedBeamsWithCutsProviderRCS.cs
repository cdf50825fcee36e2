/*
 * Parses each member element of a layer into a beam with cuts for the RCS format and reports
 * progress along the way. AnalyzeMembers walks the members in order and calls ParseBeam for each
 * one. Every non-null beam then goes to the inherited AnalyzeBeamModelForCuts, and members that
 * yield null are left out of the result. ParseBeam picks a parser through the provider for the
 * frame and member, reports the beam's boundary planes to the start-plane callback and gathers its
 * initial cutouts. It then applies the RCS opposite-cut check, which can reject the beam or make
 * it be parsed again with a rotation transform.
 */
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.DataService;
using ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CncWood.Service.ProgressMessages;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.CuttingDetailFacesParsers;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing;
using ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using ZenveFen.GeometryAnalyzer.Models;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.Extentions.Utilities;
using Ac.Mui;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer
{
  public class LayerParsedBeamsWithCutsProviderRCS : LayerParsedBeamsWithCutsProvider
  {
    public LayerParsedBeamsWithCutsProviderRCS(DocumentContainer docH, FrameAnalyzerConfiguration frameAnalyzerConfig, IValueProvider<BeamParserProviderArgs, IBeamParserBase> parsedBeamProviderProvider, ICutsPrecollector initialCutsCollector, IMarkingInfoCollector markingCollector, ICutsByDetailOnBeamCollector cutsByDetailOnBeamEndsCollector, ICutsByDetailOnBeamCollector cutsByDetailOnBeamCollector, IConnectedParsedBeamsCollector beamConnectedElementsCollector, IMarkingInfoCollector topPlatesExternalIntersectionsMarkingsProvider, IBeamBoundaryPointsCalculatorByFrame boundaryPointsCalculator, IChainedCutsParser cutsParser, IParsedBeamCutsFactory parsedBeamFactory, Action<BoundingPlanes> setStartPlaneFunc) : base(docH, frameAnalyzerConfig, parsedBeamProviderProvider, initialCutsCollector, markingCollector, cutsByDetailOnBeamEndsCollector, cutsByDetailOnBeamCollector, beamConnectedElementsCollector, topPlatesExternalIntersectionsMarkingsProvider, boundaryPointsCalculator, cutsParser, parsedBeamFactory, setStartPlaneFunc, new CuttingDetailFacesParserByDetailDelete(docH))
    {
    }

    public override List<IParsedBeamWithCuts> AnalyzeMembers(IParsedHost parsedFrame, FrameLayerM layer, List<Element> members, string progressMlCode)
    {
      List<IParsedBeamWithCuts> list = new List<IParsedBeamWithCuts>();
      // num is pre-incremented inside the message arguments, so positions are 1-based: the third
      // of ten members is reported as 3, 10 and its element id.
      int num = 0;
      foreach (Element member in members)
      {
        ProgressUtilities.SetComment(ProgressMessagesService.GetFormattedMessage(progressMlCode, new List<object>()
        {
          ++num,
          members.Count,
          member.Id.IntegerValue
        }), false);
        // Parsing starts from the identity transform with rotation checking allowed, which permits
        // at most one re-parse with a rotated transform.
        IParsedBeam beam = ParseBeam(parsedFrame, member, Transform.Identity, true);
        if (beam != null)
        {
          IParsedBeamWithCuts parsedWithCuts = AnalyzeBeamModelForCuts(beam);
          list.Add(parsedWithCuts);
        }
      }
      // Clears the progress comment so the message for the last member does not stay on screen.
      ProgressUtilities.SetComment("", false);
      return list;
    }

    private IParsedBeam ParseBeam(IParsedHost parsedFrame, Element member, Transform transform, bool checkForRotation)
    {
      // Any exception from the parser provider, the parser, the cut collector or the RCS check
      // ends in the empty catch and returns null, and the member is then skipped by
      // AnalyzeMembers.
      try
      {
        IParsedBeam parsedBeam = _parsedBeamProviderProvider.Provide(new BeamParserProviderArgs(parsedFrame, member)).Parse(member, transform);
        if (parsedBeam != null)
        {
          _setStartPlaneFunc(parsedBeam.BP);
          parsedBeam.InitialCutouts = _initialCutsCollector.CollectPossibleCuts(parsedBeam, parsedBeam.Faces);
          // A null from the collector becomes an empty list, so the cut analysis always gets a
          // list and the next line's ?. never meets null.
          if (parsedBeam.InitialCutouts == null)
          {
            parsedBeam.InitialCutouts = new List<CutInfo>();
          }
          // Gives every initial cut a back reference to the beam it was found on.
          parsedBeam.InitialCutouts?.ForEach(x => x.HostSolidData = parsedBeam);
          Transform transform2;
          // On a failed opposite-cut check, the progress window is hidden and the element is shown
          // and selected, with any error from that ignored. A warning naming the element id is
          // then displayed. Progress is shown again only if it was visible before, and the beam is
          // rejected with null.
          if (!RandekRCSFormat.CheckForOpositeCutsAndCheckIfRotationNeeded(parsedBeam, out transform2))
          {
            bool flag = ProgressUtilities.IsShown();
            ProgressUtilities.Hide(false);
            try
            {
              parsedBeam.E.ShowAndSelectElement();
            }
            catch
            { }
            MessageBoxUtilities.ShowMessageWithTitle(string.Format(Localization.GetString("messageOppositeCutsAreNotValidBeamInvalid"), parsedBeam.E.Id.IntegerValue), Localization.GetString("cExportBeam"), MessageBoxIcon.Exclamation, true, true);
            if (flag)
            {
              ProgressUtilities.Show();
            }
            return null;
          }
          // The second parse passes false, so it cannot ask for another rotation. It still repeats
          // the callback, the cut collection and the RCS check, and its result, null included,
          // replaces the first beam.
          if (transform2 != null && checkForRotation)
          {
            return ParseBeam(parsedFrame, member, transform2, false);
          }
          return parsedBeam;
        }
      }
      catch
      {
      }
      // Reached when the parser returns null or an exception was caught.
      return null;
    }
  }
}
