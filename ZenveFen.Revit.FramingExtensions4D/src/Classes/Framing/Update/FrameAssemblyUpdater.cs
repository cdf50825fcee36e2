/*
 * Brings an existing Revit framing assembly in line with its frame hosts and its workshop
 * configuration. UpdateFrameAssembly builds an updater from the assembly's frame info, and Update
 * then runs the steps in a fixed order: membership, parts, volume, transform, mass and gravity
 * point, free views, assembly views, name, gravity point visibility, and persisted data. Every
 * step reads or changes the shared AssemblyInstance field. UpdateMembers passes that field by ref
 * when adding and removing members, so later steps work on whatever instance those calls leave
 * there. Most failures are caught and ignored, so a run can stop partway and still report success.
 */
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using ZenveFen.ElementUtils;
using ZenveFen.CollectionExtensions;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.GravityPoint;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Dimensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.StartUp;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using ZenveFen.SplitExtentions;
using ZenveFen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ZenveFen.Common;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Repository;
using CreateUpdate = ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;



namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Holds one assembly, its frame host info and the configuration system for a single update
    /// run. Derived classes can replace the protected virtual steps (parts, members, name,
    /// persisted data) and keep the order that Update imposes.
    /// </summary>
    public class FrameAssemblyUpdater
    {

        #region Fields and Propety

        /// <summary>
        /// This field is not readonly because UpdateMembers passes it by ref to
        /// AssemblyUtils.AddMembers and RemoveMembers. Every later step reads it again from here.
        /// </summary>
        protected AssemblyInstance AssemblyInstance;

        /// <summary>
        /// Gives the frame hosts and their frames, the main framing host and the single frame host
        /// used for the transform.
        /// </summary>
        protected MultiHostAssemblyInstanceInfo AssemblyWithFrames;

        private readonly UIApplication _uiApp;

        /// <summary>
        /// Filled once in the constructor and never refreshed. Update does nothing when it is null.
        /// </summary>
        protected readonly List<FamilyInstance> AllFrameBeams;
        private readonly FrameAssemblyConfigurationSystem _assemblyConfigurationSystem;

        #endregion






        #region Constructor

        /// <summary>
        /// The frame beams are read from the document of the active UI document, not from the
        /// assembly's own document. Construction therefore needs uiApp to have an active UI
        /// document.
        /// </summary>
        public FrameAssemblyUpdater(MultiHostAssemblyInstanceInfo assemblyWithFrames, UIApplication uiApp,
           FrameAssemblyConfigurationSystem assemblyConfigurationSystem)
        {
            AssemblyWithFrames = assemblyWithFrames;
            AssemblyInstance = assemblyWithFrames.Assembly;
            _uiApp = uiApp;
            AllFrameBeams = assemblyWithFrames.GetAllFrameBeams(uiApp.ActiveUIDocument.Document);
            _assemblyConfigurationSystem = assemblyConfigurationSystem;
        }

        #endregion



        #region EntryPoint

        /// <summary>
        /// Static entry point that always returns Succeeded. This holds for a null assembly, for an
        /// assembly with no frame info, when Update returns Cancelled and when an exception is
        /// swallowed, so callers cannot tell these cases apart.
        /// </summary>
        public static Result UpdateFrameAssembly(AssemblyInstance assemblyInstance)
        {

            try
            {
                if (assemblyInstance != null)
                {
                    // When no frame info is found for the assembly as a Frame type, the null
                    // result means nothing is updated.
                    var assemblyWithFrames = MultiHostAssemblyInstanceInfo.GetFromAssembly(assemblyInstance,
                      FrameAssemblyType.Frame);

                    // The UIApplication is built from the assembly document's Application, and a
                    // new configuration system is built for that document on every call.
                    if(assemblyWithFrames != null)
                        new FrameAssemblyUpdater(assemblyWithFrames,
                      new UIApplication(assemblyInstance.Document.Application),
                      new FrameAssemblyConfigurationSystem(assemblyInstance.Document)).Update();
                }
            }
            catch
            {
                // ignored
            }

            return Result.Succeeded;
        }


        /// <summary>
        ///     Upadte the current Configuration of the Wall and Frames.
        ///     It does not do the geometry of the configuration
        /// </summary>
        /// <returns></returns>
        public Result Update()
        {
            // Any exception thrown in a step stops the remaining steps, but the method still
            // returns Succeeded.
            try
            {
                if (AllFrameBeams != null && AssemblyInstance != null)
                {
                    // init 
                    var conf = _assemblyConfigurationSystem.GetAssemblyConfigFramingTools(AssemblyInstance);
                    // Without a configuration nothing in the model is touched, and this is one of
                    // the two ways Cancelled is returned.
                    if (conf == null) return Result.Cancelled;

                    // Set SDC
                    AssemblyInstance.SetParameterValue(GLOBAL_SETTINGS.SDC, conf.ConfigurationName);

                    // The view configuration is read here only for the transform step, while later
                    // steps read it from conf themselves.
                    var assemblyViewsConfig = conf.AssemblyViewsConfig;

                    // assemblyMembers receives the computed beam set, including sub components.
                    // The membership read before this update added or removed anything is not
                    // used: the mass step reads the membership again.
                    var assemblyMembers = UpdateMembers(out _);




                    #region Parts

                    // Runs after the membership change because UpdateParts reads the assembly
                    // members again for each frame host.
                    UpdateParts();

                    #endregion




                    #region Volume

                    // The volume covers the computed beam set only. Elements that UpdateMembers
                    // added only because frames host them do not count toward it.
                    SetVolume(assemblyMembers);

                    #endregion

                    #region Transform

                    // Must run before the view steps: a changed transform deletes every assembly
                    // view, and UpdateAssemblie then recreates the missing views.
                    UpdateAssemblyTransform(assemblyViewsConfig);

                    #endregion

                    #region Make Mass

                    // Mass uses the membership as it stands after the add and remove. Its result
                    // is the list the mass calculation leaves in its ref argument.
                    var assemblyMembers2 = UpdateMassAndGravityPoint(AssemblyUtils.GetMembers(AssemblyInstance), conf);

                    #endregion

                    #region FreeViews View

                    // Progress
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;

                    // Free views are updated for all frame hosts, using the configuration passed
                    // in.
                    UpdateFreeViews(conf);

                    #endregion


                    #region View

                    // Progress
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return Result.Cancelled;
                    // The computed beam set goes in as allBeams and the post-mass membership goes
                    // in as assemblyMembers.
                    UpdateAssemblie( assemblyMembers, assemblyMembers2, conf);

                    #endregion

                    #region Assembly Name
                    // set assembly name
                    UpdateAssemblyName();

                    #endregion

                    #region Set Gravity Point visibility
                    // Runs after the view step so that newly created views are included in the
                    // freshly collected list.
                    FramingAssemblyUtils.SetGravityPointVisibility(AssemblyInstance,conf.AssemblyViewsConfig, CollectorUtils.GetAllAssemblyViews(AssemblyInstance));
                    #endregion

                    #region Set Persisted Data

                    // Persisting the configuration data is the last step, so an earlier exception
                    // leaves the old persisted data in place.
                    SetAssemblyExtendedData(conf);

                    #endregion

                }
            }
            catch
            {
                // ignored
            }

            return Result.Succeeded;
        }



        #endregion





        /// <summary>
        /// Hands all frame hosts and their frames to the free detail views manager for this
        /// assembly and configuration.
        /// </summary>
        private void UpdateFreeViews(DefaultWorkShopmanager conf)
        {
            var freeViewsManager = new MultiAssemblyPlusFreeDetailViewsManager(_uiApp.ActiveUIDocument, AssemblyInstance, conf);
            freeViewsManager.Update(AssemblyWithFrames.FrameHostAndFrames);

        }

        /// <summary>
        /// Returns whatever list CalculateAssemblyMass left in its ref parameter. If it throws, the
        /// method returns the list it was given, and errors are logged only when that call returns
        /// normally.
        /// </summary>
        private List<Element> UpdateMassAndGravityPoint(List<Element> assemblyMembers, DefaultWorkShopmanager conf)
        {

            try
            {
                // The progress comment is set only while the progress bar is shown.
                if (Progress.IsShown) Progress.SetComment(Localization.GetString("messageCalculatingMass"));

                // Hide Solids and Make Mass

                Element gp = null;


                var beosToDelete = new List<View>();

                // No gravity point element is passed in. The last argument decides per element
                // whether it takes part in the mass calculation.
                var errorsInCalculateMass = GravityPointManager.CalculateAssemblyMass(AssemblyInstance,
                    gp,
                    ref assemblyMembers, _uiApp,
                    ref beosToDelete,
                    false,
                    conf.AssemblyViewsConfig.InsertGravityPoint,
                    FramingStartupUtils.GetWorkshopGridAndGravityPointMainLibraryFilesLocation(),
                    "Framing Member Mass",
                    "Framing Member Mass",
                    true,
                    true, false, null, FrameAssemblyUtilities.IsElementMassCalculationAllowed);


                // An error report is written only when the second item of the result holds at
                // least one entry.
                if (errorsInCalculateMass != null && errorsInCalculateMass.Item2.Count > 0)
                    AssemblyErrorLoger.Log(ReportItemType.CalculateAssemblyWeightFailed, errorsInCalculateMass);

            }
            catch
            { }


            return assemblyMembers;

        }

        /// <summary>
        /// Sums the volume of the given elements and writes it to the "Framing Member Volume"
        /// parameter of the assembly.
        /// </summary>
        private void SetVolume(List<Element> allElementsInAssembly)
        {

            var volume = VolumeUtils.CalculateElementsVolume(allElementsInAssembly);
            ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.SetParameterValue(AssemblyInstance, "Framing Member Volume", volume);
        }

        /// <summary>
        /// Changes the transform only when the frame info yields a single frame host. The front and
        /// back views can be reversed per host by the view configuration.
        /// </summary>
        private void UpdateAssemblyTransform(AssemblyViewConfig assemblyViewConfig)
        {
            var firstWall = AssemblyWithFrames.GetSingleFrameHost();

            if (firstWall != null)
            {
                var fr = firstWall.Fv.Normal;
                var p2 = firstWall.Fv.BottomToTop; // revit transform need to have the correct normal and botom to top

                // UpdateTransform returns true only when it actually set a new transform, and only
                // then are the views reset.
                if(UpdateTransform(AssemblyInstance, firstWall, fr, p2, assemblyViewConfig.GetReverseFrontBackViews(firstWall))) // revit transform need to have the correct normal and botom to top
                {
                    // reset only all views becuase the existing one are modified manualy and will be aligned anyway by template
                    try
                    {
                        // Deletion stops at the first failure and that failure is swallowed, so
                        // some views may remain.
                        CollectorUtils.GetAllAssemblyViews(AssemblyInstance).ForEach(x => { x.DeleteElement(); });
                    }
                    catch
                    { }
                }
                
            }

        }

        /// <summary>
        /// Views are processed in order: dimensions and tags are cleared, unneeded views are
        /// deleted and the rest updated, missing views are created, the views are collected again
        /// and then decorated with visibility, dimensions, grids, templates, sheets, schedules and
        /// take-offs. Assembly marks are set at the end, and any exception stops the later steps
        /// silently.
        /// </summary>
        public void UpdateAssemblie(List<Element> allBeams, List<Element> assemblyMembers, DefaultWorkShopmanager conf)
        {
            try
            {
                if (AssemblyInstance != null)
                {
                    var assemblyViewsConfig = conf.AssemblyViewsConfig;

                    var frameHostAndFrames = AssemblyWithFrames.FrameHostAndFrames;
                    // Groups the frames by layer type. Both view deletion and view creation decide
                    // per layer type from this grouping.
                    var framesByLayerType = CreateUpdate.UpdateAssembly.GetLayerTypeToFramesBinding(frameHostAndFrames, true);

                    var existingViews = CollectorUtils.GetAllAssemblyViews(AssemblyInstance);
                    var assemblyDoc = AssemblyInstance.Document;

                    // Existing dimensions and tags are removed first so that the dimension step
                    // below regenerates them from scratch.
                    CreateUpdate.UpdateAssembly.DeleteDimensionsAndTags(existingViews, assemblyDoc);
                    CreateUpdate.UpdateAssembly.DeleteNotNeededViewsUpdateExistingByConfig<View>(
                        ref existingViews, assemblyViewsConfig, framesByLayerType,
                       assemblyDoc, WorkshopViewType.AssemblyView, AssemblyInstance, "");

                    // The last argument is true only when at least one frame host has frames.
                    CreateUpdate.UpdateAssembly.CreateMissingViews(AssemblyInstance,
                        assemblyMembers, assemblyViewsConfig,
                        framesByLayerType,
                        existingViews, assemblyDoc, CreateViewsOnlyIfLayerFramesExists());



                    // The list is collected again because the views created just above are not in
                    // the earlier list.
                    existingViews = CollectorUtils.GetAllAssemblyViews(AssemblyInstance);

                    // Visibility is applied using only the first frame host, or null when there is
                    // none.
                    CreateUpdate.UpdateAssembly.ApplyVisibilityForViews(new AssemblyAndFramesInAssembly(AssemblyInstance, AssemblyWithFrames.FrameHostAndFrames.FirstOrDefault()), assemblyViewsConfig,
                        assemblyDoc, existingViews);

                    ViewDimensionsUpdater.CreateViewDimensions<View, Element>(allBeams, assemblyMembers, conf, existingViews,
                        AssemblyInstance.Document, frameHostAndFrames);


                    // ADD GRID ANNOTATION

                    var viewGridsHelper = new GridAnnotationPlacer();

                    // Grid annotations are placed on every frame host across all collected views.
                    viewGridsHelper.PlaceGridAnnotations(AssemblyWithFrames.GetFrameHosts(),
                        existingViews,
                        assemblyViewsConfig);


                    // Apply view template
                    new AlignViewsByTemplateAssembly()
                    .Align(existingViews, conf, AssemblyInstance);



                    // hide all section views if not in project view
                    ViewSectionHidingUtils.HideViewsInViews(existingViews, assemblyViewsConfig);

                    // apply sheet template
                    CreateUpdate.UpdateAssembly.ApplySheetTemplate(AssemblyInstance, existingViews, conf, true);

                    // Schedule and take-off templates take the view configuration rather than the
                    // full configuration.
                    CreateUpdate.UpdateAssembly.ApplyScheduleTemplate(AssemblyInstance, existingViews,
                   assemblyViewsConfig);

                    CreateUpdate.UpdateAssembly.ApplyTakeOffTemplate(AssemblyInstance, existingViews,
                  assemblyViewsConfig);



                    // The mark parameters come from the main framing host.
                    CreateUpdate.UpdateAssembly.SetAssemblyMarkParameters(AssemblyInstance, AssemblyWithFrames.GetMainFramingHost());


                }
            }
            catch
            {
                // ignored
            }
        }



        /// <summary>
        /// Returns false for an empty host list and also when every host has zero frames. Example:
        /// hosts with 0 and 3 frames give true.
        /// </summary>
        protected bool CreateViewsOnlyIfLayerFramesExists()
        {

            return AssemblyWithFrames.FrameHostAndFrames.Any(frameHost => frameHost.Frames.Count > 0);

        }


        /// <summary>
        /// For each frame host, the layers to add are taken from that host and the parts are
        /// updated against a fresh read of the membership. A later host therefore sees the parts
        /// changes made for the earlier ones.
        /// </summary>
        protected virtual void UpdateParts()
        {
            foreach (var wall in AssemblyWithFrames.FrameHostAndFrames)
            {
                var layersToApply = FrameAssemblyUtilities.GetLayersToAddToAssembly(wall.FrameHost);


                // update by configuration

                Debug.WriteLine($"Count:{layersToApply.Count}");
                AssemblyPartsByConfigUtilities.UpdateParts(wall.FrameHost, AssemblyInstance, AssemblyUtils.GetMembers(AssemblyInstance), layersToApply,
                    wall.FrameHost.Fv.BottomToTop);

            }
        }


        /// <summary>
        /// Builds the assembly info from the configuration data, forces the type to Frame and
        /// stores it on the assembly.
        /// </summary>
        protected virtual void SetAssemblyExtendedData(DefaultWorkShopmanager conf)
        {
            var assemblyData = new FrameAssemblyInfo(conf.GetConfigurationData());

            assemblyData.FrameAssemblyType = FrameAssemblyType.Frame;

            assemblyData.Perist(AssemblyInstance);
        }


        /// <summary>
        /// Passes false for isMainAssembly, so the name is taken from the owning assembly's main
        /// host and not from this assembly's own host.
        /// </summary>
        protected virtual void UpdateAssemblyName()
        {

            UpdateAssemblyNameFramingTools(AssemblyWithFrames,
                AssemblyWithFrames.GetMainFramingHost().DirectFrameHost, false,
                FrameAssemblyType.Frame);

        }



         

        /// <summary>
        /// Builds the beam set as sub components plus the frame beams, deduplicated by element id,
        /// and changes membership to match it. Example: frame beams {A,B}, sub component {C},
        /// members {A,D,E}, where E has no stud info. GetChanges gives add {C,B} and delete {D}.
        /// Members flagged for exclusion are then added to the delete list, and elements hosted by
        /// frames are kept or added. Adds are applied before removes, and the method returns
        /// {C,A,B} whatever the adds and removes did.
        /// </summary>
        protected virtual List<Element> UpdateMembers(out List<Element> assemblyMembers)
        {
           
            var frameHostAndFrames =AssemblyWithFrames.GetFrameHosts();

            // Collects the super components of the frame beams so that the sub component lookup
            // can take them into account.
            var allSuperNotFrameBeams = SubComponentsUtils.GetSuperComponents(AllFrameBeams);


            var allBeams =
                AssemblyMembersManager.GetSubComponents(AllFrameBeams, frameHostAndFrames, allSuperNotFrameBeams,
                    true, true);
            allBeams.AddRange(AllFrameBeams);
            // Ids decide duplicates, so a beam found both as a sub component and as a frame beam
            // appears once.
            allBeams = allBeams.DistinctByExt(x => x.Id).ToList();

            // The out list holds the assembly membership as it was read before the adds and
            // removes below. The caller reads the membership again before the mass step, while
            // the return value is the computed beam set.
            assemblyMembers = AssemblyUtils.GetMembers(AssemblyInstance);

            GetChanges(allBeams, assemblyMembers, out var membersToDelete, out var membersToAdd);

            // filter members to add
            membersToAdd = FrameAssemblyUtilities.FilterOutElementsFromAssembly(membersToAdd, false);


            // add elements ExcludeFromAssemblyIfParameterTrue
            membersToDelete.AddRange(assemblyMembers.FindAll(element =>
                element.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS
                    .EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE)));


            #region Add  Elements Hosted ByFrame

            var hostedByFrames = new List<Element>();


                   // Starts from an empty list and receives the extra elements hosted by the
                   // frames, given the computed beam set.
                   hostedByFrames = AssemblyMembersManager.GetAdditonalElementsForFrameAssembly(frameHostAndFrames, hostedByFrames,allBeams ,
                false);
            // A hosted element is kept out of the delete list unless its own exclude parameter is
            // true.
            membersToDelete.RemoveAll(toRemove => hostedByFrames.Any(hosted => hosted.Id == toRemove.Id) && !toRemove.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE));


            // C# does not allow an out parameter inside a lambda, so the membership is copied to a
            // local first.
            var assemblyMembersOutParameterInLambdaHack = assemblyMembers;
            // Only hosted elements that are not yet members are added, which avoids adding an
            // existing member twice.
            membersToAdd.AddRange(hostedByFrames.FindAll(hostedByFrameH =>
                assemblyMembersOutParameterInLambdaHack.All(assMember => assMember.Id != hostedByFrameH.Id)));
            #endregion


            AssemblyUtils.AddMembers(ref AssemblyInstance, membersToAdd);
            AssemblyUtils.RemoveMembers(ref AssemblyInstance, membersToDelete);


            

            // Regenerates the document so that parts, volume and mass see the new membership.
            AssemblyInstance.Document.RegenerateDocument();

            return allBeams;



        }


        /// <summary>
        /// Renames the assembly type to the host's model mark when the mark is not blank and
        /// differs from the current name. A non-main assembly is renamed only when it is the sole
        /// instance of its type.
        /// </summary>
        public static void UpdateAssemblyName(AssemblyInstance assemblyInstance, Element frameHost, bool isMainAssembly)
        {
            try
            {
                var mark = frameHost.GetParameterValueString(BuiltInParameter.ALL_MODEL_MARK);

                
                if (!string.IsNullOrWhiteSpace(mark) && assemblyInstance.AssemblyTypeName != mark)
                {                    

                    if(isMainAssembly)
                        assemblyInstance.AssemblyTypeName = mark;

                    // if not main assembly chack if the assembly is allone
                    else if (!AssemblyUtils.HasMoreThanOneAssemblyInstance(assemblyInstance))
                        assemblyInstance.AssemblyTypeName = mark;

                   
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// A main assembly takes its host's own mark. Any other assembly takes the mark of the main
        /// host of the owning assembly, found among instances of the same type by owning views, and
        /// the frameHost argument does not affect that path.
        /// </summary>
        public static void UpdateAssemblyNameFramingTools(MultiHostAssemblyInstanceInfo assemblyWithFrame, Element frameHost, bool isMainAssembly, FrameAssemblyType frameAssemblyType)
        {
            try
            {
                var assemblyInstance = assemblyWithFrame.Assembly;
                var mark = frameHost.GetMark();
                if (isMainAssembly)
                {
                    if (!string.IsNullOrWhiteSpace(mark) && assemblyInstance.AssemblyTypeName != mark)
                    {
                        assemblyInstance.AssemblyTypeName = mark;
                    }
                }
                else
                {
                    // When no assembly of the same type is returned, the name stays as it is.
                    var assemblies = FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfSameType(assemblyInstance);

                    if (assemblies.Any())
                    {
                        // get main assembly
                        var owningAssembly = FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews(assemblies);
                        if (owningAssembly != null)
                        {
                            // The owning assembly is read with the same assembly type. When it has
                            // no frame info or no main host, nothing changes.
                            var owningFramingHost = MultiHostAssemblyInstanceInfo.GetFromAssembly(owningAssembly, frameAssemblyType)?.GetMainFramingHost();
                              

                            if (owningFramingHost != null)
                            {
                                var assemblyName = owningFramingHost.DirectFrameHost.GetMark();
                                if (!string.IsNullOrWhiteSpace(assemblyName) && assemblyInstance.AssemblyTypeName != assemblyName)
                                {
                                    // Check if name is not ocupied
                                    if (assemblyInstance.Document.IsAssemblyTypeNameUnocuppied(assemblyName))
                                    {
                                        mark = assemblyName;
                                        if (!string.IsNullOrWhiteSpace(mark) && assemblyInstance.AssemblyTypeName != mark)
                                        {
                                            assemblyInstance.AssemblyTypeName = mark;

                                        }

                                    }
                                    else
                                    {
                                        MessageBoxUtilities.ShowMessage(string.Format(Localization.GetString("globalMessageFramingAssemblyNameIsOccupied"), assemblyName), System.Windows.Forms.MessageBoxIcon.Warning);

                                    }

                                }
                            }
                            
                        }
                    }
                }

            }
            catch
            {
                // ignored
            }
        }



        /// <summary>
        /// Compares the two lists by element id. Example: beams {A,B}, members {B,C} give add {A}
        /// and delete {C}, and C is then dropped from delete if it has no stud info. An exception
        /// leaves both lists holding whatever was built before it.
        /// </summary>
        protected static void GetChanges<T>(List<T> allFrameBeams, List<Element> assemblyMembers, out List<Element> membersToDelete, out List<Element> membersToAdd) where T : Element
        {
            membersToDelete = new List<Element>();
            membersToAdd = new List<Element>();

            try
            {
                membersToAdd.AddRange(allFrameBeams
                    .FindAll(x => assemblyMembers.Any(y => y.Id == x.Id) == false)
                    .ToList());

                membersToDelete.AddRange(assemblyMembers
                                    .FindAll(x => allFrameBeams.Any(y => y.Id == x.Id) == false)
                                    .ToList());

                // remove the element wiothout stud infos
                for (int i = membersToDelete.Count - 1; i >= 0; i--)
                {
                    if (!StudInfo.HasStudInfo(membersToDelete[i])) membersToDelete.RemoveAt(i);
                }
            }
            catch
            {
                // ignored
            }
        }





        /// <summary>
        ///     Update transform to be comform to the <see cref="FramingHost.DirectFrameHost" /> and assign the correc transform
        /// </summary>
        public static bool UpdateTransform(AssemblyInstance instance, FramingHost frameHost,
           XYZ frameNormal, XYZ frameBottomToTop, bool flipFrontBack)
        {
            try
            {

                // The reference direction is -Y, or +Y when front and back are flipped.
                var realRothXYZ = XYZ.BasisY.Negate();
                if(flipFrontBack)realRothXYZ=realRothXYZ.Negate();

                double rotateAngle;
                var t = Transform.Identity;


                 




                  

                // For a wall host the assembly turns about Z at its location point, taking the
                // reference direction onto the frame normal. Example: normal +X with reference -Y
                // gives a counterclockwise angle of π/2, and rotating by it maps -Y onto +X.
                if (frameHost.ParentHost is Wall)
                {
                    // wall rotation
                    rotateAngle = realRothXYZ.AngleOnPlaneTo(frameNormal, XYZ.BasisZ);

                    t = Transform.CreateRotationAtPoint(XYZ.BasisZ, rotateAngle, instance.GetLocationPointPoint());
                }
                else
                {
                    // floor  rotation

                    // first rortation around the wall normal
                    rotateAngle = realRothXYZ.Negate().AngleOnPlaneTo(frameBottomToTop, XYZ.BasisZ);

                    t = Transform.CreateRotationAtPoint(frameNormal, rotateAngle, instance.GetLocationPointPoint());

                    t = Transform.CreateRotationAtPoint(XYZ.BasisZ, rotateAngle, instance.GetLocationPointPoint());
                    // unrotated only if both point are originating from same point
                    t.Origin = instance.GetLocationPointPoint();

                    var bottomToTopInAssemblyPlane = t.OfVector(frameNormal);

                    // Measures the angle from Z to bottom-to-top about the frame normal. When that
                    // angle is zero, left-to-right is used as the axis and target instead.
                    var rotateAngle2 = XYZ.BasisZ.AngleOnPlaneTo(frameNormal, frameBottomToTop);
                    // second rotation = Align the floor and assenbly bootom to top vectors
                    Transform t2;
                    if (rotateAngle2.IsDoublesEqual(0))
                    {
                        rotateAngle2 = XYZ.BasisZ.AngleOnPlaneTo(frameNormal, frameHost.Fv.LeftToRight);
                        t2 = Transform.CreateRotationAtPoint(frameHost.Fv.LeftToRight, rotateAngle2,
                      instance.GetLocationPointPoint());
                    }
                    else
                    {
                        t2 = Transform.CreateRotationAtPoint(frameBottomToTop, rotateAngle2,
                       instance.GetLocationPointPoint());
                    }


                    // The second rotation is applied after the first.
                    t = t2.Multiply(t);

                    // there is bug where alot of wrong geometry is generated together with type correction
                    if (GLOBAL_STATE.IsFloorRoof() || frameHost?.IsFloorRoof() == true)
                    {
                        // some how calc geometry has problems translating the floor to vertical frame
                        // calc problems
                        var ang = AngleUtils.GetRealAngle(frameHost.Fv.BottomToTop.GetXYZWithZ(0), frameHost.Fv.BottomToTop);

                        // Applies only when bottom-to-top has a vertical component, meaning it
                        // differs from its own projection onto the XY plane.
                        if (!ang.IsDoublesEqual(0))
                        {
                            // change local coordinate system
                            t = TransformUtils.GetTransformToXYZPlane(XYZ.BasisX, realRothXYZ, XYZ.BasisZ,
                                frameHost.Fv.LeftToRight.Negate(),
                            frameHost.Fv.BottomToTop.Negate(),
                            frameHost.Fv.Normal,
                            instance.GetLocationPointPoint());

                            t = TransformUtils.GetTransformToXYZPlane(XYZ.BasisX, realRothXYZ, XYZ.BasisZ,
                              frameHost.Fv.BottomToTop.Negate(),
                                frameHost.Fv.LeftToRight,
                              frameHost.Fv.Normal,
                              instance.GetLocationPointPoint());

                            t = Transform.CreateRotationAtPoint(XYZ.BasisZ, 0, XYZ.Zero);
                            t.Origin = instance.GetLocationPointPoint();


                            // The axes end up as: X is the negated bottom-to-top, Y is
                            // left-to-right and Z is the host normal, with the origin at the
                            // location point.
                            t.BasisX = frameHost.Fv.BottomToTop.Negate();
                            t.BasisY = frameHost.Fv.LeftToRight;
                            t.BasisZ = frameHost.Fv.Normal;


                        }
                    }
                }


                // Every branch ends with the origin at the assembly's location point.
                t.Origin = instance.GetLocationPointPoint();


                var trans = instance.GetTransform();
                // Comparing first means an unchanged transform is not written again, and the
                // caller then keeps its views.
                var transformChanged = !TransformUtils.IsTwoTransformsEqual(trans, t);
                if (transformChanged) instance.SetTransform(t);

                return transformChanged;
            }
            catch
            {
                // ignored
            }

            return false;
        }



    }
}
