/*
 * Drives sheathing and part marking for framed hosts, relying on state kept in the base class.
 * ApplySheathing collects the selected walls with frames and shows a cancellable progress window.
 * It then runs ApllySheathing on a fresh manager per wall, and that call resets the wall's parts,
 * loads the layer configuration for its host type and calls InitData. It then applies external,
 * internal and non-sheathing layers in that order before regenerating the document. Every entry
 * point sets SelectedFrameHostLayersConfig and assigns FrameHost from InitData before it reads the
 * layer-and-part lists. The reset methods undo part changes, and the mark methods rebuild per-part
 * join info to write mark parameters. OffsetPart gathers the per-join settings and hands them to
 * SetPartOffsets.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Ac.ProgressBar;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing
{
   public class SheathingManager : SheatingPartManagerBase
   {
      public SheathingManager(Document doc) : base(doc)
      {

      }
   
      public Result ApplySheathing(UIDocument uiDoc, string progressCaption)
      {
         Result result = Result.Succeeded;
         var wallsWithFrames = GetWallsAndFrames(uiDoc, false, false);
         if (wallsWithFrames.Count > 0)
         {
            // The progress window is shown only when at least one wall was found. With an empty
            // selection the method returns Succeeded without any UI.
            Progress.Show(progressCaption);
            Progress.ShowCancelButton();
            int i = 0;
            try
            {
               foreach (var wallWithFrames in wallsWithFrames)
               {
                  Progress.SetStatus(string.Format(Localization.GetString("messageSplitingframeHostParts"), ++i, wallsWithFrames.Count, wallWithFrames.FrameHost.ParentHost.GetMark()));
                  // Each wall gets its own manager, so the configuration, FrameHost and layer
                  // lists set by ApllySheathing start fresh for every wall instead of carrying
                  // over from the previous one.
                  SheathingManager sheathingMan = new SheathingManager(uiDoc.Document);
                  if (sheathingMan.ApllySheathing(wallWithFrames) == Result.Failed)
                  {
                     return Result.Failed;
                  }
                  // Cancellation is checked after each wall finishes, so the wall being processed
                  // is always completed before the loop stops.
                  if ((Progress.IsShown) && (Progress.WasTerminatedByUser))
                  {
                     return Result.Failed;
                  }
               }
            }
            catch
            {
            }
            finally
            {
               // Runs on every exit, including the early Failed returns and an exception swallowed
               // by the empty catch. After such an exception the method still returns Succeeded.
               if (Progress.IsShown)
               {
                  Progress.Hide(true);
               }
            }
         }
         return result;

      }

      public Result ApllySheathing(WallAndFrames wallWithFrames)
      {
         Result result = Result.Succeeded;
         // Sheathing parts are reset to their original state before anything is applied. A user
         // cancel during that reset ends the call with Failed before any configuration is loaded.
         List<Part> resetAllParts = ResetPartsManager.GetAllPartsWithSheathingPartsResetedToOriginal(wallWithFrames.FrameHost);
         if (ResetPartsManager.IsCanceled())
         {
            return Result.Failed;
         }

         int totalParts = resetAllParts.Count;
         // A wall with no parts, or one whose host type has no layer configuration, is skipped and
         // still reports Succeeded.
         if (totalParts > 0)
         {
            SelectedFrameHostLayersConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(wallWithFrames.FrameHost.ParentHost.GetHostObjectType());

            if (SelectedFrameHostLayersConfig != null)
            {
               FrameHost = InitData(resetAllParts, resetAllParts, wallWithFrames.FrameHost);
               FramesInHost = wallWithFrames.FrameHost.GetTotalFramesFromElement();
               HidePartsOfHiddenLayers(resetAllParts);
               // External layers go first, then internal layers with the extra flag set to true,
               // then non-sheathing layers. The document is regenerated once after all three
               // passes.
               Apply(FrameHost, ExternalSheathingLayersAndParts);
               Apply(FrameHost, InternalSheathingLayersAndParts, true);
               Apply(FrameHost, NonSheathingLayersAndParts);
               Doc.RegenerateDocument();
            }
         }
         return result;
      }

      /// <summary>
      /// For each wall, resets sheathing parts and then rewrites their mark parameters. It stops
      /// with Failed at the first wall where the reset was cancelled.
      /// </summary>
      public Result ResetParts(UIDocument uiDoc)
      {
         Result result = Result.Succeeded;
         var wallsWithFrames = GetWallsAndFrames(uiDoc, true, true);
         if (wallsWithFrames.Count > 0)
         {
            foreach (var wallWithFrames in wallsWithFrames)
            {
               ResetPartsManager.GetAllPartsWithSheathingPartsResetedToOriginal(wallWithFrames.FrameHost);
               if (ResetPartsManager.IsCanceled())
               {
                  return Result.Failed;
               }
               SetPartMarkParameters(wallWithFrames);
            }
         }
         return result;
      }

      /// <summary>
      /// Resets by the parent host and leaves mark parameters untouched. The first wall whose reset
      /// fails ends the loop with Failed.
      /// </summary>
      public Result ResetAllParts(UIDocument uiDoc)
      {
         Result result = Result.Succeeded;
         var wallsWithFrames = GetWallsAndFrames(uiDoc, true, true);
         if (wallsWithFrames.Count > 0)
         {
            foreach (var wallWithFrames in wallsWithFrames)
            {
               if (ResetPartsManager.ResetAllParts(wallWithFrames.FrameHost.ParentHost) == Result.Failed)
               {
                  return Result.Failed;
               }
            }
         }
         return result;
      }

      /// <summary>
      /// Like ResetParts, but only parts not predefined to be framed are returned to their original
      /// state before marks are rewritten.
      /// </summary>
      public Result ResetPartsNotPredefinedToBeFramed(UIDocument uiDoc)
      {
         Result result = Result.Succeeded;
         var wallsWithFrames = GetWallsAndFrames(uiDoc, true, true);
         if (wallsWithFrames.Count > 0)
         {
            foreach (var wallWithFrames in wallsWithFrames)
            {
               ResetPartsManager.GetAllResetPartsNotPredefinedToBeFramedToOriginal(wallWithFrames.FrameHost);
               if (ResetPartsManager.IsCanceled())
               {
                  return Result.Failed;
               }
               SetPartMarkParameters(wallWithFrames);
            }
         }
         return result;
      }

      /// <summary>
      /// Clears all four layer lists before recomputing them from every part of the parent host,
      /// without applying anything. If an exception occurs after the clearing, the lists remain
      /// empty.
      /// </summary>
      public void CalculateExternalInternalParts(HostObject frameHost)
      {
         try
         {
            ExternalSheathingLayersAndParts = new List<LayerAndParts>();
            InternalSheathingLayersAndParts = new List<LayerAndParts>();
            NonSheathingLayersAndParts = new List<LayerAndParts>();
            SheathingLayersAndParts = new List<LayerAndParts>();

            var wallWithFrames = new WallAndFrames(frameHost);
            var allParts = wallWithFrames.FrameHost.ParentHost.GetAllParts();
            SelectedFrameHostLayersConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(wallWithFrames.FrameHost.ParentHost.GetHostObjectType());
            FrameHost = InitData(allParts, allParts, wallWithFrames.FrameHost);
         }
         catch
         { }
      }

      /// <summary>
      /// Wraps a single frame and its host in a WallAndFrames. The overload it calls reads only
      /// that wrapper's FrameHost.
      /// </summary>
      public void SetPartMarkParameters(TotalFrame frame, HostObject frameHost)
      {
         try
         {
            var tmp = new WallAndFrames(frameHost);
            tmp.Frames.Add(frame);
            SetPartMarkParameters(tmp);
         }
         catch
         {
         }
      }

      /// <summary>
      /// Parts come from DirectFrameHost, while the layer configuration is looked up from the
      /// ParentHost's host type.
      /// </summary>
      public void SetPartMarkParameters(WallAndFrames wallWithFrames)
      {
         try
         {
            List<Part> allParts = wallWithFrames.FrameHost.DirectFrameHost.GetAllParts();
            SelectedFrameHostLayersConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(wallWithFrames.FrameHost.ParentHost.GetHostObjectType());
            FrameHost = InitData(allParts, allParts, wallWithFrames.FrameHost);
            // External layers are marked with internalSheathing false; internal and non-sheathing
            // layers with true. Only the non-sheathing pass sets isCoreParts.
            SetPartMarkParameters(ExternalSheathingLayersAndParts,false);
            SetPartMarkParameters(InternalSheathingLayersAndParts, true);
            SetPartMarkParameters(NonSheathingLayersAndParts, true, true);
         }
         catch
         {
         }
      }

      public void SetPartMarkParametersOnly(FramingHost framingHost)
      {
         try
         {
            List<Part> allParts = framingHost.DirectFrameHost.GetAllParts();
            SelectedFrameHostLayersConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(framingHost.ParentHost.GetHostObjectType());
            FrameHost = InitData(allParts, allParts, framingHost);
            SetPartMarkParameters(ExternalSheathingLayersAndParts, false);
            SetPartMarkParameters(InternalSheathingLayersAndParts, true);
            SetPartMarkParameters(NonSheathingLayersAndParts, true,true);
         }
         catch
         {
         }
      }

      /// <summary>
      /// Despite the parameter name, this receives each of the three lists. Layers with no matching
      /// configuration entry, or whose configuration reports no config, are skipped.
      /// </summary>
      private void SetPartMarkParameters(List<LayerAndParts> externalSheathingLayersAndParts, bool internalSheathing, bool isCoreParts = false)
      {
         try
         {
            foreach (var sheathingLayerAndParts in externalSheathingLayersAndParts)
            {
               var sheathingInfo = SelectedFrameHostLayersConfig.FindInConfig(Doc, sheathingLayerAndParts.Layer);
               if (sheathingInfo != null)
               {
                  var sheathingConfig = GetSheathingConfiguration(sheathingInfo, sheathingLayerAndParts);
                  if (sheathingConfig?.HasConfig() == true)
                  {
                     foreach (var part in sheathingLayerAndParts.Parts)
                     {
                        // Join info is built separately for every part, so each part's marks come
                        // from its own joins and position.
                        PartJoinInfo partJoinInfo = GetPartJoinInfo(FrameHost, externalSheathingLayersAndParts, internalSheathing, sheathingLayerAndParts, part, true);
                        SetPartMarkParameters(partJoinInfo, new List<Part>() { part }, sheathingConfig.GetStudMarkParameters(partJoinInfo), isCoreParts);
                     }
                  }
               }
            }
         }
         catch
         {
         }
      }

      /// <summary>
      /// The layout and opening offsets depend on IsFirst and IsOuter. The start settings come from
      /// StartJoinInfo's join type with isStartJoin true, and the end settings from EndJoinInfo's
      /// with false. If either join is null, the exception is swallowed and the part is left
      /// without offsets.
      /// </summary>
      public override void OffsetPart(Part sheetingPart, PartOrSheathingConfiguration sheathingConfig, PartJoinInfo partJoinInfo, XYZ starToEndDirection)
      {
         try
         {
            SheathingLayout sheathingLayout = sheathingConfig.GetSheathingLayout(partJoinInfo);
            PartConnectionSettings startJoinSettings = sheathingConfig.GetPartEndConnectionSettings(partJoinInfo, partJoinInfo.StartJoinInfo._wall0JoinType, true);
            PartConnectionSettings endJoinSettings = sheathingConfig.GetPartEndConnectionSettings(partJoinInfo, partJoinInfo.EndJoinInfo._wall0JoinType, false);
            SheathingOpeningOffset additionalOffsets = sheathingConfig.GetSheathingOpeningOffsetAdditional(partJoinInfo);
            SetPartOffsets(sheetingPart, starToEndDirection, sheathingLayout, startJoinSettings, endJoinSettings, partJoinInfo,additionalOffsets,sheathingConfig.GetStudMarkParameters(partJoinInfo));
         }
         catch
         {
         }
      }
   }
}
