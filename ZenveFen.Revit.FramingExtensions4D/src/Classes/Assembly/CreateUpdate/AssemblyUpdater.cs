/*
 * Updates framing assemblies one at a time under a cancellable progress window. Errors go to a
 * shared logger, whose report is shown once when the run ends. The parameterless overload gathers
 * assemblies from host objects through the selection manager, orders them by level and id, clears
 * the selection and then hands the list to the list overload. The static trigger entry wraps a
 * single-assembly update in its own transaction. One configuration system, built from the active
 * document, is shared by every per-assembly updater in a run.
 */
using System;
using System.Collections.Generic;
using Ac.ProgressBar;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.StartUp;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Utilities;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    public class AssemblyUpdater
    {
        private readonly UIApplication _uiApp;
        private FrameAssemblyType _frameAssemblyType;

        public AssemblyUpdater(UIApplication uiApp, FrameAssemblyType frameAssemblyType)
        {
            _frameAssemblyType = frameAssemblyType;
            _uiApp = uiApp;
        }

        /// <summary>
        /// A null or empty list does nothing and returns Succeeded without showing progress. A user
        /// cancel returns Cancelled, and the finally block still hides progress and shows any
        /// logged errors.
        /// </summary>
        public Result UpdateAssembly(List<MultiHostAssemblyInstanceInfo> assemblies)
        {
            try
            {
                if (assemblies != null && assemblies.Count > 0)
                {
                    Progress.Show(FramingLocalizationUtils.GetString("messageUpdatingAssemblySheet"), true);
                    Progress.ShowCancelButton();

                    int index = 0;
                    // The logger is initialised before any updater runs, and the finally block
                    // shows its report only if something was logged.
                    AssemblyErrorLoger.Init();
                    var frameAssemblyConfigurationSystem = new FrameAssemblyConfigurationSystem(_uiApp.ActiveUIDocument.Document);
                    foreach (var ai in assemblies)
                    {
                        if (ai.Assembly != null)
                        {
                            // Index is pre-incremented, so counting starts at 1. Only entries with
                            // a non-null Assembly advance it: with four entries, one of them null,
                            // the last status reads 3 of 4.
                            Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleAssemblySheet"), ++index, assemblies.Count));
                            Progress.SetTitle(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleAssemblySheet"), index, assemblies.Count) 
                                    + ". " 
                                    + string.Format(FramingLocalizationUtils.GetString("globalMessageWallMark"), ai.Assembly.Name));
                            
                            // An exception from one assembly is caught and ignored, so the
                            // remaining assemblies are still processed.
                            try
                            {
                                FrameAssemblyUpdater updater = new FrameAssemblyUpdater(ai, _uiApp, frameAssemblyConfigurationSystem);
                                updater.Update();
                            }
                            catch
                            {
                            }
                        }
                        
                        // Cancellation is checked after every entry, including skipped null ones.
                        // Assemblies already updated keep their changes, and the early return
                        // still passes through finally.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                    }
                }
            }
            catch
            {}
            finally
            {
                // Guarded because progress is never shown when the list is null or empty.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }

                AssemblyErrorLoger.ShowReportIfHasAnyItems();
            }

            // Also reached when the outer catch handled an exception, so callers see Succeeded in
            // that case too.
            return Result.Succeeded;
        }

        public Result UpdateAssembly()
        {
            List<MultiHostAssemblyInstanceInfo> assemblies = null;
            // If gathering throws, assemblies stays null and the list overload does nothing. If
            // only sorting or clearing throws, whatever list was already assigned is used.
            try
            {             
                assemblies = FramedHostObjectSelectionManager.GetAssembliesFromHosts(_uiApp.ActiveUIDocument.Document, _uiApp.ActiveUIDocument, FrameAssemblyType.Frame, null, new CreateUpdate.GenericModelStackAssembly.GenericStackAssembly());
                assemblies = SortUtilities.SortByLevelAndId(assemblies);
                SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);
            }
            catch (Exception)
            {
            }

            var res = UpdateAssembly(assemblies);
            return res;
        }

        /// <summary>
        /// Opens a transaction with the startup failure-handling options, updates just this
        /// assembly, and commits whether the result is Succeeded or Cancelled.
        /// </summary>
        public static Result UpdateAssemblyFromTrigger(MultiHostAssemblyInstanceInfo assembly, UIApplication uiApp)
        {
            var transaction = TransactionUtilities.Start(uiApp.ActiveUIDocument.Document, "Framing Assembly", FramingStartupUtils.InitFailureHandlingOptions);
            var result = new AssemblyUpdater(uiApp, FrameAssemblyType.Frame).UpdateAssembly(new List<MultiHostAssemblyInstanceInfo>(){assembly});
            TransactionUtilities.Commit(transaction);
            return result;
        }
    }
}
