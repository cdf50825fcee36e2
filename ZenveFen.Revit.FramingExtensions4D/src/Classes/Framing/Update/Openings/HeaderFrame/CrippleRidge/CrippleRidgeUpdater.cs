/*
 * Creates or updates the top cripple studs that stand on the vertical segments of an opening's
 * header frame. The header segments that the complex header updater accepts as vertical are
 * matched by index to the stored cripple ridges. Surplus ridges lose their beams and are removed,
 * and missing ones are added. For every unlocked beam slot of each ridge, a line runs from one end
 * of the segment's insert curve up to the first header or opening-edge hit, or else to the
 * connected top plate segment. That line is adjusted, then used to move the existing beam or
 * create a new one. The beam is then parameterised, rotated, sloped, joined and registered with
 * the overlay manager.
 */
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.ProfileOffset;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame.CrippleRidge
{
  public class CrippleRidgeUpdater
  {
    private readonly WallFramingManager _framingManager;
    private readonly FrameOpening _fOpening;
    private readonly ComplexHeaderUpdater _slopedHeaderUpdater;
    /// <summary>
    /// Supplies the intersector that finds each cripple's upper end, and receives every placed
    /// cripple as a TopCrippleStud.
    /// </summary>
    private readonly OpeningOverlayManager _overlayManagerSingleton;

    private readonly FamilySymbol _topCrippleSymbol;

    /// <summary>
    /// Assigned at the start of CreateUpdateCrippleRidges, so it is null before the first call.
    /// </summary>
    private OpeningHeaderFrame _fOpeningHeaderFrame;

    public CrippleRidgeUpdater(WallFramingManager framingManager, FrameOpening fOpening,
      ComplexHeaderUpdater slopedHeaderUpdater, OpeningOverlayManager overlayManagerSingleton,
      FamilySymbol topCrippleSymbol)
    {
      _topCrippleSymbol = topCrippleSymbol;
      _overlayManagerSingleton = overlayManagerSingleton;
      _fOpening = fOpening;
      _framingManager = framingManager;
      _slopedHeaderUpdater = slopedHeaderUpdater;
    }

    public void CreateUpdateCrippleRidges()
    {
      // Any exception ends the whole pass with no report. Beams already moved, created or deleted
      // before the failure stay as they are.
      try
      {
        _fOpeningHeaderFrame = _fOpening.HeaderFrame;

        // The order of this list fixes the pairing: ridges[i] drives the stored ridge at position
        // i.
        var ridges = _fOpeningHeaderFrame.Segments.Segments
          .Where(seg => _slopedHeaderUpdater.IsVerticalCreateRidges(seg)).ToList();

        var simpleRidges = _fOpeningHeaderFrame.TopCripleRidges.CrippleRidges;

        var ridgeSymbol = new FamilySymbolAndDimensionData(_topCrippleSymbol);

        // Example: with 3 vertical segments and 1 stored ridge, stored ridge 0 takes curve 0, and
        // new left-side ridges numbered 2 and 3 are added for curves 1 and 2.
        for (var i = 0; i < ridges.Count; i++)
        {
          if (simpleRidges.Count <= i)
            simpleRidges.Add(new VerticalFrameSegment(ridges[i].ProfileCurve.GetCurve(), i + 1, FrameSide.Left));
          else
            simpleRidges[i].ProfileCurve.SetCurve(ridges[i].ProfileCurve.GetCurve());
        }

        // Example: with 2 vertical segments and 4 stored ridges, the beams of stored ridges 2 and
        // 3 are deleted from the document first, then RemoveRange(2, 2) drops them. Doing it in
        // this order deletes those beams before their ridges leave the list.
        if (simpleRidges.Count > ridges.Count)
        {
          for (var j = ridges.Count; j < simpleRidges.Count; j++)
            DocumentUtils.DeleteElements(
              simpleRidges[j].GetAllBeams(_framingManager.FrameHost.Document), _framingManager.FrameHost.Document);

          simpleRidges.RemoveRange(ridges.Count, simpleRidges.Count - ridges.Count);
        }

        // After the sync both lists have the same length, so ridges[index] is valid for every
        // stored ridge.
        var index = 0;

        foreach (var simpleRidge in simpleRidges)
        {
          // A missing DissallowJoins setting counts as false.
          var dissallowJoins = _framingManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins != null &&
                               _framingManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;

          var crippleProfile = simpleRidge.ProfileCurve;

          UtilsWallPlus.RemoveAddSegmentFramingBeams(crippleProfile, 1, _framingManager.FrameHost.Document);

          for (var j = 0; j < crippleProfile.FramingBeamsMngr.FramingBeams.Count; j++)
          {
            var existingElement =
              crippleProfile.FramingBeamsMngr.FramingBeams[j].GetBeam(_framingManager.FrameHost.Document) as FamilyInstance;

            // Locked beams keep their current geometry and settings and are skipped entirely.
            if (BeamCreator.IsBeamLocked(existingElement))
              continue;

            // Every beam slot of a ridge starts from the same insert curve, the one of the ridge
            // at the current index.
            var line = _slopedHeaderUpdater.GetFirsItemInsertCurve(ridges[index]) as Line;

            var endPoint = line.GetEndPoint(1);

            var insertPoint = line.GetEndPoint(0);

            var studAttachPoint = insertPoint;

            // Picks one end of the insert line by its order along BottomToTop. The sill updater
            // uses the negated test, so the two updaters start from opposite ends.
            if (VectorUtils.IsPointGreatherThenInVector(insertPoint, endPoint, _framingManager.FramesVectors.BottomToTop))
              studAttachPoint = endPoint;

            var topUid = "";

            // topUid stays empty when a header or opening edge is hit. It is set only when the top
            // plate fallback supplies the end point.
            var startCuttingPoint = GetCrippleRidgeEndPoint(crippleProfile, studAttachPoint, out topUid);

            line = LineUtils.NewLineBound(studAttachPoint, startCuttingPoint);

            // The stud ends on a top profile segment, so its upper end is pulled back down by that
            // segment's top offset. Example: an offset of 0.1 moves the end point 0.1 against
            // BottomToTop.
            if (!string.IsNullOrWhiteSpace(topUid))
            {
              var topSeg = _framingManager.Frame.SearchTopProfileSegment(topUid);

              var offset = ProfileTopOffsetCalculator.GetTopOffset(_framingManager.Frame, topSeg);

              line = LineUtils.NewLineBound(line.GetEndPoint(0),
                line.GetEndPoint(1) +
                _framingManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate() * offset);
            }

            line = MoveStudService.MoveStudLineIfHasSettings(line,
              crippleProfile.FramingBeamsMngr.FramingBeams[j],
              _framingManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);

            TopCrippleUpdater.GetStartIntersectionWithHeaderFrameIfNeeded(_framingManager.FrameHost.Document, _fOpening,
              studAttachPoint, _framingManager.Frame.CommonWallFrameInfo.FrameV,
              crippleProfile.FramingBeamsMngr.FramingBeams[j],
              new SharedSegmentAndHeader(_fOpening, _framingManager.FrameHost.Document, _framingManager.Frame),
              _fOpening.OpeningInfo.OpeningUID, _framingManager.Frame);

            FamilyInstance newBeam = existingElement;

            // An existing element is relocated to the new line. Otherwise a new beam is created
            // and stored in slot j, wrapping the slot's previous FramingBeam data.
            if (existingElement != null)
              UtilsWallPlus.AssignLocationCurve(existingElement, line, ridgeSymbol.Symbol,
                crippleProfile.FramingBeamsMngr, dissallowJoins);
            else
            {
              newBeam = BeamCreator.CreateBeam(_framingManager.Frame.GetCreateBeamData(), _framingManager.FrameHost.UniqueId,
                _framingManager.FrameHost.Document,
                ridgeSymbol.Symbol, _framingManager.FrameHostLevel, line, dissallowJoins, false,
                _fOpening.OpeningInfo.OpeningUID);

              crippleProfile.FramingBeamsMngr.FramingBeams[j] = new FramingBeam(newBeam,
                crippleProfile.FramingBeamsMngr.FramingBeams[j], "");
            }

            // newBeam is null only when no element existed and creation returned null; in that
            // case nothing below is applied.
            if (newBeam != null)
            {
              BeamCreator.SetCenterAndOtherCommonParameters(newBeam, _framingManager.Frame.GetCreateBeamData());

              CommonTypeInfoBase.RotateBeamRevit(
                _framingManager.Frame.GetCreateBeamData(), newBeam,
                _framingManager.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                _fOpening.TopCrippleStudsManager.Rotate180First, crippleProfile.FramingBeamsMngr.FramingBeams[j]);

              BeamCreator.SetRoofSlope(newBeam, _framingManager.Frame, ExtendEndsData.GetDefault(), true, "", true, topUid);
              OpeningUpdater.SetTopSlopeAndFlangeForTopOpening(
                new SharedSegmentAndHeader(_fOpening, _framingManager.FrameHost.Document,
                  _framingManager.Frame), newBeam, crippleProfile.FramingBeamsMngr.FramingBeams[j],
                _framingManager.Frame);

              var attachToAllJoins = true;

              // The steel tool attaches to fewer joins, so attachToAllJoins is turned off there.
              if (GLOBAL_STATE.IsSteelTool())
                attachToAllJoins = false;

              // Runs for the whole cripple profile, once for each beam slot that gets this far.
              new StartEndDataSetter(_framingManager.Frame, null)
                .SetFromJoins(crippleProfile, _framingManager.FrameHost.Document, attachToAllJoins, false);

              _overlayManagerSingleton.Add(newBeam, StudType.TopCrippleStud, _fOpening.OpeningInfo.OpeningUID, null);
            }
          }

          // Advances once per ridge, including ridges whose beams were all locked, so the pairing
          // with ridges stays aligned.
          index += 1;
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Casts a ray from startPoint along BottomToTop against header elements or opening edges for
    /// this opening. On a hit, the intersection becomes the end join of beam slot 0 and its point
    /// is returned. Otherwise the top profile helper returns the connected top segment's id through
    /// topUid and its point through studAttachPoint. The result can be null when neither search
    /// gives a point.
    /// </summary>
    private XYZ GetCrippleRidgeEndPoint(ProfileCurve profileCurve, XYZ startPoint, out string topUid)
    {
      topUid = "";
      XYZ studAttachPoint = null;

      var headerIntersection =
        _overlayManagerSingleton.Intersector.IntersectWithElementOrOpeningEdgeHeader(startPoint,
          _framingManager.FrameHost.Fv.BottomToTop, _fOpening.OpeningInfo.OpeningUID, StudType.TopCrippleStud,
          _framingManager.FrameHost.Fv.Normal);

      if (headerIntersection != null)
      {
        studAttachPoint = headerIntersection.Point;

        try
        {
          // The try covers a profile with no beam slots. Only slot 0 receives the join, whichever
          // slot is being placed.
          profileCurve.FramingBeamsMngr.FramingBeams[0].JoinstoOnEnd = headerIntersection;
        }
        catch
        {
          // ignored
        }
      }

      if (studAttachPoint == null)
      {
        topUid = ConnectsToTopBottomProfileHelper.GetFromFrame(_framingManager.Frame, 0)
          .GetConnectedTopSegmentUid(startPoint, out studAttachPoint);
      }

      return studAttachPoint;
    }
  }
}
