/*
 * Creates or updates the cripple studs that hang below the vertical segments of an opening's sill
 * frame, mirroring the header version downward. The sill segments that the complex sill updater
 * accepts as vertical are matched by index to the sill frame's stored cripple ridge list. That
 * list is grown, updated or trimmed to match, and the beams of removed entries are deleted. For
 * every unlocked beam slot, a line runs from the first hit below the segment, or else from the
 * connected bottom plate, up to the chosen end of the segment's insert curve. The beam is then
 * moved or created, configured, joined and registered with the overlay manager as a
 * BottomCripleStud.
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
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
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
  public class SillCrippleRidgeUpdater
  {
    private readonly WallFramingManager _framingManager;
    private readonly FrameOpening _fOpening;
    private readonly ComplexSillUpdater _slopedHeaderUpdater;
    /// <summary>
    /// Provides the intersector that finds each cripple's lower end, and receives every placed
    /// beam.
    /// </summary>
    private readonly OpeningOverlayManager _overlayManagerSingelton;

    private readonly FamilySymbol _topCrippleSymbol;

    /// <summary>
    /// Despite its name, this holds the opening's sill frame once CreateUpdateCrippleRidges starts.
    /// </summary>
    private OpeningHeaderFrame _fOpeningHeaderFrame;

    public SillCrippleRidgeUpdater(WallFramingManager framingManager, FrameOpening fOpening,
      ComplexSillUpdater slopedHeaderUpdater, OpeningOverlayManager overlayManagerSingelton,
      FamilySymbol topCrippleSymbol)
    {
      _topCrippleSymbol = topCrippleSymbol;
      _overlayManagerSingelton = overlayManagerSingelton;
      _fOpening = fOpening;
      _framingManager = framingManager;
      _slopedHeaderUpdater = slopedHeaderUpdater;
    }

    public void CreateUpdateCrippleRidges()
    {
      // Any exception ends the pass with no report, leaving earlier document changes in place.
      try
      {
        _fOpeningHeaderFrame = _fOpening.SillFrame;

        var ridges = _fOpeningHeaderFrame.Segments.Segments
          .Where(seg => _slopedHeaderUpdater.IsVerticalCreateRidges(seg)).ToList();

        var simpleRidges = _fOpeningHeaderFrame.TopCripleRidges.CrippleRidges;

        var ridgeSymbol = new FamilySymbolAndDimensionData(_topCrippleSymbol);

        // Example: with 2 vertical sill segments and no stored ridges, two left-side ridges
        // numbered 1 and 2 are added with those curves.
        for (var i = 0; i < ridges.Count; i++)
        {
          if (simpleRidges.Count <= i)
            simpleRidges.Add(new VerticalFrameSegment(ridges[i].ProfileCurve.GetCurve(), i + 1, FrameSide.Left));
          else
            simpleRidges[i].ProfileCurve.SetCurve(ridges[i].ProfileCurve.GetCurve());
        }

        // Beams of surplus ridges are deleted before the ridges are removed from the list.
        // Example: with 1 segment and 3 stored ridges, entries 1 and 2 lose their beams, then
        // RemoveRange(1, 2) drops them.
        if (simpleRidges.Count > ridges.Count)
        {
          for (var j = ridges.Count; j < simpleRidges.Count; j++)
            DocumentUtils.DeleteElements(simpleRidges[j].GetAllBeams(_framingManager.FrameHost.Document),
              _framingManager.FrameHost.Document);

          simpleRidges.RemoveRange(ridges.Count, simpleRidges.Count - ridges.Count);
        }

        // The lists now have equal length, so ridges[index] pairs with the current stored ridge.
        var index = 0;

        foreach (var simpleRidge in simpleRidges)
        {
          var dissallowJoins = _framingManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins != null &&
                               _framingManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;

          var crippleProfile = simpleRidge.ProfileCurve;

          UtilsWallPlus.RemoveAddSegmentFramingBeams(crippleProfile, 1, _framingManager.FrameHost.Document);

          for (var j = 0; j < crippleProfile.FramingBeamsMngr.FramingBeams.Count; j++)
          {
            var element = crippleProfile.FramingBeamsMngr.FramingBeams[j].GetBeam(_framingManager.FrameHost.Document);

            // Locked beams keep their geometry and settings and are skipped.
            if (BeamCreator.IsBeamLocked(element))
              continue;

            var line = _slopedHeaderUpdater.GetFirsItemInsertCurve(ridges[index]) as Line;

            string botUid;

            var endPoint = line.GetEndPoint(1);

            var insertPoint = line.GetEndPoint(0);

            var studAttachPoint = insertPoint;

            // This is the negation of the header updater's test, so the opposite end of the insert
            // line becomes the attach point.
            if (!VectorUtils.IsPointGreatherThenInVector(insertPoint, endPoint, _framingManager.FramesVectors.BottomToTop))
              studAttachPoint = endPoint;

            // The ray goes against BottomToTop. botUid is filled only when the bottom plate
            // fallback supplies the point.
            var topCuttingPoint = GetCrippleRidgeEndPoint(crippleProfile, studAttachPoint, out botUid);

            // The line runs from the lower cutting point up to the attach point, so its start is
            // the bottom end.
            line = LineUtils.NewLineBound(topCuttingPoint, studAttachPoint);

            // The stud rests on a bottom profile segment, so its lower end is raised by that
            // segment's bottom offset along BottomToTop. Example: an offset of 0.1 lifts the start
            // point by 0.1.
            if (!string.IsNullOrWhiteSpace(botUid))
            {
              var botSeg = _framingManager.Frame.SearchBottomProfileSegment(botUid);

              var offset = ProfileBottomOffsetCalculator.GetBottomOffset(_framingManager.Frame, botSeg);

              line = LineUtils.NewLineBound(line.GetEndPoint(0) + _framingManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop * offset,
                line.GetEndPoint(1));
            }

            line = MoveStudService.MoveStudLineIfHasSettings(line,
              crippleProfile.FramingBeamsMngr.FramingBeams[j],
              _framingManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);

            OpeningUpdater.GetEndIntersectionWithSillFrameIfNeeded(_framingManager.FrameHost.Document, _fOpening,
              studAttachPoint, _framingManager.Frame.CommonWallFrameInfo.FrameV,
              crippleProfile.FramingBeamsMngr.FramingBeams[j],
              new SharedSegmentAndSill(_fOpening, _framingManager.FrameHost.Document, _framingManager.Frame),
              _fOpening.OpeningInfo.OpeningUID, _framingManager.Frame);

            Element newBeam = element;

            // An existing element is relocated. Otherwise a new beam is created and stored in slot
            // j, wrapping the slot's previous data.
            if (element != null)
              UtilsWallPlus.AssignLocationCurve(element, line, ridgeSymbol.Symbol,
                crippleProfile.FramingBeamsMngr, dissallowJoins);
            else
            {
              newBeam = BeamCreator.CreateBeam(_framingManager.Frame.GetCreateBeamData(), _framingManager.FrameHost.UniqueId,
                _framingManager.FrameHost.Document,
                ridgeSymbol.Symbol, _framingManager.FrameHostLevel, line, dissallowJoins, false,
                _fOpening.OpeningInfo.OpeningUID);

              crippleProfile.FramingBeamsMngr.FramingBeams[j] =
                new FramingBeam(newBeam, crippleProfile.FramingBeamsMngr.FramingBeams[j], "");
            }

            // Skipped only when creation returned null for an empty slot.
            if (newBeam != null)
            {
              BeamCreator.SetCenterAndOtherCommonParameters(newBeam, _framingManager.Frame.GetCreateBeamData());

              // The rotation flag is read from the opening's top cripple manager here as well.
              CommonTypeInfoBase.RotateBeamRevit(
                _framingManager.Frame.GetCreateBeamData(), newBeam as FamilyInstance,
                _framingManager.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                _fOpening.TopCrippleStudsManager.Rotate180First, crippleProfile.FramingBeamsMngr.FramingBeams[j]);

              BeamCreator.SetRoofSlope(newBeam, _framingManager.Frame, ExtendEndsData.GetDefault(), true, botUid);
              OpeningUpdater.SetTopSlopeAndFlangeForBottomOpening(
                new SharedSegmentAndSill(_fOpening, _framingManager.FrameHost.Document,
                  _framingManager.Frame.CommonWallFrameInfo.FrameV, _framingManager.Frame.GetCurrentLayerWidth()),
                newBeam, crippleProfile.FramingBeamsMngr.FramingBeams[j], _framingManager.Frame);

              // Unlike the header version, this call always passes false then true, with no steel
              // tool check.
              new StartEndDataSetter(_framingManager.Frame, null)
                .SetFromJoins(crippleProfile, _framingManager.FrameHost.Document, false, true);

              _overlayManagerSingelton.Add(newBeam, StudType.BottomCripleStud, _fOpening.OpeningInfo.OpeningUID, null);
            }
          }

          // Advances once per ridge, including locked ones, to keep ridges[index] aligned.
          index += 1;
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Casts a ray from startPoint downward against header elements or opening edges for this
    /// opening. A hit becomes the start join of beam slot 0 and its point is returned. Otherwise
    /// the bottom profile helper returns the connected bottom segment's id through topUid and its
    /// point. The result can be null when neither search gives a point.
    /// </summary>
    private XYZ GetCrippleRidgeEndPoint(ProfileCurve profileCurve, XYZ startPoint, out string topUid)
    {
      topUid = "";
      XYZ studAttachPoint = null;

      var headerIntersection =
        _overlayManagerSingelton.Intersector.IntersectWithElementOrOpeningEdgeHeader(
          startPoint, _framingManager.FrameHost.Fv.BottomToTop.Negate(), _fOpening.OpeningInfo.OpeningUID,
          StudType.BottomCripleStud,
          _framingManager.FrameHost.Fv.Normal);

      if (headerIntersection != null)
      {
        studAttachPoint = headerIntersection.Point;

        try
        {
          // The try covers an empty beam list. Only slot 0 receives the join.
          profileCurve.FramingBeamsMngr.FramingBeams[0].JoinstoOnStart = headerIntersection;
        }
        catch
        {
          // ignored
        }
      }

      if (studAttachPoint == null)
      {
        topUid = ConnectsToTopBottomProfileHelper.GetFromFrame(_framingManager.Frame, 0)
          .GetConnectedBottomSegmentUid(startPoint, out studAttachPoint);
      }

      return studAttachPoint;
    }
  }
}
