/*
 * Turns user-selected framed walls into Revit assembly instances, each with its own views, parts,
 * annotations and calculated data. The parameterless entry asks the user for hosts and sorts them
 * by level and id. It then hands the list to a fresh creator, which loops over the hosts. For each
 * host it picks a configuration, checks the wall mark as a name, and calls CreateFrameAssembly to
 * build the assembly and its views inside transaction groups. Later steps run in a reused
 * transaction that is also stored in GlobalTransaction. The static CreatePartsOptimization flag
 * decides whether parts are added before creation or after it. Errors are gathered in
 * AssemblyErrorLoger and shown once the whole run ends.
 */
using Ac.Mui;
using Ac.ProgressBar;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Validation;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Dimensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.StartUp;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.VisibilityByLayer;
using ZenveFen.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using ZenveFen.Repository;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Brite.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AssemblyInstance = Autodesk.Revit.DB.AssemblyInstance;
using Element = Autodesk.Revit.DB.Element;
using View = Autodesk.Revit.DB.View;
using ZenveFen.Utilities.AppDomainUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.ElementUtils;
using ZenveFen.ElementExtentions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// The protected virtual members are hooks that a subclass can override to change which
    /// members, extra elements, parts and views make up an assembly.
    /// </summary>
    public class FrameAssemblyCreator
    {
        /// <summary>
        /// Static, so one setting covers every creator. When true, CreateAddParts adds parts to the
        /// member list before the assembly exists. When false, PostAssemblyCreationCreateAddParts
        /// adds them to the finished assembly instead.
        /// </summary>
        public static bool CreatePartsOptimization;
        #region MEMBERS
        /// <summary>
        /// Taken from the active UI document at construction; every transaction and lookup in this
        /// class acts on this document.
        /// </summary>
        Document _doc;

        UIApplication _uiApp;

        /// <summary>
        /// Assigned only in the list overload of CreateAssembly, and only when it gets at least one
        /// host; until then it is null.
        /// </summary>
        FrameAssemblyConfigurationSystem _assemblyConfigurationSystem;


        #endregion

        #region Constructor
        /// <summary>
        /// Needs an open active document: ActiveUIDocument is dereferenced here, so a null value
        /// throws a NullReferenceException.
        /// </summary>
        public FrameAssemblyCreator(UIApplication uiApp)
        {
            _uiApp = uiApp;
            _doc = uiApp.ActiveUIDocument.Document;
        }

        #endregion

        #region Methods

        #region CreateAssembly

        /// <summary>
        /// Public hook to start Create Assembly process - main entry point
        /// </summary>
        public Result CreateAssembly()
        {
            // Any exception from selection, sorting or building is swallowed and control falls
            // through to the final return. The finally block still hides the progress bar and
            // shows the error report, whether the run succeeded, was cancelled or threw.
            try
            {
                // Prompts the user with a localized message and returns each picked host paired
                // with its frames, whether the user clicked a stud or the host itself.
                List<WallAndFrames> frameHosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, _uiApp.ActiveUIDocument, FramingLocalizationUtils.GetString("messageSelectWallFrameForAssembly"));

                //sort host data by level and Id
                frameHosts = SortUtilities.SortByLevelAndId(frameHosts);

                ZenveFen.ElementUtils.SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);

                // A new creator reads the same active document. Its own configuration system is
                // set later by the list overload.
                FrameAssemblyCreator frameAssemblyCreator = new FrameAssemblyCreator(_uiApp);

                return frameAssemblyCreator.CreateAssembly(frameHosts);
            }
            catch { }
            finally
            {
                // Hide is guarded by IsShown because selection may fail or return nothing before
                // the progress bar is ever shown.
                if (Progress.IsShown) Progress.Hide(true);
                AssemblyErrorLoger.ShowReportIfHasAnyItems();
            }
            // Reached only after an exception was swallowed, so a failed selection still reports
            // Succeeded to the caller.
            return Result.Succeeded;
        }

        /// <summary>
        /// Builds one assembly per valid host, in list order. It returns Cancelled when the name
        /// validator cancels, when CreateFrameAssembly reports that the user cancelled on a
        /// duplicate name, or when the user stops the progress bar. In all other cases it returns
        /// Succeeded, even if some hosts were skipped. A null list throws at the Count check.
        /// </summary>
        public Result CreateAssembly(List<WallAndFrames> frameHosts)
        {
            // Starts as null. The mass calculation fills it by ref, and it is logged only when it
            // is non-null and its missing-item list has entries.
            var hasMissingErrorItems = default(Tuple<AssemblyInstance, List<Tuple<ElementId, Element, ZenveFen.Revit.Extentions.GravityPoint.GravityPointManager.GravityPointMissinCommponent, ZenveFen.Revit.Extentions.GravityPoint.GravityPointManager.GravityPointErroLogItemTextData>>>);
            // An empty list does nothing and returns Succeeded without showing progress.
            if (frameHosts.Count > 0)
            {
                Ac.ProgressBar.Progress.Show(FramingLocalizationUtils.GetString("messageCreatingAssembly"), true);
                // The cancel button is only read after each host has finished, at the
                // WasTerminatedByUser check near the end of the loop.
                Ac.ProgressBar.Progress.ShowCancelButton();

                _assemblyConfigurationSystem = new FrameAssemblyConfigurationSystem(_doc);
                // One configuration is looked up for the whole selection. If it is null, no host
                // is processed and the method returns Succeeded.
                DefaultWorkShopmanager conf = _assemblyConfigurationSystem.GetAssemblyConfigFramingTools(frameHosts);
                // Keeps the selection-wide configuration, because conf is replaced for each host
                // below.
                DefaultWorkShopmanager defaultConf = conf;
                if (conf != null)
                {
                    // init logger
                    AssemblyErrorLoger.Init();
                    // Counter shown in the status text, so with five hosts the third reports 3 and
                    // 5. It also advances for hosts that are skipped.
                    int i = 0;
                    foreach (WallAndFrames frameHost in frameHosts)
                    {
                        Ac.ProgressBar.Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageCreatingMultipleAssembly"), ++i, frameHosts.Count));
                        // Hosts without frames are skipped silently; see
                        // IsValidForAssemblyCreation.
                        if (IsValidForAssemblyCreation(frameHost))
                        {
                            // Each wall uses the configuration from its type parameter when it
                            // defines one, otherwise the configuration found for the selection,
                            // and assemblyConfig follows the configuration in use.
                            conf = _assemblyConfigurationSystem.GetPredefinedAssemblyConfigurationFromTypeParameter(frameHost.FrameHost.DirectFrameHost) ?? defaultConf;
                            AssemblyViewConfig assemblyConfig = conf.AssemblyViewsConfig;
                            // Uses the overridable member lookup; the base version returns the
                            // host's frame beams.
                            List<Element> elements = GetMembersForCreateAssembly(frameHost);

                            // The wall mark becomes the assembly type name and also appears in the
                            // progress title.
                            string wallMark = ElementInfoUtils.GetMark(frameHost.FrameHost.DirectFrameHost);
                            Progress.SetTitle(FramingLocalizationUtils.GetString("messageCreatingAssembly") + ". " + string.Format(FramingLocalizationUtils.GetString("globalMessageWallMark"), wallMark));
                            // The second argument tells the validator whether this run covers more
                            // than one host.
                            FrameAssemblyNameValidator validator = new FrameAssemblyNameValidator(frameHost.FrameHost, frameHosts.Count > 1);
                            // A skip result breaks out of the switch and moves on to the next
                            // host. A cancel result returns at once and leaves the remaining hosts
                            // untouched. Any other result builds the assembly.
                            switch (validator.Validate(wallMark))
                            {
                                case ValidationResult.InvalidSkipAndContinueOperation:
                                    break;
                                case ValidationResult.InvalidAndCancelOperation:
                                    return Result.Cancelled;
                                default:
                                    // creating assembly and setting name and config
                                    AssemblyInstance assembly;
                                    // Filled through ref by CreateFrameAssembly. The grid,
                                    // alignment, gravity point, dimension and sheet template steps
                                    // below all work on this list.
                                    List<View> allCreatedViews = new List<View>();
                                    // Returns true only when the user chose Cancel in the
                                    // duplicate-name prompt; the whole creation for this host has
                                    // been rolled back by then.
                                    var hasError = CreateFrameAssembly(elements, wallMark, frameHost, assemblyConfig, out assembly, ref allCreatedViews, conf);
                                    if (hasError)
                                    {
                                        return Result.Cancelled;
                                    }

                                    // The assembly is null when no valid naming category was
                                    // found, when creation failed, or when the user skipped a name
                                    // conflict. The follow-up steps are then skipped, but the
                                    // user-cancel check still runs.
                                    if (assembly != null)
                                    {
                                        //if failed user will get notified with error messages to the end of the process                                           
                                        Ac.ProgressBar.Progress.SetComment("");

                                        // With the optimization off, parts were not added before
                                        // creation, so they are created and added to the existing
                                        // assembly here.
                                        if (!CreatePartsOptimization)
                                        {
                                            PostAssemblyCreationCreateAddParts(frameHost, assembly, assemblyConfig);
                                        }

                                        // This one transaction is started and committed several
                                        // times in turn so that each step commits on its own. It
                                        // is also published through GlobalTransaction so that
                                        // CreateAssemblyMock can commit it.
                                        var transPart2 = new Transaction(frameHost.FrameHost.Document, "CreateParts");
                                        transPart2.Start();
                                        GlobalTransaction.Transaction = transPart2;
                                        // The failure handling options are read from the new
                                        // transaction, kept in GlobalTransaction.FailOpt, and set
                                        // back on the same transaction.
                                        GlobalTransaction.FailOpt = ZenveFen.Revit.FramingExtensions4D.Classes.StartUp.FramingStartupUtils.GetFailureHandlingOptions(transPart2);
                                        ZenveFen.Revit.FramingExtensions4D.Classes.StartUp.FramingStartupUtils.SetFailureHandlingOptions(transPart2, GlobalTransaction.FailOpt);

                                        // Records which configuration built this assembly, in the
                                        // parameter named by GLOBAL_SETTINGS.SDC.
                                        ParameterUtils.SetParameterValue(assembly, GLOBAL_SETTINGS.SDC, conf.ConfigurationName);

                                        // Pairs the assembly with its host. It feeds the layer
                                        // visibility factory below and the host list passed to the
                                        // dimension step.
                                        AssemblyAndFramesInAssembly assemblyInfo = new AssemblyAndFramesInAssembly(assembly, frameHost);                                        

                                        // set visibility of elements for all 
                                        try
                                        {
                                            Progress.SetComment(Localization.GetString("messageHidingElementsInAssemblyViews"));
                                            // Hides elements in every view of this assembly
                                            // according to the configured layer visibility. A
                                            // failure here is swallowed so that the remaining
                                            // steps still run.
                                            ViewSectionHidingUtils.HideViewsInAllAssemblyViews(_doc, new List<ElementId> { assembly.Id }, assemblyConfig, AssemblyViewLayerElementVisibilityFactory.Create(assemblyInfo));
                                        }
                                        catch { }

                                        //set assembly custom parameters
                                        try
                                        {
                                            Progress.SetComment(FramingLocalizationUtils.GetString("messageSettingAssemblyParameters"));
                                            // A failure to set the mark parameters is swallowed in
                                            // the same way.
                                            UpdateAssembly.SetAssemblyMarkParameters(assembly, frameHost.FrameHost);
                                        }
                                        catch { }

                                        //adding grid to every new created view
                                        new GridAnnotationPlacer().PlaceGridAnnotations(frameHost.FrameHost, allCreatedViews, assemblyConfig);

                                        // Aligns the new views against a template assembly taken
                                        // from the configuration.
                                        new AlignViewsByTemplateAssembly().Align(allCreatedViews, conf, assembly);

                                        // add errors to logger
                                        AssemblyErrorLoger.InitCurrent(assembly);

                                        try
                                        {
                                            // The mass and gravity point work runs only when the
                                            // global CALCULATE_ASSEMBLY_MASS setting is on.
                                            if (GLOBAL_SETTINGS.CALCULATE_ASSEMBLY_MASS)
                                            {
                                                Progress.SetComment(Localization.GetString("messageCalculatingMass"));
                                                // The generic member is null and the error and view
                                                // lists start empty. This allViews is a separate
                                                // empty list, not allCreatedViews.
                                                Element genericMember = null;
                                                List<Element> errorElements = new List<Element>();
                                                List<View> allViews = new List<View>();

                                                // The last argument is the predicate that decides
                                                // which elements count toward the mass.
                                                ZenveFen.Revit.Extentions.GravityPoint.GravityPointManager.CalculateAssemblyMass(assembly, genericMember, ref errorElements, _uiApp, ref hasMissingErrorItems, allViews, conf.AssemblyViewsConfig.InsertGravityPoint, FramingStartupUtils.GetWorkshopGridAndGravityPointMainLibraryFilesLocation(), "Framing Member Mass", "Framing Member Mass", true, true, false, null,
                                                FrameAssemblyUtilities.IsElementMassCalculationAllowed);

                                                if (!(hasMissingErrorItems is null) && hasMissingErrorItems.Item2.Count > 0)
                                                {
                                                    // Missing components found during the mass
                                                    // calculation are added to the report that is shown
                                                    // at the end of the run.
                                                    AssemblyErrorLoger.Log(ReportItemType.CalculateAssemblyWeightFailed, hasMissingErrorItems);
                                                }

                                                // Gravity point visibility is applied to the views
                                                // created for this assembly.
                                                FramingAssemblyUtils.SetGravityPointVisibility(assembly, conf.AssemblyViewsConfig, allCreatedViews);
                                            }
                                        }
                                        catch
                                        {
                                            //gravity point might not be placed and its not very crucial
                                        }
                                        finally
                                        {
                                            // The commit sits in its own try so that a failing
                                            // commit does not stop dimensions, detail views and
                                            // sheets from being created.
                                            try
                                            {
                                                transPart2.Commit();
                                            }
                                            catch
                                            {
                                            }
                                        }




                                        try
                                        {
                                            // The same transaction object is restarted for each
                                            // later step; each Start is paired with the Commit in
                                            // the finally block that follows it.
                                            transPart2.Start();
                                            //Create view dimensions
                                            var elementsInAssembly = AssemblyUtils.GetAllAssemblyElements(assembly);

                                            // Dimensions are computed from the original members
                                            // together with every element now in the assembly,
                                            // which includes parts and added elements.
                                            ViewDimensionsUpdater.CreateViewDimensions<View, Element>(elements, elementsInAssembly, conf, allCreatedViews, frameHost.FrameHost.Document, new List<WallAndFrames> { assemblyInfo.FrameHostAndFrames });
                                        }
                                        catch
                                        {
                                        }
                                        finally
                                        {
                                            transPart2.Commit();
                                        }

                                        try
                                        {
                                            Progress.SetComment(Localization.GetString("messageCreatingAssemblyDetailViews"));
                                            transPart2.Start();
                                            // Creates detail views for this host against the new
                                            // assembly and configuration.
                                            var multiAssemblyPlusFreeDetailViewsManager = new MultiAssemblyPlusFreeDetailViewsManager(_uiApp.ActiveUIDocument, assembly, conf);
                                            multiAssemblyPlusFreeDetailViewsManager.Create(new List<WallAndFrames> { frameHost });
                                        }
                                        catch { }
                                        finally
                                        {
                                            transPart2.Commit();
                                        }

                                        try
                                        {
                                            transPart2.Start();
                                            // Apply sheet template if any defined
                                            UpdateAssembly.ApplySheetTemplate(assembly, allCreatedViews, conf, false);
                                        }
                                        catch { }
                                        finally
                                        {
                                            transPart2.Commit();
                                        }
                                        
                                    }

                                    // The cancel request is only honoured after the current host
                                    // has been fully built.
                                    if (Progress.IsShown)
                                    {
                                        if (Progress.WasTerminatedByUser)
                                        {
                                            return Result.Cancelled;
                                        }
                                    }

                                    break;
                            }
                        }
                    }
                }
            }
            // Also reached when the configuration was null or the list was empty.
            return Result.Succeeded;
        }


        /// <summary>
        /// Gets all members for for frame assembly creation.
        /// </summary>
        /// <returns>The members for create assembly.</returns>
        /// <param name="frameHost">Frame host.</param>
        protected virtual List<Element> GetMembersForCreateAssembly(WallAndFrames frameHost)
        {
            // Base membership is the host's frame beams cast to Element. An override can widen or
            // narrow it.
            return frameHost.GetAllFrameBeams(_doc).Cast<Element>().ToList();
        }

        /// <summary>
        /// Determines whether it is valid for assembly creation the specified frameHost.
        /// </summary>
        /// <returns><c>true</c> if is valid for assembly creation the specified frameHost; otherwise, <c>false</c>.</returns>
        /// <param name="frameHost">Frame host.</param>
        protected virtual bool IsValidForAssemblyCreation(WallAndFrames frameHost)
        {
            // A host counts as valid only when it is non-null and has at least one frame.
            if (frameHost?.Frames != null && frameHost.Frames.Count > 0) return true;
            return false;
        }

        /// <summary>
        /// Create assembly from given elements and describes it
        /// </summary>
        /// <param name="elements">Elements.</param>
        /// <param name="assemblyName">Assembly name.</param>
        /// <param name="layerFrames">Layer frames.</param>
        /// <param name="assemblyConfig">Assembly config.</param>
        /// <param name="conf">Conf.</param>
        public bool CreateFrameAssembly<T>(List<T> elements, string assemblyName, WallAndFrames layerFrames, AssemblyViewConfig assemblyConfig, out AssemblyInstance instance, ref List<View> allViews, DefaultWorkShopmanager conf) where T : Element
        {
            // Returns true only when the user cancelled on a duplicate name; the outer transaction
            // group is then rolled back. Otherwise it returns false, and instance is the new
            // assembly or null. When the document or the element list is null, nothing happens and
            // false is returned.
            instance = null;
            bool hasError = false;

            if (_doc != null && elements != null)
            {
                //for hyperlinks to be added. When for example a nail is placed underneed a wall it cant find sheave to access so we add the sheave mannualy to assembly
                Func<FramingHost, List<Element>> getAdditionalElementsForAssembly = GetAdditionalElementsForAssembly;
                FramingHost host = layerFrames.FrameHost;

                // Bound to the static prompt, so the null check before calling it is always
                // satisfied here.
                Func<bool> promptToSelectAnswerToContinueCreateAssemblyNameAlreadyExists = PromptToSelectAnswerToContinueCreateAssemblyNameAlreadyExists;
                ElementId selectedCategoryId = new ElementId(BuiltInCategory.OST_StructuralFraming); // ensure a valid naming category for assemblies


                // Both transaction groups and the transaction share this localized name.
                var TRANSACTION_NAME = Localization.GetString("cCreateAssembly");

                TransactionGroup transactionGroup = new TransactionGroup(_doc, TRANSACTION_NAME);
                //if we fail the group we need to commit on the group not the 
                //transaction otherwise the revit would show error

                TransactionGroup transactionGroup2 = new TransactionGroup(_doc, TRANSACTION_NAME);
                Transaction transaction = new Transaction(_doc, TRANSACTION_NAME);
                // The preprocessor is attached again before every Start below, because each
                // transaction run needs it in place.
                IFailuresPreprocessor failPreProc = new AssemblyFailuresPreprocessor();
                FailureHandlingUtilities.SetFailureHandling(ref transaction, failPreProc);

                List<ElementId> ids = new List<ElementId>();

                List<AssemblyInstance> instances = new List<AssemblyInstance>();

                // Set only when the user picks Cancel in the name prompt. It skips view creation
                // and makes the outer group roll back instead of assimilate.
                bool rollBackCompleteTransaction = false;
                transactionGroup.Start();

                try
                {
                    try
                    {
                        // get only super components from given element list
                        List<Element> superComponents = SubComponentsUtils.GetSuperComponents<Element>(elements);

                        // With no super components, no instance is created, but the view step in
                        // the finally block still runs.
                        if (superComponents.Count > 0)
                        {
                            if (Progress.IsShown) Progress.SetComment(Localization.GetString("messageCollectingAssemblyMembers"));
                            // get all sub components of super
                            List<Element> subComponents;
                            var superSub = AssemblyMembersManager.GetSubComponents(elements, new List<FramingHost> { host }, superComponents, true, true);
                            subComponents = superSub;

                            // Adds parts before creation only when CreatePartsOptimization is on.
                            CreateAddParts(layerFrames, subComponents);

                            /* Get any materials added to member manually through add material dialog. SKJ_SIDING_COMBO_ITEM */
                            getAdditionalElementsForAssembly(host).Where(x => subComponents.All(e => e.Id != x.Id))
                                .ForEachExt(z => subComponents.Add(z));

                            // This list always holds a single entry named after the wall mark, so
                            // the loop below runs once.
                            var elementWithName = new List<NameElementList>() { new NameElementList(assemblyName, subComponents) };

                            foreach (NameElementList items in elementWithName)
                            {
                                List<ElementId> itemIDs = new List<ElementId>();
                                foreach (Element m in items.Elements)
                                {
                                    itemIDs.Add(m.Id);
                                }

                                // Structural Framing is tried first. If it is not a valid naming
                                // category for these members, the first member's category is used
                                // instead. With no members, the index throws, the error is
                                // swallowed, and the category is left unchanged.
                                if (!AssemblyInstance.IsValidNamingCategory(_doc, selectedCategoryId, itemIDs))
                                {
                                    try
                                    {
                                        selectedCategoryId = items.Elements[0].Category.Id;
                                    }
                                    catch
                                    {
                                    }
                                }

                                if (Progress.IsShown) Progress.SetComment(Localization.GetString("messageCreatingAssemblyInstance"));

                                // If the category is still invalid, no instance is created and
                                // instance stays null.
                                if (AssemblyInstance.IsValidNamingCategory(_doc, selectedCategoryId, itemIDs))
                                {
                                    try
                                    {
                                        bool hasRollBack = false;
                                        //Failures processing occurs on transaction commit
                                        transactionGroup2.Start();
                                        try
                                        {
                                            FailureHandlingUtilities.SetFailureHandling(ref transaction, failPreProc);
                                            transaction.Start();

                                            try
                                            {
                                                // Duplicates are removed so that each element id is
                                                // passed to AssemblyInstance.Create only once.
                                                itemIDs = itemIDs.Distinct().ToList();
                                                instance = AssemblyInstance.Create(_doc, itemIDs, selectedCategoryId);
                                                // Orients the assembly from the host's normal and
                                                // bottom-to-top direction. The configuration decides
                                                // whether front and back views are swapped for this
                                                // host.
                                                FrameAssemblyUpdater.UpdateTransform(instance, host, host.Fv.Normal, host.Fv.BottomToTop, assemblyConfig.GetReverseFrontBackViews(host));

                                                if (instance != null)
                                                {
                                                    // The volume is computed from the members passed in
                                                    // only, not from the parts or extra elements added
                                                    // earlier.
                                                    var assemblyVolume = VolumeUtils.CalculateElementsVolume(elements);
                                                    FramingParameterUtils.SetParameterValue(instance, "Framing Member Volume", assemblyVolume);
                                                }
                                            }
                                            finally
                                            {
                                                // The commit sits in a finally block so the
                                                // transaction is closed even when creation throws.
                                                // The exception then reaches the swallowing catch
                                                // below, and the group is assimilated.
                                                transaction.Commit();
                                            }

                                            if (instance != null)
                                            {
                                                ids.Add(instance.Id);
                                                instances.Add(instance);

                                                //SET NAME
                                                FailureHandlingUtilities.SetFailureHandling(ref transaction, failPreProc);
                                                transaction.Start();
                                                try
                                                {
                                                    try
                                                    {
                                                        // The type name is set only when the name is not
                                                        // blank and HasMoreThanOneAssemblyInstance is false
                                                        // for this instance.
                                                        if (!String.IsNullOrWhiteSpace(items.Name) && !AssemblyUtils.HasMoreThanOneAssemblyInstance(instance))
                                                            instance.AssemblyTypeName = items.Name;
                                                    }
                                                    catch (Exception)
                                                    {
                                                        // Any failure to set the name is treated as a name
                                                        // conflict. Reading Category probes whether the
                                                        // instance can still be used; if that throws, the
                                                        // loop ends with no prompt and no rollback.
                                                        try
                                                        {
                                                            var category = instance.Category;
                                                        }
                                                        catch
                                                        {
                                                            break;
                                                        }

                                                        // The prompt returns false only for Cancel. That
                                                        // triggers the full rollback and ends the loop.
                                                        if ((promptToSelectAnswerToContinueCreateAssemblyNameAlreadyExists != null) && (promptToSelectAnswerToContinueCreateAssemblyNameAlreadyExists() == false))
                                                        {
                                                            rollBackCompleteTransaction = true;
                                                            break;
                                                        }

                                                        // Skip, or a closed dialog, rolls back only this
                                                        // group, which removes the new instance. Any other
                                                        // host is not affected.
                                                        hasRollBack = true;
                                                    }

                                                    // This also runs after a skip choice, but the group
                                                    // rollback below undoes it along with the instance.
                                                    SetAssemblyExtendedData(instance, conf);
                                                }
                                                finally
                                                {
                                                    transaction.Commit();
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            // On a skip, the instance is dropped from both lists
                                            // and set to null before the rollback, so the caller
                                            // sees no assembly.
                                            if (!hasRollBack)
                                            {
                                                transactionGroup2.Assimilate();
                                            }
                                            else
                                            {
                                                ids.Remove(instance.Id);
                                                instances.Remove(instance);
                                                instance = null;
                                                transactionGroup2.RollBack();
                                            }
                                        }

                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Views are created after every outcome except a full cancel, including
                        // when no instance was made.
                        if (!rollBackCompleteTransaction)
                        {
                            transactionGroup2.Start();
                            try
                            {
                                FailureHandlingUtilities.SetFailureHandling(ref transaction, failPreProc);
                                transaction.Start();
                                try
                                {
                                    //Failures processing occurs on transaction commit
                                    _doc.Regenerate();

                                    ids = AssemblyUtils.GetUniqeAssemblies(_doc, ids);
                                    List<ViewSection> views = null;
                                    // The ids for view creation come from the instances list, so
                                    // they hold only instances that survived naming.
                                    ids = AssemblyUtils.GetCreatedAssembliesForViews(instances);
                                    List<ViewSchedule> AssemblyViews = new List<ViewSchedule>();

                                    if (Progress.IsShown) Progress.SetComment(Localization.GetString("messageCreatingAssemblyViews"));

                                    List<ViewSchedule> takeOffs;
                                    List<ViewSection> detailViews;
                                    List<ViewSchedule> schedules;
                                    // Assigns the ref list the caller uses later. The last
                                    // argument comes from an overridable hook that returns true in
                                    // the base class.
                                    allViews = FrameAssemblyUtilities.CreateAllAssemblyViewsGetDetailSectionA(_doc, ids, assemblyConfig, out views, out detailViews, out schedules, out takeOffs, layerFrames,
                                        CreateViewsOnlyIfLayerFramesExists(layerFrames));


                                    AssemblyViews = schedules;
                                    AssemblyViews.AddRange(takeOffs);

                                    if (Progress.IsShown) Progress.SetComment(Localization.GetString("messageHidingAssemblyViews"));
                                    // Views are hidden according to the assembly configuration
                                    // before the templates are applied.
                                    ViewSectionHidingUtils.HideViewsInViews(allViews, assemblyConfig);

                                    if (schedules != null)
                                    {
                                        UpdateAssembly.ApplyScheduleTemplate(instance, schedules.Cast<View>().ToList(), assemblyConfig);
                                    }

                                    if (takeOffs != null)
                                    {
                                        UpdateAssembly.ApplyTakeOffTemplate(instance, takeOffs.Cast<View>().ToList(), assemblyConfig);
                                    }
                                }
                                catch
                                {
                                }
                                finally
                                {
                                    try
                                    {
                                        // A commit failure is swallowed so that the group finally
                                        // block and the outer group handling still run.
                                        transaction.Commit();
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            finally
                            {
                                // Merges the view work into the outer group even if view creation
                                // threw.
                                transactionGroup2.Assimilate();
                            }
                        }
                    }
                }
                finally
                {
                    // Assimilating keeps everything as one undo step. Rolling back removes the
                    // created instance and reports the error to the caller.
                    if (!rollBackCompleteTransaction)
                    {
                        transactionGroup.Assimilate();
                    }
                    else
                    {
                        transactionGroup.RollBack();
                        hasError = true;
                    }
                }
            }

            return hasError;
        }

        /// <summary>
        /// Runs before the assembly exists. It appends parts, and the elements they host, from the
        /// layers marked for addition, so they become members when the assembly is created.
        /// </summary>
        protected virtual void CreateAddParts(WallAndFrames layerFrames, List<Element> subComponents)
        {
            if (CreatePartsOptimization)
            {
                Progress.SetComment(Localization.GetString("messageCreatingPartsAssembly"));
                var layersToAddToAssemblies = FrameAssemblyUtilities.GetLayersToAddToAssembly(layerFrames.FrameHost);
                var elementsToAdd = AssemblyPartsByConfigUtilities.GetCreatePartsAndTheirHostedElementsBelongingToLayers(layerFrames.FrameHost, layersToAddToAssemblies, layerFrames.FrameHost.Fv.BottomToTop);
                subComponents.AddRange(elementsToAdd);
            }
        }

        /// <summary>
        /// The base always returns true; the value is passed as the last argument when the assembly
        /// views are created.
        /// </summary>
        protected virtual bool CreateViewsOnlyIfLayerFramesExists(WallAndFrames frameHost)
        {
            return true;
        }

        /// <summary>
        /// Persists the configuration data on the instance. It runs inside the naming transaction,
        /// so a later rollback also removes it.
        /// </summary>
        protected virtual void SetAssemblyExtendedData(AssemblyInstance instance, DefaultWorkShopmanager conf)
        {
            //adding extended data that stores assemblyConfig and wall mark name to assembly

            var frameAssmblyInfo = new FrameAssemblyInfo(conf.GetConfigurationData());
            frameAssmblyInfo.Perist(instance);

        }

        /// <summary>
        /// Elements returned here are added to the members unless an element with the same id is
        /// already present.
        /// </summary>
        protected virtual List<Element> GetAdditionalElementsForAssembly(FramingHost frameHost)
        {
            return new List<Element>();
        }

        /// <summary>
        /// Used when CreatePartsOptimization is off. Parts are created and added to the assembly
        /// after it exists.
        /// </summary>
        protected virtual void PostAssemblyCreationCreateAddParts(WallAndFrames frameHost, AssemblyInstance assembly, AssemblyViewConfig assemblyConfig)
        {
            Progress.SetComment(Localization.GetString("messageCreatingPartsAssembly"));
            var layersToAddToAssemblies = FrameAssemblyUtilities.GetLayersToAddToAssembly(frameHost.FrameHost);

            AssemblyPartsByConfigUtilities.CreateAddParts(frameHost.FrameHost, assembly, layersToAddToAssemblies, assemblyConfig, frameHost);

        }

        /// <summary>
        /// Returns false only when Cancel is chosen. Skip, a closed dialog or any other result
        /// returns true, so only an explicit Cancel aborts.
        /// </summary>
        public static bool PromptToSelectAnswerToContinueCreateAssemblyNameAlreadyExists()
        {
            var buttons = new List<MessageBoxExButton>
            {
                new MessageBoxExButton("SkipAndContinue", FramingLocalizationUtils.GetString("globalMessageSkipThisHostAndContinue")),
                new MessageBoxExButton("Cancel", Localization.GetString("buttonCancel"))
            };
            // The progress bar is hidden while the dialog is open and shown again afterwards.
            Progress.Hide(false);
            var dialogResult = MessageBoxEx.Show(FramingLocalizationUtils.GetString("globalMessageAssemblyNameAlreadyExists"), ConfigAppDomain.GetComponentDisplayName(), buttons, MessageBoxExIcons.Question);
            if (string.IsNullOrWhiteSpace(dialogResult))
            {
                // A blank result becomes "Skip". No case matches it, so it falls through to true.
                dialogResult = "Skip";
            }
            Progress.Show(false);

            switch (dialogResult)
            {
                case "SkipAndContinue":
                    return true;
                case "Cancel":
                    return false;
            }
            return true;
        }

        #endregion
        /// <summary>
        /// Commits whatever transaction GlobalTransaction still holds and reapplies the stored
        /// failure options, swallowing any error, for example when none is set. It then runs the
        /// list overload on a fresh creator, without selection and without the finally block that
        /// hides progress and shows the report.
        /// </summary>
        public Result CreateAssemblyMock(List<WallAndFrames> frameHosts)
        {
            try
            {
                GlobalTransaction.Transaction.Commit();
                GlobalTransaction.Transaction.SetFailureHandlingOptions(GlobalTransaction.FailOpt);
            }
            catch { }

            FrameAssemblyCreator frameAssemblyCreator = new FrameAssemblyCreator(_uiApp);

            return frameAssemblyCreator.CreateAssembly(frameHosts);
        }
    }

    #endregion
}
