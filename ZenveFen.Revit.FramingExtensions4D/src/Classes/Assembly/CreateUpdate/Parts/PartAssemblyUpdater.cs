/*
 * Rebuilds the assemblies of framed-part hosts taken from the active UI document. The hosts are
 * sorted by level and id and the selection is cleared, then each assembly is updated in turn by
 * its own PartAssemblyUpdater. All updaters share one configuration system, and the loop runs
 * under a cancellable progress window. A failure in one assembly is swallowed so the loop moves
 * on, and the error report is shown once at the end. Each update saves FramedPart metadata,
 * renames the assembly from its main host, leaves parts untouched and reconciles membership by
 * comparing the wanted members with the current ones.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using Ac.ProgressBar;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.GeometryAnalyzer;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.ApplicationServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts
{
    public class PartAssemblyUpdater:FrameAssemblyUpdater
    {
        public PartAssemblyUpdater(MultiHostAssemblyInstanceInfo assemblyWithFrames, UIApplication uiApp, FrameAssemblyConfigurationSystem assemblyConfigurationSystem):base(assemblyWithFrames,uiApp,assemblyConfigurationSystem)
        {
        }

        /// <summary>
        /// If gathering, sorting or clearing throws, the list keeps whatever was last assigned
        /// (possibly null), and the overload below then simply returns Succeeded.
        /// </summary>
        public static Result UpdateAssembly(UIApplication uiApp)
        {
            List<MultiHostAssemblyInstanceInfo> assemblies = null;
            try
            {
                assemblies =FramedHostObjectSelectionManager.GetAssembliesFromHostsFramedPart(uiApp.ActiveUIDocument);
                assemblies = SortUtilities.SortByLevelAndId(assemblies);
                SelectionUtils.ClearSelection(uiApp.ActiveUIDocument);
            }
            catch
            {
                // ignore
            }

            return (UpdateAssembly(assemblies, uiApp));
        }

        /// <summary>
        /// Returns Cancelled only when the user stops the progress window; empty or null input and
        /// swallowed exceptions all end in Succeeded.
        /// </summary>
        private static Result UpdateAssembly(List<MultiHostAssemblyInstanceInfo> assemblies, UIApplication uiApp)
        {

            try
            {
                if (assemblies != null && assemblies.Count > 0)
                {
                    Progress.Show(FramingLocalizationUtils.GetString("messageUpdatingAssemblySheet"), true);
                    Progress.ShowCancelButton();
                    var i = 0;

                    AssemblyErrorLoger.Init();
                    // Built once per run and passed to every updater, so all assemblies are
                    // updated against the same configuration.
                    FrameAssemblyConfigurationSystem assemblyConfigurationSystem = new FrameAssemblyConfigurationSystem(uiApp.ActiveUIDocument.Document);

                    foreach (var assemblyMultihostInstanceInfo in assemblies)
                    {
                        // Entries without an assembly are skipped and not counted, so the status
                        // counts processed assemblies against the full list size; with three
                        // entries and the middle one null, it shows 1 of 3 and then 2 of 3.
                        if (assemblyMultihostInstanceInfo.Assembly != null)
                        {
                            Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleAssemblySheet"), ++i, assemblies.Count));
                            Progress.SetTitle(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleAssemblySheet"), i, assemblies.Count)  + ". " + string.Format(FramingLocalizationUtils.GetString("globalMessageWallMark"), assemblyMultihostInstanceInfo.Assembly.Name));

                            try
                            {
                                var updater =new PartAssemblyUpdater(assemblyMultihostInstanceInfo, uiApp, assemblyConfigurationSystem);
                                updater.Update();
                            }
                            catch
                            {
                                // ignore
                            }
                        }

                        // Checked after each assembly, so a cancel lets the current update finish;
                        // returning from inside the try still runs the finally block.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return Result.Cancelled;
                    }
                }
            }
            catch
            {
                // ignore
            }
            finally
            {
                // Runs on every exit, including cancellation, so the progress window closes and
                // collected errors are reported.
                if (Progress.IsShown)
                    Progress.Hide();
                AssemblyErrorLoger.ShowReportIfHasAnyItems();
            }

            return (Result.Succeeded);
        }

        /// <summary>
        /// Runs on every update, so the FramedPart tag and configuration data are written again
        /// even when the assembly already has them.
        /// </summary>
        protected override void SetAssemblyExtendedData(DefaultWorkShopmanager conf)
        {

            var assemblyFrameAssemblyInfo = new FrameAssemblyInfo(conf.GetConfigurationData()) { FrameAssemblyType =FrameAssemblyType.FramedPart };
            assemblyFrameAssemblyInfo.Perist(AssemblyInstance); // store even if created from scratch
        }
        protected override void UpdateAssemblyName()
        {
            UpdateAssemblyNameFramingTools(AssemblyWithFrames, AssemblyWithFrames.GetMainFramingHost().DirectFrameHost, false, FrameAssemblyType.FramedPart);
        }

        /// <summary>
        /// Empty override: this update step makes no changes to parts.
        /// </summary>
        protected override void UpdateParts()
        {
        }


        /// <summary>
        /// Builds the wanted member set from beams, their subcomponents and overlapping parts of
        /// other layers. It then compares that set with the current members and applies the
        /// additions and removals. The out list is the member snapshot taken before any change,
        /// while the return value is the wanted set.
        /// </summary>
        protected override List<Element> UpdateMembers(out List<Element> assemblyMembers)
        {
            var frameHosts = AssemblyWithFrames.GetFrameHosts();

            // need to get also family instances hosted by beams that are superComponents of any beam belonging to frame assembly
            var frameHostedAndSubcomponents =
                SubComponentsUtils.GetSuperComponents<FamilyInstance>(AllFrameBeams);


            // update objects defining framing
            var assemblyShouldContainTTheseMembers =AssemblyMembersManager.GetSubComponents<FamilyInstance>( AllFrameBeams, frameHosts, frameHostedAndSubcomponents, include_obstructingLayers: true, include_attachedFramedMembers: true);
            assemblyShouldContainTTheseMembers.AddRange(AllFrameBeams);
            // Beams were appended after the subcomponents, so duplicates are removed by Id here;
            // the overlapping parts added next are not deduplicated.
            assemblyShouldContainTTheseMembers = assemblyShouldContainTTheseMembers.DistinctByExt(x => x.Id).ToList();

            // aditional elements
            assemblyShouldContainTTheseMembers.AddRange(PartAssmeblyCreator.GetPartAssemblyPartsFromPartHost(frameHosts));

            // Read before adding or removing, so the out parameter reflects the assembly as it was
            // when the update started.
            assemblyMembers = AssemblyUtils.GetMembers(AssemblyInstance);
            List<Element> membersToRemove, membersToAdd;
            GetChanges(assemblyShouldContainTTheseMembers, assemblyMembers, out membersToRemove, out membersToAdd);

            // The filter applies only to additions; elements already in the assembly are not
            // filtered out.
            membersToAdd = FrameAssemblyUtilities.FilterOutElementsFromAssembly(membersToAdd);

            // remove any members that have flag, to not be included in assembly
            membersToRemove.AddRange(assemblyMembers.FindAll(element =>element.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE)));

            List<Element> fittingPlatesHostedByFrameDecking = new List<Element>();
            fittingPlatesHostedByFrameDecking = AssemblyMembersManager.GetAdditonalElementsForFrameAssembly(frameHosts, fittingPlatesHostedByFrameDecking, assemblyShouldContainTTheseMembers,false);
            // Fitting plates are protected from removal even when they are not in the wanted set,
            // unless their exclude flag is true; a plate already in the assembly but missing from
            // the wanted set stays in it.
            membersToRemove.RemoveAll(toRemove => fittingPlatesHostedByFrameDecking.Any(plate => plate.Id == toRemove.Id) && !toRemove.GetParameterValueAsBooleanNotNullableInstanceOrType(GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE));

            // C# lambdas cannot capture an out parameter, so a local copy is used inside the
            // lambda below.
            var assemblyMembersOutParameterInLambdaHack = assemblyMembers;
            // Only plates that are not already members are added, so existing plates are not added
            // twice.
            membersToAdd.AddRange(
                    fittingPlatesHostedByFrameDecking.FindAll(hostedByFrameH => assemblyMembersOutParameterInLambdaHack.All(assMember => assMember.Id !=
                                                                                                                                       hostedByFrameH.Id)));

            /// members to add
            AssemblyUtils.AddMembers(ref AssemblyInstance, membersToAdd);

            /// members to remove
            AssemblyUtils.RemoveMembers(ref AssemblyInstance, membersToRemove);

            // Regenerate document!
            DocumentRefreshUtils.RegenerateDocument(AssemblyInstance.Document);
            return assemblyShouldContainTTheseMembers;
        }

    }
}
