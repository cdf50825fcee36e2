/*
 * Deletes the views tied to each framed host the user picks. PromptToDeleteMakeshiftAssembly
 * gathers the hosts and passes them to Delete. Delete walks the hosts with a cancellable progress
 * bar, fetches each direct host's views through GetAllViewsOfHost and removes them with
 * DocumentUtils.Delete. Exceptions are caught and ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.ProgressBar;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using FramingHost = ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost;
using WallAndFrames = ZenveFen.Revit.FramingExtensions4D.Classes.Selection.WallAndFrames;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
   public class DetailViewMakeshiftAssemblyDeleter : DetailViewMakeshiftAssemblyControllerBase
   {
      public DetailViewMakeshiftAssemblyDeleter(UIDocument uiDoc) : base(uiDoc)
      {
      }

      /// <summary>
      /// Returns Succeeded when no hosts are found or host gathering throws; otherwise it returns
      /// the result of Delete.
      /// </summary>
      public static Result PromptToDeleteMakeshiftAssembly(UIDocument uiDoc)
      {
         var resultCode = Result.Succeeded;
         try
         {
            var frameHosts = DetailViewMakeshiftAssemblyUtils.GetFrameHosts(uiDoc);

            if (frameHosts.Any())
            {
               var detailViewShortcutSectionDeleter = new DetailViewMakeshiftAssemblyDeleter(uiDoc);
               return detailViewShortcutSectionDeleter.Delete(frameHosts);
            }
         }
         catch
         {
            // ignored
         }
         return resultCode;
      }

      /// <summary>
      /// Returns Cancelled if the user cancels before a host is handled, and views removed for
      /// earlier hosts stay deleted. Otherwise it returns Succeeded, even after an exception.
      /// </summary>
      public Result Delete(List<WallAndFrames> frameHosts)
      {
         try
         {
            // The progress bar is shown here unconditionally, and the finally block hides it
            // whenever it is shown, including a bar a caller had already opened.
            Progress.Show(FramingLocalizationUtils.GetString("messageDeletingViews"), true);
            Progress.ShowCancelButton();

            var i = 0;

            foreach (var hostAndFrames in frameHosts)
            {
               if (Progress.IsShown && Progress.WasTerminatedByUser)
                  return Result.Cancelled;

               // The counter is incremented first, so the status is 1-based, as in the creator.
               Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageDeletingMultipleSectionViews"), ++i, frameHosts.Count));
               Progress.SetTitle(FramingLocalizationUtils.GetString("messageDeletingViews") + ". " + string.Format(FramingLocalizationUtils.GetString("globalMessagElementMark"), hostAndFrames.FrameHost.DirectFrameHost.GetMark()));

               var framingHost = hostAndFrames.FrameHost;
               var views = GetAllViewsOfHost(framingHost.DirectFrameHost, true);

               DocumentUtils.Delete(views, UiDoc.Document);
            }
         }
         catch
         {
            // ignored
         }
         finally
         {
            if (Progress.IsShown)
               Progress.Hide(true);
         }
         return Result.Succeeded;
      }
   }
}
