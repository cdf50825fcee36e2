/*
 * Decides which template elements to copy into a project under a chosen collision policy. Template
 * and project elements are each split into families and other elements. For every project item
 * whose name matches a template item, the policy may rename or delete it inside its own
 * transaction, which also removes it from the project list. After regeneration, the names still
 * present in the project are collected: the family symbols of the remaining families plus the
 * remaining other elements. Template items whose names appear among them are dropped from the copy
 * list, and an exception in ApplyCopyOptions yields an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.FamilyUtils;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using ZenveFen.Revit.WPFStyles.Base;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.CopyStandarts
{
    public class CopyOptionsAtFamilyLevel : ICopyOptions
    {
        #region Variables
        private CopyElementsBetweenProjectOptions _copyOption;
        private Document _projectDoc;
        #endregion
        #region Constructors
        public CopyOptionsAtFamilyLevel(CopyElementsBetweenProjectOptions copyOption, Document projectDoc)
        {
            _copyOption = copyOption;
            _projectDoc = projectDoc;
        }

        #endregion


        /// <summary>
        /// With RenameExisting, a template family "Beam" meeting a project family "Beam" gets
        /// through: the project one becomes "Beam renamed" and leaves the project list, so no
        /// project name blocks it. With None, nothing is renamed or deleted, and template families
        /// are not offered at all.
        /// </summary>
        public List<Element> ApplyCopyOptions<T>(List<T> templateElements
                                                          , List<T> projectElements) where T: Element
        {
            List<Element> elementToCopy = new List<Element>();
            try
            {
                List<Element> otherElementsTempalte = null;
                List<Element> otherElementsProject = null;
                // ExtractFamilies returns the families and puts the remaining elements in the out
                // list. DistinctByExt keeps one entry per family Id, so a family reached through
                // several inputs is handled once.
                var templateFamilies = FamilyUtilities.ExtractFamilies(templateElements, out otherElementsTempalte).DistinctByExt(x => x.Id).ToList();
                var projectFamilies = FamilyUtilities.ExtractFamilies(projectElements, out otherElementsProject).DistinctByExt(x => x.Id).ToList();

                // Both calls remove colliding items from the very lists read below, so renamed or
                // deleted items no longer count as existing project names.
                ApplyCopyOption(projectFamilies, templateFamilies);
                ApplyCopyOption(otherElementsProject, otherElementsTempalte);

                // Regenerating after the renames and deletions lets the symbol lookups below run
                // against the updated project.
                DocumentRefreshUtils.RegenerateDocument(_projectDoc);

                List<Element> allFamily = new List<Element>();

                List<Element> fromTemplate = new List<Element>();
                foreach (var family in projectFamilies)
                {
                    try
                    {
                        // Each remaining family's symbol ids are resolved in the project document;
                        // ids that resolve to null are dropped, and a family whose lookup throws
                        // is skipped.
                        allFamily.AddRange(family.GetFamilySymbolIds().ToList().Select(x => GetProjectElement<T>(x)).Where(x => x != null).ToList());
                    }
                    catch
                    {

                    }
                }
                allFamily.AddRange(otherElementsProject);

                // Template families themselves are added only when the policy is not None; the
                // passed template elements are added in every case.
                if (_copyOption != CopyElementsBetweenProjectOptions.None)
                {    
                    fromTemplate.AddRange(templateFamilies);
                }
                fromTemplate.AddRange(templateElements);

                // The final list drops any template item whose name equals a name already in the
                // project.
                elementToCopy = FilterOutExistingNamesInCurrentProject<Element>(fromTemplate, allFamily);

            }
            catch
            {

            }
            return elementToCopy;
        }


    

        private void ApplyCopyOption<T>(List<T> projectElements, List<T> templateElements) where T : Element
        {
            // A colliding project item named "Beam" becomes "Beam renamed"; if a remaining project
            // item already has that name, "1" is appended until the name is unique, giving "Beam
            // renamed1", then "Beam renamed11". Uniqueness is checked only against the
            // non-colliding items, because the colliding ones were just removed. A rename that
            // throws is skipped, and the others still commit.
            if (_copyOption == CopyElementsBetweenProjectOptions.RenameExisting)
            {
                var common = projectElements.Where(x => templateElements.Any(y => y.Name == x.Name)).ToList();
                if (common.Any())
                {
                    projectElements.RemoveAll(x => templateElements.Any(y => y.Name == x.Name));

                    using (Transaction tr = new Transaction(_projectDoc))
                    {
                        tr.Start("Rename");
                        foreach (var family in common)
                        {
                            try
                            {
                                string newName = family.Name + " renamed";
                                while (projectElements.Any(x => x.Name == newName))
                                {
                                    newName += "1";
                                }
                                family.Name = newName;
                            }
                            catch
                            {

                            }
                        }
                        tr.Commit();
                    }
                  
                }
            }

            // All colliding items are deleted in one transaction; a failure stops the remaining
            // deletions, but the transaction still commits whatever was deleted before it.
            if (_copyOption == CopyElementsBetweenProjectOptions.DeleteExisting)
            {
                var common = projectElements.Where(x => templateElements.Any(y => y.Name == x.Name)).ToList();
                if (common.Any())
                {
                    projectElements.RemoveAll(x => templateElements.Any(y => y.Name == x.Name));

                    using (Transaction tr = new Transaction(_projectDoc))
                    {
                        tr.Start("Delete");
                        try
                        {
                            for (int i = 0; i < common.Count; i++)
                            {
                                DocumentUtils.DeleteElement(_projectDoc, common[i]);
                            }
                        }
                        catch
                        {
 
                        }
                        tr.Commit();
                    }
                }
            }
        }



        /// <summary>
        /// Name matching is exact and case-sensitive, and template items sharing a name are all
        /// kept when that name is absent from the project. If the comparison throws, the template
        /// list is returned unfiltered.
        /// </summary>
        public static List<T> FilterOutExistingNamesInCurrentProject<T>(List<T> fromTemplate, List<T> toDocument) where T: Element
        {
 
            try
            {
                return fromTemplate.FindAll(x => !toDocument.Any(y => y.Name == x.Name));
            }
            catch
            {
 
            }
            return fromTemplate;
        }

        /// <summary>
        /// Looks the id up in the project document held by this instance.
        /// </summary>
        private Element GetProjectElement<T>(ElementId x) where T: Element
        {
            return CollectorUtils.GetElement(_projectDoc, x);
        }
    }
}
