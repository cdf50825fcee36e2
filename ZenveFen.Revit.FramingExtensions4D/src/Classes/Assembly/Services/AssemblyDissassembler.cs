/*
 * Disassembles assemblies, either chosen by the user or passed in. For each assembly it first
 * collects member family instances of the I_Gravity_Center or M_Gravity_Center families. It then
 * clears the creation and SDC parameters and zeroes the mass parameters, and purges the assembly's
 * detail views. After that it disassembles the assembly and deletes the collected gravity-center
 * instances. The instance and static DisassembleAssemblies run identical steps; they differ only
 * in where the Document comes from. The transaction constructor commits a running transaction,
 * attaches a failures preprocessor and starts the transaction again.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.SelectionFilter;
using Ac.Mui;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Services
{
    public class AssemblyDissassembler
    {
        private readonly UIDocument _uiDoc;

        public AssemblyDissassembler(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Any exception here is swallowed, so the transaction may be left committed but not
        /// restarted.
        /// </summary>
        public AssemblyDissassembler(UIDocument uiDoc, Transaction transaction)
        {
            _uiDoc = uiDoc;
            try
            {
                if (TransactionUtilities.GetStatus(transaction) == TransactionStatus.Started)
                {
                    transaction.Commit();
                }

                SetAssemblyDisassembleTransactionPreprocessor(ref transaction);
                transaction.Start();

            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates an AssemblyDisassembleFailuresPreprocessor, applies it to the transaction and
        /// returns it to the caller.
        /// </summary>
        public static IFailuresPreprocessor SetAssemblyDisassembleTransactionPreprocessor(ref Transaction tr)
        {
            IFailuresPreprocessor failurePreprocessor = new AssemblyDisassembleFailuresPreprocessor();
            FailureHandlingUtilities.SetFailureHandling(ref tr, failurePreprocessor);

            return failurePreprocessor;
        }

        public Result PrompToDisassembleAnyAssembly()
        {
            try
            {
                // Uses the current selection or prompts, limited to the assemblies category.
                var selectedElements = _uiDoc.GetSelectedElementsOrPrompt(
                    new ZenveFen.ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[] { BuiltInCategory.OST_Assemblies }, false, null),
                    Localization.GetString("messageSelectAssemblyToDisassemble"));

                // Cast throws for any element that is not an AssemblyInstance; the catch below
                // then turns that into Cancelled.
                var selectdAssemblies = selectedElements.Cast<AssemblyInstance>().ToList();

                // The selection is cleared before disassembly, even when nothing usable was
                // picked.
                _uiDoc.ClearSelection();

                if (selectdAssemblies.Any())
                {
                    return DisassembleAssemblies(selectdAssemblies);
                }

            }
            catch
            {
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Null or empty input returns Cancelled; otherwise every assembly is processed and
        /// Succeeded is returned.
        /// </summary>
        public Result DisassembleAssemblies(List<AssemblyInstance> assemblies)
        {
            if (assemblies != null && assemblies.Count > 0)
            {
                foreach (AssemblyInstance ai in assemblies)
                {
                    // Starts empty, so a failure in the family lookup below means no
                    // gravity-center instance is deleted.
                    List<Element> elementsToDelete = new List<Element>();
                    var assemblyMembers = ai.GetAllAssemblyElements();


                    try
                    {
                        elementsToDelete = assemblyMembers.FindAll(x => x is FamilyInstance && (((FamilyInstance)x).Symbol.Family.Name == "I_Gravity_Center" || ((FamilyInstance)x).Symbol.Family.Name == "M_Gravity_Center")).ToList();

                    }
                    catch
                    {
                    }
                    try
                    {
                        // First throws on an empty member list, and one failing parameter set
                        // stops the remaining resets for this assembly; both are swallowed. Only
                        // the first member gets ASSEMBLY_CREATED and SDC cleared, while the mass
                        // parameters are zeroed on every member.
                        var mem = assemblyMembers.First();
                        mem.SetParameterValue(GLOBAL_SETTINGS.ASSEMBLY_CREATED, "");
                        mem.SetParameterValue(GLOBAL_SETTINGS.SDC, "");
                        mem.SetParameterValue("Assembly Mass", 0);
                        mem.SetParameterValue("Framing Member Mass", 0);


                        assemblyMembers.ForEach(x => x.SetParameterValue("Assembly Mass", 0));
                        assemblyMembers.ForEach(x => x.SetParameterValue("Element Mass", 0));
                        assemblyMembers.ForEach(x => x.SetParameterValue("Framing Member Mass", 0));


                    }
                    catch
                    {
                    }


                    //remove all views 



                    var purger = new DetailViewMakeshiftAssemblyPurger(_uiDoc.Document);
                    // The assembly's views are purged while the assembly still exists, before
                    // Disassemble.
                    purger.PurgeFreeViewsOfHostAndOtherViewsWithoutHost(ai);


                    ai.Disassemble();
                    // The gravity-center instances are deleted only after Disassemble has removed
                    // them from the assembly.
                    elementsToDelete.DeleteElements(_uiDoc.Document);
                }
                return Result.Succeeded;
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Takes the Document explicitly and does not touch any UI selection.
        /// </summary>
        public static Result DisassembleAssemblies(List<AssemblyInstance> assemblies,Document doc)
        {
            if (assemblies != null && assemblies.Count > 0)
            {
                foreach (AssemblyInstance ai in assemblies)
                {
                    List<Element> elementsToDelete = new List<Element>();
                    var assemblyMembers = ai.GetAllAssemblyElements();


                    try
                    {
                        elementsToDelete = assemblyMembers.FindAll(x => x is FamilyInstance && (((FamilyInstance)x).Symbol.Family.Name == "I_Gravity_Center" || ((FamilyInstance)x).Symbol.Family.Name == "M_Gravity_Center")).ToList();

                    }
                    catch
                    {
                    }
                    try
                    {
                        var mem = assemblyMembers.First();
                        mem.SetParameterValue(GLOBAL_SETTINGS.ASSEMBLY_CREATED, "");
                        mem.SetParameterValue(GLOBAL_SETTINGS.SDC, "");
                        mem.SetParameterValue("Assembly Mass", 0);
                        mem.SetParameterValue("Framing Member Mass", 0);


                        assemblyMembers.ForEach(x => x.SetParameterValue("Assembly Mass", 0));
                        assemblyMembers.ForEach(x => x.SetParameterValue("Element Mass", 0));
                        assemblyMembers.ForEach(x => x.SetParameterValue("Framing Member Mass", 0));


                    }
                    catch
                    {
                    }


                    //remove all views 



                    var purger = new DetailViewMakeshiftAssemblyPurger(doc);
                    purger.PurgeFreeViewsOfHostAndOtherViewsWithoutHost(ai);


                    ai.Disassemble();
                    elementsToDelete.DeleteElements(doc);
                }
                return Result.Succeeded;
            }
            return Result.Cancelled;
        }
    }
}
