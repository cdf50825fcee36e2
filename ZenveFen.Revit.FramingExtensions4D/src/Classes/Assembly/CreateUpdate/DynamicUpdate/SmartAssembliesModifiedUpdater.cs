/*
 * Reacts when an assembly instance's type name changes. For each such instance it asks the user
 * what to do, then either rebuilds the assembly as new, recalculates it, or posts a failure that
 * the failure handlers turn into a rollback of the change. Candidates are instances whose saved
 * AssemblyInfo name no longer equals their current type name. The static ALLOW_TO_EXECUTE flag
 * stops the updater from reacting to edits made by its own callbacks and queued tasks. Work that
 * cannot run inside the updater goes into a static task queue and the ShowMainAssembly field, and
 * IdleUpdate, an Idling event handler, consumes both later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using ZenveFen.Utilities.AppDomainUtils;
using Ac.ProgressBar;
using Ac.Mui;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate
{
    /// <summary>
    /// Implement a IUpdater interface
    /// </summary>
    public class SmartAssembliesModifiedUpdater : IUpdater
    {
        /// <summary>
        /// Built from the add-in id plus a fixed GUID, so every instance created for the same
        /// add-in reports the same id; the static register and unregister methods rely on this when
        /// they build a throwaway instance.
        /// </summary>
        private readonly UpdaterId _updaterId;

        /// <summary>
        /// Execute does nothing while this is false; it is cleared around the updater's own edits
        /// and around queued tasks so their model changes do not trigger another prompt, and it is
        /// set back to true afterwards.
        /// </summary>
        public static bool ALLOW_TO_EXECUTE = true;

        /// <summary>
        /// Assembly to select and zoom to on the next idle call; set when the user answers "No" for
        /// a non-main assembly and reset to null by IdleUpdate once shown.
        /// </summary>
        public static Element ShowMainAssembly;

        // constructor takes the AddInId for the add-in associated with this updater
        public SmartAssembliesModifiedUpdater(AddInId addinId)
        {
            _updaterId = new UpdaterId(addinId, new Guid("A52FEEEC-96D6-48FD-BC9D-BDD72849A158"));
        }

        #region IUpdater

        /// <summary>
        /// Returns a description of what the updater does.
        /// </summary>
        /// <returns>The description of updater</returns>
        public string GetAdditionalInformation()
        {
            return "PELRELIA Assembly Updater. Monitors Assembly Instance changes.";
        }

        public ChangePriority GetChangePriority()
        {
            return ChangePriority.FloorsRoofsStructuralWalls;
        }

        public UpdaterId GetUpdaterId()
        {
            return _updaterId;
        }

        public string GetUpdaterName()
        {
            return "PELRELIA Assembly Updater";
        }

        #endregion

        #region Methods that is needed on execution of updater

        /// <summary>
        /// To register our updater to Revit
        /// </summary>
        /// <param name="addInId"></param>
        public static void RegisterUpdater(AddInId addInId)
        {
            // Any exception is swallowed, so a failed registration leaves the updater silently
            // inactive.
            try
            {
                IUpdater updater = new SmartAssembliesModifiedUpdater(addInId);
                //We create an updater and check if it already exists. If updater isn’t
                // registered we register it.

                if (!UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
                {
                    // Passing true registers the updater as optional.
                    UpdaterRegistry.RegisterUpdater(updater, true);

                    ElementFilter filter =
                       new ElementMulticategoryFilter(new List<BuiltInCategory>()
                       {
                           BuiltInCategory.OST_Assemblies
                       });
                    // The trigger covers only the assemblies category and only a change of the
                    // type name parameter, so other assembly edits never reach Execute.
                    ElementId paramId = new ElementId(BuiltInParameter.ALL_MODEL_TYPE_NAME);

                    // The updater is triggered when the type name parameter of an assembly changes.
                    UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filter, Element.GetChangeTypeParameter(paramId));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// To remove registered updater, need to check for existence before do so.
        /// </summary>
        /// <param name="addInId"></param>
        public static void UnregisterUpdater(AddInId addInId)
        {
            try
            {
                // A new instance is built only to get the shared UpdaterId.
                IUpdater updater = new SmartAssembliesModifiedUpdater(addInId);

                if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
                {
                    UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
                }
            }
            catch
            {
            }
        }

        public void Execute(UpdaterData data)
        {
            if (ALLOW_TO_EXECUTE)
            {
                try
                {
                    var doc = data.GetDocument();

                    // Recomputes the library location for the document's display unit system on
                    // every run and stores it under a fixed key in the app-domain config.
                    string libraryFull = LibraryUtilities.GetLibraryLocation(doc.DisplayUnitSystem,
                        ConfigAppDomain.GetComponentLibaryPath(), true);
                    ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsC6.LibraryPathFull", libraryFull);

                    // Each entry pairs an instance with its saved info, and only the names that
                    // differ are kept.
                    var smartAssembliesThatAssembliesTypeWasChanged = GetSmartAssembliesThatAssembliesTypeWasChanged(data, doc);
                    if (smartAssembliesThatAssembliesTypeWasChanged.Any())
                    {
                        SmartAssembliesAssemblyManager.SetUiAplication(new UIApplication(doc.Application));
                        // Holds the pair being processed so the outer catch can post the failure
                        // against the right instance.
                        Tuple<AssemblyInstance, AssemblyInfo> current = null;

                        try
                        {
                            foreach (var ass in smartAssembliesThatAssembliesTypeWasChanged)
                            {
                                current = ass;
                                // Gathers instances still carrying the saved (old) assembly name,
                                // then adds the changed instance itself, whose type name no longer
                                // matches that name.
                                var updatedAssemblyTypeOfSmartAssemblies = doc.GetAllAssemblyInstancesOfType(ass.Item2.AssemblyName);
                                updatedAssemblyTypeOfSmartAssemblies.Add(ass.Item1);

                                var mainAssemblyByOwningViewsForUpdatedType = FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews(updatedAssemblyTypeOfSmartAssemblies);

                                string answer = "";

                                SmartAssembliesAssemblyManager manager = null;

                                //if assemblyIsFirstOnMarkView
                                if (mainAssemblyByOwningViewsForUpdatedType != null && mainAssemblyByOwningViewsForUpdatedType.Id == ass.Item1.Id)
                                {
                                    var mainAssemblyAndCopies = new MainAssemblyAndCopies(mainAssemblyByOwningViewsForUpdatedType,
                                        updatedAssemblyTypeOfSmartAssemblies);

                                    manager = new SmartAssembliesAssemblyManager(mainAssemblyAndCopies, null, true);
                                    var res = AssemblyModifiedTriggerBase.PromptToSelectUpdateOrRecaluclateMain(ass.Item1);
                                    if (res == "Yes")
                                    {
                                        answer = "Yes";
                                    }
                                    else if (res == "No")
                                    {
                                        answer = "Recalculate";
                                    }
                                }
                                else //just ask what to do
                                {
                                    // For a non-main assembly the reply is used as is; "No" here
                                    // later marks the main assembly to be shown.
                                    answer = AssemblyModifiedTriggerBase.PromptToSelectAnswer(ass.Item1);
                                }

                                if (answer == "Yes" || answer == "Recalculate")
                                {
                                    // The callbacks run with the updater disabled so the changes
                                    // they make do not call Execute again.
                                    ALLOW_TO_EXECUTE = false;
                                    bool failed = false;
                                    if (answer == "Recalculate")
                                    {
                                        // Regenerating before and after the recalculation makes it
                                        // work on current geometry and leaves the document current
                                        // for the renaming that follows.
                                        DocumentRefreshUtils.RegenerateDocument(doc);
                                        failed = SmartAssembliesAssemblyManager.RecalculateAssemblyCallback(ass.Item1, null);
                                        DocumentRefreshUtils.RegenerateDocument(doc);

                                        if (!failed)
                                        {
                                            // Only on success are the name and the saved
                                            // AssemblyInfo rewritten from the instance's current
                                            // state.
                                            FrameAssemblyUpdater.UpdateAssemblyName(ass.Item1, ass.Item1.GetMainElementOfAssembly(), true);
                                            SmartAssembliesChangeTypeUtils.SetAssemblyInfo(AssemblyInfo.Get(ass.Item1), ass.Item1);
                                        }
                                    }
                                    else
                                    {
                                        failed = SmartAssembliesAssemblyManager.MakeNewAssemblyCallback(ass.Item1, null);
                                    }
                                    // A failure posts the rollback failure and returns, so any
                                    // remaining assemblies in this run are not handled.
                                    if (failed)
                                    {
                                        ALLOW_TO_EXECUTE = true;
                                        PostFailure(ass, doc);
                                        return;
                                    }
                                    ALLOW_TO_EXECUTE = true;

                                    // The manager exists only in the main-assembly branch; pushing
                                    // the change to copies is queued and runs later from
                                    // IdleUpdate, outside this updater call.
                                    if (manager != null)
                                    {
                                        EnqueueTask(() =>
                                            {
                                                ALLOW_TO_EXECUTE = false;

                                                // The progress bar is opened only if none is already
                                                // showing, and closed only by the task that opened
                                                // it.
                                                var progressWasShown = Progress.IsShown;
                                                if (!progressWasShown)
                                                {
                                                    Progress.Show(Localization.GetString("buttonUpdate"), true);
                                                    Progress.ShowCancelButton();
                                                }

                                                manager.MainAssemblyChanged();

                                                ALLOW_TO_EXECUTE = true;

                                                if (!progressWasShown)
                                                {
                                                    Progress.Hide(true);
                                                }
                                            }
                                        );
                                    }

                                    RevitSendKeys.PressEscape();
                                    RevitSendKeys.PressEscape();
                                }
                                else
                                {
                                    // Any answer other than "Yes" or "Recalculate" posts the
                                    // failure, which rolls back the type change; with "No" the
                                    // main assembly, possibly null, is also remembered for
                                    // display.
                                    if (answer == "No")
                                    {
                                        ShowMainAssembly = mainAssemblyByOwningViewsForUpdatedType;
                                    }

                                    PostFailure(ass, doc);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Re-enables the updater so an exception cannot leave it switched off,
                            // and rolls back the change for the pair being processed.
                            ALLOW_TO_EXECUTE = true;
                            if (current != null)
                            {
                                PostFailure(current, doc);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Posts a warning with the shared failure id, tied to the changed instance; the failure
        /// handlers match that id and roll back the transaction.
        /// </summary>
        private static void PostFailure(Tuple<AssemblyInstance, AssemblyInfo> ass, Document doc)
        {
            FailureMessage failMessage = new FailureMessage(SmartAssembliesResolveCantChangeAssemblyFailure.UpdaterCancelFailureId);
            failMessage.SetFailingElement(ass.Item1.Id);
            doc.PostFailure(failMessage);
        }

        /// <summary>
        /// Only modified instances are considered, each kept only if it has AssemblyInfo; then
        /// pairs are dropped when the saved name equals the type name or is "-". Example: saved
        /// "A1" with type now "A2" is kept, while saved "A2" or "-" is removed.
        /// </summary>
        private static List<Tuple<AssemblyInstance, AssemblyInfo>> GetSmartAssembliesThatAssembliesTypeWasChanged(UpdaterData data, Document doc)
        {
            var list = new List<Tuple<AssemblyInstance, AssemblyInfo>>();

            var added = AssemblyModifiedTriggerBase.GetAddedElements(data, doc);
            var modified = AssemblyModifiedTriggerBase.GetModifiedElements(data, doc);
            var deleted = AssemblyModifiedTriggerBase.GetDeletedElements(data, doc);

            var allAddedAssemblyInstances = added.FindAll(x => x is AssemblyInstance).Cast<AssemblyInstance>();
            var allDeletedAssemblyInstances = deleted.FindAll(x => x is AssemblyInstance).Cast<AssemblyInstance>();
            var allModifiedAssemblyInstances =
                modified.FindAll(x => x is AssemblyInstance).Cast<AssemblyInstance>();


            var mods = allModifiedAssemblyInstances;

            if (mods.Any())
            {
                foreach (var ass in mods)
                {
                    var info = AssemblyInfo.Get(ass);
                    if (info != null)
                    {
                        list.Add(new Tuple<AssemblyInstance, AssemblyInfo>(ass, info));
                    }
                }

                list.RemoveAll(x => x.Item1.AssemblyTypeName == x.Item2.AssemblyName);
                list.RemoveAll(x => x.Item2.AssemblyName == "-");
            }
            return list;
        }

        #endregion

        #region Tasks base
        /// <summary>
        /// FIFO queue of actions deferred to idle time; EnqueueTask and IdleUpdate access it under
        /// a lock on the queue object.
        /// </summary>
        private static Queue<Action> _tasks = new Queue<Action>();

        public static Queue<Action> Tasks
        {
            get { return _tasks; }
            set { _tasks = value; }
        }

        public static void EnqueueTask(Action task)
        {
            lock (_tasks)
            {
                _tasks.Enqueue(task);
            }
        }

        /// <summary>
        /// Shows any pending main assembly first, then runs at most one queued task per call with
        /// the updater disabled; later tasks wait for later idle events.
        /// </summary>
        public static void IdleUpdate(object sender, IdlingEventArgs e)
        {
            try
            {
                if (ShowMainAssembly != null)
                {
                    // The Idling sender is used as the UIApplication to reach the active document.
                    var activeApp = sender as UIApplication;
                    SelectionUtils.SelectElement(activeApp.ActiveUIDocument, ShowMainAssembly, true);
                    activeApp.ActiveUIDocument.ShowElements(ShowMainAssembly);
                    ShowMainAssembly = null;
                }

                // Saves the flag so it is restored to true only if it was true before this call.
                var temp = ALLOW_TO_EXECUTE;

                try
                {
                    ALLOW_TO_EXECUTE = false;
                    lock (_tasks)
                    {
                        if (_tasks.Count > 0)
                        {
                            var task = _tasks.Dequeue();
                            task();
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    if (temp)
                    {
                        ALLOW_TO_EXECUTE = true;
                    }
                }
            }
            catch
            {
            }
        }

        #endregion
    }
}
