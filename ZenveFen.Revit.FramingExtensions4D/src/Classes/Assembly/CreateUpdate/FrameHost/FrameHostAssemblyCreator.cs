/*
 * Lets the user pick host objects and builds one Revit assembly per host that is not already in an
 * assembly. Each assembly holds the host, its layer parts, its hosted elements and its non-Opening
 * openings. Each created assembly is recorded in _createdAssemblies together with its FramingHost.
 * FixNames then reads that list, so it must run after CreateAssemblies. It picks a main assembly
 * per assembly type name, renames that type from the host mark, builds its views and stores the
 * group's member info. The delegate overload skips assembly creation and hands wrapped selections
 * to the caller's function instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using ZenveFen.ElementUtils.SelectionFilter;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.FrameHost
{
    public class FrameHostAssemblyCreator
    {
        private readonly UIDocument _uiDoc;
        /// <summary>
        /// Filled only by CreateAssemblies, one entry per non-null assembly, in creation order;
        /// FixNames groups and reads it.
        /// </summary>
        private readonly List<FrameHostAssemblie> _createdAssemblies = new List<FrameHostAssemblie>();

        public FrameHostAssemblyCreator(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;


        }



        /// <summary>
        /// Result is Cancelled when nothing is selected or the user stops the progress bar,
        /// otherwise Succeeded.
        /// </summary>
        public Result CreateFrameHostAssemblies()
        {
            var selected = GetSelected();

            if (selected.Any())
            {
                // A true result means the user cancelled. FixNames and the final commit are
                // skipped, but hosts finished before the cancel were already committed inside the
                // loop.
                if (CreateAssemblies(selected))
                {
                    return Result.Cancelled;
                }
                // The pending work is committed first; FixNames then sets parameters, renames
                // types and creates views after that commit.
                GlobalTransaction.CommitTransactionWallPlus();
                FixNames();
                return Result.Succeeded;
            }
            return Result.Cancelled;
        }
        /// <summary>
        /// Creates no assemblies. Each selected element, cast with as HostObject, is wrapped in a
        /// WallAndFrames with a single TotalFrame. That frame's CommonWallFrameInfo holds the
        /// host's UniqueId and FrameVectors. The delegate's Result is returned unchanged.
        /// </summary>
        public Result CreateFrameHostAssemblies(Func<List<WallAndFrames>,Result> createAssembliesFunc)
        {
            var selected = GetSelected();

            if (selected.Any())
            {
                List<WallAndFrames> wallsAndFrames = selected.Select(x => new WallAndFrames(x as HostObject)).ToList();
                wallsAndFrames.ForEach(x =>
                {
                    var totalFrame = new TotalFrame()
                    {
                        CommonWallFrameInfo = new CommonFrameInfo()
                        {
                            WallUID = x.FrameHost.UniqueId,
                           FrameV = new Profile.FrameVectors(x.FrameHost)
                        }
                    };
                    x.AddFrame(totalFrame);
                });

                return createAssembliesFunc(wallsAndFrames);
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Example: created assemblies A, B, C where A and C share type name X. Group X is {A, C},
        /// so A is main and C is flagged false; B forms its own group and is main.
        /// </summary>
        private void FixNames()
        {
            if (_createdAssemblies.Any())
            {
               IEnumerable<IGrouping<string,FrameHostAssemblie>> grouping = _createdAssemblies.GroupBy(x => x.Assembly.AssemblyTypeName);
               var defaultConfig = AssemblyViewConfigRepository.GetDefaultConfig(_uiDoc.Document);
               var config = defaultConfig.AssemblyViewsConfig;
                foreach (var g in grouping)
                {
                   // Always the group's first entry. GroupBy keeps the source order, which is the
                   // level-and-id order in which CreateAssemblies built them.
                   FrameHostAssemblie ma = GetMainAssemblie(g);
                    if (ma != null)
                    {
                        // Only the main assembly is flagged true; every other member of the group
                        // is flagged false below.
                        ma.Assembly.SetParameterValue(GLOBAL_PARAMETERS.IS_ASSEMBLY_INSTANCE_MAIN_ASSEMBLY, true);

                        //set members
                        foreach (var m in g)
                        {
                            if (m.Assembly.Id != ma.Assembly.Id)
                            {
                                m.Assembly.SetParameterValue(GLOBAL_PARAMETERS.IS_ASSEMBLY_INSTANCE_MAIN_ASSEMBLY, false);
                            }
                        }

                        var mark = ma.FrameHost.DirectFrameHost.GetMark();

                        // A blank mark keeps the current type name. Any exception from the rename
                        // is swallowed, so the name simply stays unchanged.
                        if (!string.IsNullOrWhiteSpace(mark))
                        {
                            try
                            {
                                ma.Assembly.AssemblyTypeName = mark;
                            }
                            catch { }
                        }
                        // Views are created only for the main assembly, using the default
                        // configuration's AssemblyViewsConfig.
                        var createdViews = FrameAssemblyUtilities.CreateAllAssemblyViewsGetDetailSectionA(_uiDoc.Document,
                                                                                    new List<ElementId> { ma.Assembly.Id }, config);

                      
                        // The main assembly and the full member list, main included, are passed
                        // together.
                        FrameAssemblyRelacer.SetAsseblyInfo(ma.Assembly, g.Select(x=>x.Assembly).ToList());



                    }
                    
                    
                }
            }
        }

        /// <summary>
        /// Never returns null for a group that GroupBy produced, because such groups are never
        /// empty.
        /// </summary>
        private FrameHostAssemblie GetMainAssemblie(IGrouping<string, FrameHostAssemblie> g)
        {
            return g.FirstOrDefault(); 
            
        }

        /// <summary>
        /// Returns true only when the user cancels through the progress bar; the local cancelled
        /// stays false, so a full run returns false.
        /// </summary>
        private bool CreateAssemblies(List<Element> selected)
        {
            bool cancelled = false;
            try
            {
                // Mutates the caller's list: elements already in an assembly are dropped before
                // counting and sorting.
                selected.RemoveAll(x => x.AssemblyInstanceId != ElementId.InvalidElementId);


                Progress.Show(Localization.GetString("messageCreatingAssembly"), true);
                Progress.ShowCancelButton();
                int i = 0;
                // Reassigns only the local variable, so the caller's list keeps its unsorted
                // order.
                selected = SortUtilities.SortByLevelAndId(selected);
                foreach (HostObject e in selected)
                {
                    var fh = new FramingHost(e);
                    // Example: on the third of ten hosts, i becomes 3 and the status is formatted
                    // with 3 and 10.
                    Progress.SetStatus(String.Format(Localization.GetString("messageCreatingMultipleAssembly"), (++i), selected.Count));

                    List<CompoundStructureLayerInfo> compoundAyers = FrameAssemblyUtilities.GetLayersToAddToAssembly(fh);

                    var parts = AssemblyPartsByConfigUtilities
                        .GetCreatePartsAndTheirHostedElementsBelongingToLayers(fh, compoundAyers, fh.Fv.BottomToTop);

                    // The member list holds the host first, then its parts, its hosted elements
                    // and its openings.
                    List<ElementId> elssids = new List<ElementId> { fh.DirectFrameHost.Id };
                    elssids.AddRange(parts.Select(x => x.Id));
                    List<Element> hostels = HostUtils.GetHostedElements(fh.DirectFrameHost, x => x.GetHostElement(), false);
                    elssids.AddRange(hostels.Select(x => x.Id));

                    var opens = DataClasses.Opening.FrameOpeningUtils.GetFrameHostOpenings(fh,false);
                    // Elements of type Autodesk.Revit.DB.Opening are removed; other opening
                    // elements the utility returns stay as members.
                    opens.RemoveAll(x => x is Autodesk.Revit.DB.Opening);
                    elssids.AddRange(opens.Select(x => x.Id));

                    // Checked before creation, so a host reached after the cancel gets no
                    // assembly; the finally block still hides the progress bar.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                    // The assembly's naming category is taken from the host's category.
                    var assinst = AssemblyInstance.Create(_uiDoc.Document, elssids, fh.DirectFrameHost.Category.Id);

                    if (assinst != null)
                    {
                        _createdAssemblies.Add(new FrameHostAssemblie()
                        {
                            FrameHost = fh,
                            Assembly = assinst
                        });
                    }

                    DocumentRefreshUtils.RegenerateDocument(_uiDoc.Document);

                    // Regeneration comes between creation and this transform update. The transform
                    // uses the host's normal and bottom-to-top vectors.
                    FrameAssemblyUpdater.UpdateTransform(assinst,fh, fh.Fv.Normal, fh.Fv.BottomToTop, false);
                    // Committing per host means assemblies built before a cancel or exception
                    // remain in the model.
                    GlobalTransaction.CommitTransactionWallPlus();

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }

                }
            }
            finally
            {
                // Runs on every exit: normal end, either cancel return and any exception.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }



            return cancelled;
        }

        private List<Element> GetSelected()
        {
            var elementFilter = new HostObjectSelectionFilter();
            // Uses the current selection or prompts, restricted by HostObjectSelectionFilter.
            return _uiDoc.GetSelectedElementsOrPrompt(elementFilter, FramingLocalizationUtils.GetString("messageSelectFrameHost"));
        }
    }


    /// <summary>
    /// Pairs a created assembly with the FramingHost it came from; FixNames reads the host mark
    /// through FrameHost.
    /// </summary>
    public class FrameHostAssemblie
    {
        public FramingHost FrameHost { get; set; }
        public AssemblyInstance Assembly { get; set; }
    }
}
