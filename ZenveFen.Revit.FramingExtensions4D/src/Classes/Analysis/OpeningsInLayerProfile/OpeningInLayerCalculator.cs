/*
 * Computes the outlines of openings inside one compound-structure layer of a framed host, using
 * the host and layer given to the constructor. For a sheathing layer it reads the front face of
 * the layer's most parent part and returns the face's hole loops plus separately derived door
 * loops. For other layers it refreshes each frame's openings against the host's openings and
 * returns their offset opening profiles. CalculateProfileOfSheathingLayer gives the outer profile
 * of that same front face. Both public methods return their empty or null start value when any
 * step throws.
 */
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.OpeningsInLayerProfile
{
  public class OpeningInLayerCalculator
  {
    private readonly FramingHost _frameHost;
    private readonly CompoundStructureLayerInfo _layer;

    public OpeningInLayerCalculator(FramingHost frameHost, CompoundStructureLayerInfo layer)
    {
      _layer = layer;
      _frameHost = frameHost;
    }

    /// <summary>
    /// The result is a list of groups of profiles. A sheathing layer yields one single-profile
    /// group per loop; other layers yield one group per unioned frame opening.
    /// </summary>
    public List<List<ProfileCurveModel>> CalculateOffsetedProfiles()
    {
      List<List<ProfileCurveModel>> profiles = new List<List<ProfileCurveModel>>();

      try
      {
        if (IsSheathing())
        {
          // The layer's parts are picked from all parts of the parent host, matched against this
          // one layer along the host's bottom-to-top direction.
          List<Part> sheathingInLayer = AssemblyPartsByConfigUtilities.GetLayerParts(_frameHost, new List<CompoundStructureLayerInfo> { _layer }, PartUtilities.GetAllParts(_frameHost.ParentHost), _frameHost.Fv.BottomToTop);

          if (sheathingInLayer.Any())
          {
            // Only the first part found is followed up to its most parent part, and the loops are
            // read from that part alone.
            Part mostParentPart = PartUtilities.GetPartsMostParentPart(sheathingInLayer.First());
            if (mostParentPart != null)
              profiles = GetLoopsOfPart(mostParentPart);
          }
        }
        else
          profiles = Process();
      }
      catch { }

      return profiles;
    }

    /// <summary>
    /// Returns null when the layer is not sheathing, has no parts, has no most parent part, or when
    /// any step throws.
    /// </summary>
    public ProfileCurveModel CalculateProfileOfSheathingLayer()
    {
      ProfileCurveModel profileCurveModel = null;
      try
      {
        if (IsSheathing())
        {
          List<Part> sheathingInLayer = AssemblyPartsByConfigUtilities.GetLayerParts(_frameHost, new List<CompoundStructureLayerInfo> { _layer }, PartUtilities.GetAllParts(_frameHost.ParentHost), _frameHost.Fv.BottomToTop);

          if (sheathingInLayer.Any())
          {
            Part mostParentPart = PartUtilities.GetPartsMostParentPart(sheathingInLayer.First());
            if (mostParentPart != null)
            {
              Transform transform;
              List<Face> ListFace = FaceUtils.GetFacesAll(mostParentPart, out transform, true, false);
              PlanarFace shortest = PartUtilities.GetPartFrontFace(ListFace, transform, _frameHost.Fv.Normal);
              CurveArray profile;
              profileCurveModel = ProfileCurveUtils.GetFaceProfileModel(shortest, _frameHost.Fv.LeftToRight, _frameHost.Fv.BottomToTop, out profile, false);
            }
          }
        }
      }
      catch { }

      return profileCurveModel;
    }

    /// <summary>
    /// Looks up the layer's configuration in the host type's attribute and layer info. A null
    /// lookup result throws here, which both callers catch.
    /// </summary>
    private bool IsSheathing()
    {
      bool isSheathing;

      Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo family = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(HostObjectUtilities.GetHostObjectType(_frameHost.ParentHost), null);
      HostObjectLayerConfigVM layerFrameMembersType = family.FindInConfig(_frameHost.Document, _layer);

      isSheathing = FrameLayerTypeUtils.IsSheathing(layerFrameMembersType.FramingLayerType);

      return isSheathing;
    }

    private List<List<ProfileCurveModel>> GetLoopsOfPart(Part parentLayerPart)
    {
      List<List<ProfileCurveModel>> profiles = new List<List<ProfileCurveModel>>();

      try
      {
        Transform transform;
        List<Face> ListFace = FaceUtils.GetFacesAll(parentLayerPart, out transform, true, false);
        PlanarFace shortest = PartUtilities.GetPartFrontFace(ListFace, transform, _frameHost.Fv.Normal);
        ProfileCurveModel parentProfileModel = ProfileCurveUtils.GetFaceProfileModel(shortest, _frameHost.Fv.LeftToRight, _frameHost.Fv.BottomToTop, true);

        // These are the inner loops of the front face, so each hole in the part becomes one closed
        // curve list.
        List<List<Curve>> listCurves = BaseProfileManager.CalculateInnerLoopsFromFace(shortest); // Gets all holes
        // Door loops come from the parent profile model along the bottom-to-top direction, not
        // from the face's inner loops.
        List<List<Curve>> listDoorCurves = ProfileCurveUtils.CalculateDoorVirtualClosedLoops(parentProfileModel, _frameHost.Fv.BottomToTop);

        // Each loop is wrapped in its own one-item list, so the result has the same grouped shape
        // that Process returns.
        listCurves.ForEach(closedLoop =>
        {
        profiles.Add(new List<ProfileCurveModel>
          {
          BaseProfileManager.GetProfileCurveModel(CurveArrayUtils.GetCurveArray(closedLoop), _frameHost.Fv.LeftToRight, _frameHost.Fv.BottomToTop, true)
          });
        });

        listDoorCurves.ForEach(closedLoop =>
        {
          profiles.Add(new List<ProfileCurveModel>
          {
          BaseProfileManager.GetProfileCurveModel(CurveArrayUtils.GetCurveArray(closedLoop), _frameHost.Fv.LeftToRight, _frameHost.Fv.BottomToTop, true)
          });
        });
      }
      catch { }

      return profiles;
    }

    /// <summary>
    /// The two try blocks are separate on purpose. If refreshing a frame's openings fails, its
    /// existing FrameOpenings are still turned into profiles.
    /// </summary>
    private List<List<ProfileCurveModel>> Process()
    {
      List<List<ProfileCurveModel>> profiles = new List<List<ProfileCurveModel>>();

      List<TotalFrame> frames = TotalFrameUtils.GetFramesInLayer(_layer, _frameHost);

      foreach (TotalFrame frame in frames)
      {
        try
        {
          WallFramingManager wallFramingManager = new WallFramingManager(_frameHost, _layer, frame.DefaultFrameInfo, frame);

          List<FrameOpening> hostOpeningsFromManager = wallFramingManager.FrameHostOpenings.ToList();

          List<FrameOpening> oldOpenings;
          List<FrameOpening> sameOpenings;
          List<FrameOpening> newOpenings;
          // The comparison splits the openings into old, same and new against the frame's stored
          // openings, using the host profile plane.
          OpeningUpdater.GetOpeningChanges(hostOpeningsFromManager, wallFramingManager.Frame.FrameOpenings, out oldOpenings, out sameOpenings, out newOpenings,
            _frameHost.Document, _frameHost, frame, wallFramingManager.FrameHostProfile.ProfilePlane);

          newOpenings.AddRange(sameOpenings);

          // The frame keeps the new and unchanged openings and drops the old ones. This changes
          // the TotalFrame objects returned by GetFramesInLayer.
          frame.FrameOpenings = newOpenings;

          foreach (FrameOpening opening in frame.FrameOpenings)
          {
            OpeningUpdater.RefreshOpeningInfo(opening, _frameHost.Document, frame, wallFramingManager);
          }
        }
        catch { }

        try
        {
          foreach (FrameOpening frameOpening in frame.FrameOpenings)
          {
            List<ProfileCurveModel> profileInLayer = new List<ProfileCurveModel>();
            // A unioned opening is split into its single openings, and their profiles together
            // form one group.
            List<FrameOpening> unionedOpenings = frameOpening.GetSingleFrameOpenings(false);

            foreach (FrameOpening opening in unionedOpenings)
            {
              if (opening.OpeningInfo.ProfileOfOpening != null)
              {
                // The call's return value is not used; the same ProfileOfOpening object is then
                // added to the group after the offset call.
                ProfileCurveModelOffseter.OffsetProfileCurveModel(opening.OpeningInfo.ProfileOfOpening, opening.GetOffsetInfoWithRecalculations(), frame.CommonWallFrameInfo.FrameV);
                profileInLayer.Add(opening.OpeningInfo.ProfileOfOpening);
              }
            }

            // An opening whose single openings all lack a profile adds no empty group.
            if (profileInLayer.Any())
              profiles.Add(profileInLayer);
          }
        }
        catch { }
      }
      return profiles;
    }
  }
}
