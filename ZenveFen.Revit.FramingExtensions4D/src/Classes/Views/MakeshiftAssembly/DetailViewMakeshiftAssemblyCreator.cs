/*
 * Creates detail section views for each framed host the user picks, then hides elements by layer,
 * adds dimensions and places grid annotations in those views. PromptToCreateMakeshiftAssembly
 * gathers the hosts and passes them to MakeVirtualAssemblies. For each host, MakeVirtualAssemblies
 * runs CreateViews, SetVisibilityByLayer, DimensionAndTagViews and GridAnnotationPlacer in that
 * order, because every later step works on the list of views the first step returns. A shared
 * progress bar shows status and is checked for user cancellation between steps. Exceptions are
 * caught and ignored, so a failure ends the run quietly and keeps whatever views were already
 * made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.ProgressBar;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Dimensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using FramingHost = ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost;
using WallAndFrames = ZenveFen.Revit.FramingExtensions4D.Classes.Selection.WallAndFrames;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
   public class DetailViewMakeshiftAssemblyCreator : DetailViewMakeshiftAssemblyControllerBase
   {
      public DetailViewMakeshiftAssemblyCreator(UIDocument uiDoc) : base(uiDoc)
      {
      }

      /// <summary>
      /// Returns Succeeded when no hosts are found or host gathering throws; otherwise it returns
      /// the result of MakeVirtualAssemblies.
      /// </summary>
      public static Result PromptToCreateMakeshiftAssembly(UIDocument uiDoc)
      {
         var resultCode = Result.Succeeded;
         try
         {
            var frameHosts = DetailViewMakeshiftAssemblyUtils.GetFrameHosts(uiDoc);

            if (frameHosts.Any())
            {
               var detailViewShortcutSectionCreator = new DetailViewMakeshiftAssemblyCreator(uiDoc);
               resultCode = detailViewShortcutSectionCreator.MakeVirtualAssemblies(frameHosts);
            }
         }
         catch
         {
            // ignored
         }
         return resultCode;
      }

      /// <summary>
      /// Returns Cancelled as soon as the user cancels between steps. Otherwise it returns
      /// Succeeded, even when an exception stops the loop partway, and views made for earlier hosts
      /// stay in the document.
      /// </summary>
      public Result MakeVirtualAssemblies(List<WallAndFrames> frameHosts)
      {
         // The progress bar is shown and later hidden only if no caller had it open already, so an
         // outer operation keeps its own bar.
         var wasProgressBarAlreadyShown = Progress.IsShown;
         var resultCode = Result.Succeeded;

         try
         {
            if (!wasProgressBarAlreadyShown)
            {
               Progress.Show(FramingLocalizationUtils.GetString("messageCreatingViews"), true);
               Progress.ShowCancelButton();
            }

            var i = 0;

            foreach (var hostAndFrames in frameHosts)
            {
               if (Progress.IsShown && Progress.WasTerminatedByUser)
                  return Result.Cancelled;

               // The counter is incremented before formatting, so it is 1-based: with 5 hosts the
               // status reads 1 of 5, then 2 of 5, and so on.
               Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageCreatingMultipleSectionViews"), ++i, frameHosts.Count));
               Progress.SetTitle(FramingLocalizationUtils.GetString("messageCreatingViews") + ". " + string.Format(FramingLocalizationUtils.GetString("globalMessagElementMark"), hostAndFrames.FrameHost.DirectFrameHost.GetMark()));

               // The default config is read again for each host; the manager object goes to
               // dimensioning and its AssemblyViewsConfig to the other steps.
               var manager = AssemblyViewConfigRepository.GetDefaultConfig(UiDoc.Document);
               var assemblyConfig = manager.AssemblyViewsConfig;

               if (Progress.IsShown && Progress.WasTerminatedByUser)
                  return Result.Cancelled;

               // This maps each layer type to its frames. CreateViews uses it to decide which
               // config items yield a view, and it is also passed to DimensionAndTagViews.
               var layerTypeToFramesBinding = UpdateAssembly.GetLayerTypeToFramesBinding(hostAndFrames, true);
               var framingHost = hostAndFrames.FrameHost;

               var createdViews = CreateViews(assemblyConfig, layerTypeToFramesBinding, framingHost);

               if (Progress.IsShown && Progress.WasTerminatedByUser)
                  return Result.Cancelled;

               SetVisibilityByLayer(hostAndFrames, assemblyConfig, createdViews);

               if (Progress.IsShown && Progress.WasTerminatedByUser)
                  return Result.Cancelled;

               DimensionAndTagViews(hostAndFrames, framingHost, manager, createdViews, layerTypeToFramesBinding);

               if (Progress.IsShown && Progress.WasTerminatedByUser)
                  return Result.Cancelled;

               // Grid annotations are placed last, on the views that were already made and had
               // layers hidden.
               var gridAnnotationPlacer = new GridAnnotationPlacer();
               gridAnnotationPlacer.PlaceGridAnnotations(framingHost, createdViews, assemblyConfig);
            }
         }
         catch
         {
            // ignored
         }
         finally
         {
            // Hiding only when this call opened the bar matches the check at the start of the
            // method.
            if (Progress.IsShown && !wasProgressBarAlreadyShown)
               Progress.Hide(true);
         }

         return resultCode;
      }

      /// <summary>
      /// Wraps the host in an AssemblyAndFramesInAssembly with null as its first argument. The
      /// visibility factory builds the per-layer rules from it, and these are applied to the new
      /// views only.
      /// </summary>
      private void SetVisibilityByLayer(WallAndFrames hostAndFrames, AssemblyViewConfig assemblyConfig, List<View> createdViews)
      {
         var assemblyAndFramesInAssembly = new AssemblyAndFramesInAssembly(null, hostAndFrames);
         ViewSectionHidingUtils.HideViewsInAllAssemblyViews(assemblyConfig, UiDoc.Document, createdViews, AssemblyViewLayerElementVisibilityFactory.Create(assemblyAndFramesInAssembly));
      }

      /// <summary>
      /// Collects the host's elements through GetMakeshiftAssemblyMembers, then passes the frame
      /// family instances and the full element list to ViewDimensionsUpdater. The host is passed as
      /// a one-item list.
      /// </summary>
      public static void DimensionAndTagViews<T>(WallAndFrames hostAndFrames, FramingHost framingHost, DefaultWorkShopmanager conf, List<T> createdViews, Dictionary<FrameLayerType, List<TotalFrame>> fltFrames) where T : View
      {
         var assemblyMembers = GetMakeshiftAssemblyMembers<T>(hostAndFrames, framingHost, out var assemblyMemberList);
         var assemblyAndFramesInAssembly = new AssemblyAndFramesInAssembly(null, hostAndFrames);

         ViewDimensionsUpdater.CreateViewDimensions(assemblyMembers, assemblyMemberList, conf, createdViews, framingHost.Document, new List<WallAndFrames> { assemblyAndFramesInAssembly.FrameHostAndFrames });
      }

      /// <summary>
      /// Returns the frame beams, and through the out list the beams plus the parent host, the
      /// direct host and every part of the direct host.
      /// </summary>
      private static List<FamilyInstance> GetMakeshiftAssemblyMembers<T>(WallAndFrames hostAndFrames, FramingHost framingHost, out List<Element> assemblyMembers) where T : View
      {
         var frameFamilyInstances = hostAndFrames.GetAllFrameBeams(framingHost.Document);
         assemblyMembers = new List<Element>(frameFamilyInstances);

         assemblyMembers.Add(framingHost.ParentHost);

         // The direct host is added only when it differs from the parent host, so a host that is
         // both is listed once.
         if (framingHost.ParentHost.Id != framingHost.DirectFrameHost.Id)
            assemblyMembers.Add(framingHost.DirectFrameHost);

         assemblyMembers.AddRange(PartUtilities.GetAllParts(framingHost.DirectFrameHost));

         return frameFamilyInstances;
      }

      /// <summary>
      /// Returns an empty list when the config or the layer binding is null. On cancellation or an
      /// exception, it returns the views created up to that point.
      /// </summary>
      private List<View> CreateViews(AssemblyViewConfig assemblyConfig, Dictionary<FrameLayerType, List<TotalFrame>> fltFrames, FramingHost framingHost)
      {
         var createdViews = new List<View>();

         if (assemblyConfig != null && fltFrames != null)
         {
            try
            {
               var viewNamePrefix = GetViewNamePrefix(framingHost.DirectFrameHost);

               foreach (var viewConfigItem in assemblyConfig.AssemblyViewConfigItems)
               {
                  if (Progress.IsShown && Progress.WasTerminatedByUser)
                     return createdViews;

                  // A view is made only when the item exists, the item is set to create a free
                  // section view, the layer binding calls for it, and its view type is a section.
                  if (viewConfigItem != null && viewConfigItem.IsCreateViewOrCreateFreeView(WorkshopViewType.FreeSectionView))
                     if (FrameAssemblyUtilities.IsCreateView(viewConfigItem, fltFrames, WorkshopViewType.FreeSectionView, true))
                        if (AssemblyViewTypeUtiltes.IsSectionView(viewConfigItem.AssemblieViewType))
                        {
                           // The section box passed to ViewSection.CreateDetail comes from the
                           // calculator for this host and config item.
                           var sectionBox = DetailViewSectionBoxCalculator.GetViewSectionBox(assemblyConfig, viewConfigItem, framingHost, false);

                           var detailViewTypeId = DetailViewMakeshiftAssemblyUtils.GetDetailViewTypeId(UiDoc.Document);

                           var viewSection = ViewSection.CreateDetail(UiDoc.Document, detailViewTypeId, sectionBox);

                           if (viewSection != null)
                           {
                              // Name, template and other settings come from the config item, and
                              // the name starts with the host's mark prefix.
                              viewConfigItem.SetViewByConfig(viewSection, assemblyConfig, null, false, false, viewNamePrefix, true, true);

                              createdViews.Add(viewSection);

                              // Records the view against the direct host through the base class.
                              // The deleter gathers each host's views with GetAllViewsOfHost.
                              PersistLinkBetweenViewAndElement(framingHost.DirectFrameHost, viewSection);
                           }
                        }
               }
            }
            catch
            {
            }
         }

         return createdViews;
      }

      /// <summary>
      /// Appends an underscore to the element's mark: a mark of W12 gives W12_.
      /// </summary>
      public static string GetViewNamePrefix(Element mainElement)
      {
         var prefix = mainElement.GetMark() + "_";

         return prefix;
      }
   }
}
