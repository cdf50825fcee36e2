/*
 * Copies standard content from a template document into a project document: head families,
 * schedules, legends with their view-specific elements, section head and callout tag types, detail
 * and section view family types, title block families and tag families. CopyStandart runs these
 * steps in a fixed order, opening the template first and closing it without saving at the end. The
 * steps share the template and project documents, the copy options and the list of template ids
 * already copied, which CopyStandart must set before any helper runs. Tag and view types are
 * duplicated while some of their references are cleared inside a template transaction that is then
 * rolled back; the project copies are afterwards rewired by matching names against project types.
 * Most steps catch and discard exceptions, so a failing step yields an empty result and the
 * sequence moves on.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.CopyStandarts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Ac.Mui;
    using Ac.ProgressBar;
    using ZenveFen.CollectionExtensions;
    using ZenveFen.ElementExtentions;
    using ZenveFen.ElementUtils;
    using ZenveFen.ElementUtils.FamilyUtils;
    using ZenveFen.Revit.Extentions.Utilities;
    using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
    using ZenveFen.Utilities;
    using Autodesk.Revit.DB;

    using View = Autodesk.Revit.DB.View;

    public class CopyStandartsFromTemplate
    {
        /// <summary>
        /// Category and parameter ids are cast from raw integer values; the rest of the class uses
        /// them only through these names.
        /// </summary>
        private const BuiltInCategory SectionHeadsCategory
            = (BuiltInCategory)(-2000400);

        private const BuiltInCategory AdditionalHeadAndTailCategory
            = (BuiltInCategory)(-2006020);

        private const BuiltInCategory ExcludedViewSpecificCategory
            = (BuiltInCategory)(-2000055);

        private const BuiltInParameter SectionTagParameter
            = (BuiltInParameter)(-1008205);

        private const BuiltInParameter CalloutTagParameter
            = (BuiltInParameter)(-1008206);

        private const BuiltInParameter SectionHeadParameter
            = (BuiltInParameter)(-1006600);

        private const BuiltInParameter SectionTailParameter
            = (BuiltInParameter)(-1006608);

        private const BuiltInParameter SectionTagDisplayParameter
            = (BuiltInParameter)(-1006615);

        private const BuiltInParameter CalloutHeadParameter
            = (BuiltInParameter)(-1008200);

        private const BuiltInParameter CalloutTagSettingParameter
            = (BuiltInParameter)(-1008201);

        /// <summary>
        /// Opened in CopyStandart and closed without saving at its end; every Get*ToCopy helper and
        /// every duplication step reads from it.
        /// </summary>
        private Document _templateDocument;
        /// <summary>
        /// Target of every copy and of every parameter fix; set at the start of CopyStandart.
        /// </summary>
        private Document _projectDoc;
        /// <summary>
        /// Template element ids already sent to the project, shared by document-level and
        /// view-level duplication so that no id is copied twice during the life of this instance.
        /// </summary>
        private List<ElementId> _alreadyCopied = new List<ElementId>();
        private CopyElementsBetweenProjectOptions _copyOption;
        /// <summary>
        /// Decides which template elements count as missing from the project;
        /// FilterOutAlreadyInProject depends on it, so it must be built before any Get*ToCopy call.
        /// </summary>
        private ICopyOptions _copyOptions;

        /// <summary>
        /// Runs the whole copy under a progress window with the given caption, writing into
        /// projectDoc; any exception is swallowed, and the user sees a warning only for a missing
        /// template or a template that is the current document.
        /// </summary>
        public void CopyStandart(Document projectDoc, string progressCaption)
        {
            _projectDoc = projectDoc;
            try
            {
                // A null, empty or whitespace path means no template is configured and nothing is
                // copied.
                string templateFilePath = ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists();
                // result doubles as the "no template" flag: here it is true for a blank path, and
                // later it is reassigned to whether opening the template failed.
                bool result = string.IsNullOrWhiteSpace(templateFilePath);
                if (!result)
                {
                    bool sameDocs = false;
                    // The progress window is shown before the template is opened, and the finally
                    // block hides it even when a step throws.
                    Progress.Show(progressCaption, true);
                    try
                    {
                        _copyOption
                            = CopyElementsBetweenProjectOptions
                                .DoNotOverwriteExisting;

                        _copyOptions
                            = new CopyOptionsAtFamilyLevel(
                                _copyOption, _projectDoc);

                        _templateDocument
                            = DocumentUtils
                                .OpenDocument(projectDoc.Application,
                                    templateFilePath);

                        // When the template is the project itself, every copy step is skipped and
                        // a warning follows once the progress window is hidden.
                        sameDocs
                            = DocumentUtils.IsDocumentsEqual(
                                projectDoc, _templateDocument);

                        result
                            = _templateDocument == null;

                        if (_templateDocument != null && !sameDocs)
                        {
                            bool copyLegend = true;

                            // Callout head and section head families are loaded first, so that
                            // FixSectionTag and FixCalloutTag can later find project head and tail
                            // types with the same names as the template ones.
                            LoadFamilyOverwriteExisting(
                                BuiltInCategory.OST_CalloutHeads);
                            LoadFamilyOverwriteExisting(
                                SectionHeadsCategory);

                            // Schedules go first, followed by a regeneration so that the project
                            // reflects them before the legends are duplicated.
                            DuplicateElementsAcrossDocuments(
                                GetSchedulesToCopy());

                            DocumentRefreshUtils.RegenerateDocument(_projectDoc);

                            // Maps each copied template legend id to its new project legend id.
                            var dublicateLegendMap
                                = DuplicateElementsAcrossDocuments(
                                    GetLegendsToCopy());
                            // View-specific content is copied only when at least one legend was
                            // duplicated, because the map supplies the source and target view
                            // pairs.
                            if (dublicateLegendMap != null
                                && dublicateLegendMap.Count > 0)
                            {
                                DocumentRefreshUtils.RegenerateDocument(_projectDoc);
                                DuplicateElementsAcrossViewsDocuments(
                                    dublicateLegendMap);
                            }

                            DocumentRefreshUtils.RegenerateDocument(_projectDoc);
                            var dublicateCalloutMap
                                = new Dictionary<ElementId, ElementId>();
                            Dictionary<ElementId, ElementId>
                                sectionCalloutMap;
                            if (copyLegend)
                            {
                                // Section head and callout tag types are duplicated before the
                                // view family types, so that the copied view types can be pointed
                                // at them afterwards.
                                var sectionHeadMap
                                    = CopySectionHeads();
                                dublicateCalloutMap
                                    = CopySectionCallouts();

                                // Adds project head types that match template head types by family
                                // and type name to the duplication map.
                                GetFillSectionHeadTypesMapping(
                                    sectionHeadMap);
                                DocumentRefreshUtils.RegenerateDocument(_projectDoc);
                            }

                            // View family types arrive with their section and callout tag
                            // references cleared; the returned map links template type ids to the
                            // new project ids.
                            sectionCalloutMap = CopySectionTypes();

                            // Extends the map with project view types that already matched
                            // template types by name, so that those types are rewired as well.
                            GetFillSectionViewTypesMapping(
                                sectionCalloutMap);

                            // Sets tag, head, tail and display parameters on the project types
                            // from the template values, using the callout map built above.
                            FixSectionViewTagParameters(
                                sectionCalloutMap, dublicateCalloutMap);

                            // Copy standard project items:
                            LoadFamilyOverwriteExisting
                                (_templateDocument
                                .GetTitleBlocksFamilySymbols());
                            // Families of every tag type in the template are loaded as well, after
                            // the view-related work is done.
                            LoadFamilyOverwriteExisting
                                (GetAllTagTypes(_templateDocument));

                            // The template is closed without saving, so the edits made inside
                            // rolled-back transactions never reach the template file.
                            _templateDocument.Close(false);
                        }
                    }
                    finally
                    {
                        if (Progress.IsShown)
                        { Progress.Hide(true); }
                    }
                    if (sameDocs)
                    {
                        MessageBoxUtilities.ShowMessage(Localization
                            .GetString(
                            "messageTemplateDocumentIsEqualToCurrentDocument"),
                                                        MessageBoxIcon
                                                            .Exclamation,
                                                        true,
                                                        false);
                    }
                }
                // Reached with result true when the path was blank or the template could not be
                // opened.
                if (result)
                {
                    MessageBoxUtilities.ShowMessage(
                        Localization.GetString(
                            "messageNoTemplateDocumentDefined"),
                        MessageBoxIcon.Exclamation, true, false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the section and callout tag references on every template detail and section view
        /// type inside a template transaction, duplicates the view types that the copy options
        /// select into the project, then rolls the template back. The returned map links template
        /// ids to project ids; on an exception the disposed transaction is discarded and an empty
        /// map is returned.
        /// </summary>
        private Dictionary<ElementId, ElementId> CopySectionTypes()
        {
            List<ViewFamilyType> projectViewSectionTypes
                = _templateDocument.GetAllViewTypesDetailAndSection(false);
            using (Transaction transaction
                = new Transaction(_templateDocument,
                                  "Fix Callout/Section Tags"))
            {
                transaction.Start();
                try
                {
                    foreach (var currentHead in projectViewSectionTypes)
                    {
                        currentHead
                            .SetParameterValue(SectionTagParameter,
                                ElementId.InvalidElementId);
                        currentHead
                            .SetParameterValue(CalloutTagParameter,
                                ElementId.InvalidElementId);
                    }
                    // Regenerating applies the cleared values before the duplication reads the
                    // types.
                    DocumentRefreshUtils.RegenerateDocument(_templateDocument);

                    Dictionary<ElementId, ElementId> dublicated
                        = DuplicateElementsAcrossDocuments(
                            GetSectionViewTypesToCopy());

                    // The rollback restores the template's tag references, while the project
                    // copies keep the cleared values until FixSectionViewTagParameters sets them.
                    transaction.RollBack();
                    return dublicated;
                }
                catch
                {
                }
            }

            return new Dictionary<ElementId, ElementId>();
        }

        /// <summary>
        /// Adds template-head-id to project-head-id pairs to the given map by comparing
        /// family-and-type names. An entry is added only when its key is absent, so pairs from
        /// duplication win. A project type with no template match is keyed by InvalidElementId.
        /// Example: with the map holding {T5→P9}, a project head matching T5 is skipped; an
        /// unmatched project head P13 is added under InvalidElementId only if no unmatched type was
        /// added before it.
        /// </summary>
        private void GetFillSectionHeadTypesMapping(
            Dictionary<ElementId, ElementId> sectionViewCopyMap)
        {
            try
            {
                var templateSectionHead
                    = _templateDocument.GetAllSectionHeadTypes()
                        .Select(x
                            => new
                            {
                                Element = x,
                                FamilyAndType = x.GetFamilyAndTypeNameFromParameter()
                            })
                        .ToList();
                var projectSectionHead
                    = _projectDoc.GetAllSectionHeadTypes()
                        .Select(x
                            => new
                            {
                                Element = x,
                                FamilyAndType = x.GetFamilyAndTypeNameFromParameter()
                            })
                        .ToList();

                foreach (var currentProjectType in projectSectionHead)
                {
                    // Find returns the first template entry whose family-and-type value equals the
                    // project one, so duplicate names in the template resolve to the earliest in
                    // list order.
                    var matchTemplateType
                        = templateSectionHead.Find(x
                            => x.FamilyAndType
                                == currentProjectType
                                    .FamilyAndType);
                    ElementId matchTemplateTypeId
                        = ElementId.InvalidElementId;

                    if (matchTemplateType != null)
                    {
                        matchTemplateTypeId
                            = matchTemplateType.Element.Id;
                    }

                    if (!sectionViewCopyMap.ContainsKey(
                        matchTemplateTypeId))
                    {
                        sectionViewCopyMap
                            .Add(matchTemplateTypeId,
                                currentProjectType.Element.Id);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Works the same way as the head-type mapping, but over callout tag elements gathered by
        /// GetCalloutTypes from each document's view family types.
        /// </summary>
        private void GetFillSectionCalloutTypesMapping(Dictionary<ElementId, ElementId> sectionViewCopyMap)
        {
            try
            {
                var templateSectionHead =
                    GetCalloutTypes(_templateDocument)
                        .Select(x
                            => new
                            {
                                Element = x,
                                FamilyAndType = x.GetFamilyAndTypeNameFromParameter()
                            })
                        .ToList();
                var projectSectionHead
                    = GetCalloutTypes(_projectDoc)
                        .Select(x
                            => new
                            {
                                Element = x,
                                FamilyAndType = x.GetFamilyAndTypeNameFromParameter()
                            })
                        .ToList();

                foreach (var currentProjectType in projectSectionHead)
                {
                    var matchTemplateType
                        = templateSectionHead.Find(x => x.FamilyAndType
                                                        == currentProjectType
                                                            .FamilyAndType);
                    ElementId matchTemplateTypeId
                        = ElementId.InvalidElementId;

                    if (matchTemplateType != null)
                    {
                        matchTemplateTypeId
                            = matchTemplateType.Element.Id;
                    }

                    if (!sectionViewCopyMap.ContainsKey(
                        matchTemplateTypeId))
                    {
                        sectionViewCopyMap.Add(matchTemplateTypeId,
                            currentProjectType.Element.Id);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Collects the callout tag elements that detail and section view types in doc point to
        /// through CalloutTagParameter. Example: three view types referencing ids 10, 10 and none
        /// give one element for id 10. Types with no reference are skipped, as are ids that do not
        /// resolve and repeated ids. Any exception returns whatever was gathered so far.
        /// </summary>
        private List<Element> GetCalloutTypes(Document doc)
        {
            List<Element> detailSymbols = new List<Element>();

            try
            {
                List<ViewFamilyType> projectViewDetailTypes
                    = doc.GetAllViewTypesDetailAndSection(false);

                foreach (var currentTypes in projectViewDetailTypes)
                {
                    var currentDetailSymbolId
                        = currentTypes
                            .GetParameterValueAsElementId(
                                CalloutTagParameter);

                    if (currentDetailSymbolId
                        != ElementId.InvalidElementId)
                    {
                        var currentDetailSymbol = CollectorUtils
                            .GetElement(doc, currentDetailSymbolId);
                        detailSymbols.Add(currentDetailSymbol);
                    }
                }

                // Drops ids that did not resolve to an element, then keeps the first element for
                // each id.
                detailSymbols
                    = detailSymbols.Where(x => x != null)
                        .DistinctByExt(x => x.Id).ToList();
            }
            catch
            {
            }

            return detailSymbols;
        }

        /// <summary>
        /// Pairs template detail and section view types with project view types by family-and-type
        /// name, following the same add-if-key-absent rule as the head-type mapping.
        /// </summary>
        private void GetFillSectionViewTypesMapping(Dictionary<ElementId, ElementId> sectionViewCopyMap)
        {
            try
            {
                var templateSectionType =
                    _templateDocument.GetAllViewTypesDetailAndSection(false)
                        .Select(x
                            => new
                            {
                                Element = x,
                                FamilyAndType = x.GetFamilyAndTypeNameFromParameter()
                            })
                        .ToList();
                var projectSectionType =
                    _projectDoc.GetAllViewTypesDetailAndSection(false)
                        .Select(x
                            => new
                            {
                                Element = x,
                                FamilyAndType = x.GetFamilyAndTypeNameFromParameter()
                            })
                        .ToList();

                foreach (var currentProjectType in projectSectionType)
                {
                    var matchTemplateType
                        = templateSectionType.Find(x
                            => x.FamilyAndType
                                == currentProjectType
                                    .FamilyAndType);
                    ElementId matchTemplateTypeId
                        = ElementId.InvalidElementId;

                    if (matchTemplateType != null)
                    {
                        matchTemplateTypeId
                            = matchTemplateType.Element.Id;
                    }

                    if (!sectionViewCopyMap.ContainsKey(
                        matchTemplateTypeId))
                    {
                        sectionViewCopyMap.Add(
                            matchTemplateTypeId,
                            currentProjectType.Element.Id);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Renames every family of the given category in the project, each in its own transaction;
        /// a failed rename is swallowed, but that transaction is still committed.
        /// </summary>
        private void RenameFamiliesOfCategory(
            BuiltInCategory bic)
        {
            try
            {
                var familiesToRename = GetAllTypesOfCategory(
                    _projectDoc, bic);

                var familyOfTypes
                    = FamilyUtilities
                        .ExtractUniqueFamilies(familiesToRename);

                foreach (var currentFamily in familyOfTypes)
                {
                    using (Transaction transaction
                        = new Transaction(_projectDoc))
                    {
                        transaction.Start("Rename");
                        try
                        {
                            // Example: "Head" becomes "Head renamed"; if that name is taken, it
                            // becomes "Head renamed1", then "Head renamed11", appending a 1 until
                            // no family in the list has the name.
                            string newName
                                = currentFamily.Name + " renamed";
                            // Uniqueness is checked only against the families gathered for this
                            // category, not against all families in the project.
                            while (familyOfTypes.Any(
                                x => x.Name == newName))
                            {
                                newName += "1";
                            }
                            currentFamily.Name = newName;
                        }
                        catch
                        {
                        }

                        transaction.Commit();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Takes the template's element types of the category and loads their families into the
        /// project.
        /// </summary>
        private void LoadFamilyOverwriteExisting(
            BuiltInCategory builtInCategory)
        {
            var familiesToRename = GetAllTypesOfCategory(
                _templateDocument, builtInCategory);

            LoadFamilyOverwriteExisting(familiesToRename);
        }

        /// <summary>
        /// Reduces the types to their distinct families, then loads each family from its own
        /// document into the project one at a time; a list with no families does nothing.
        /// </summary>
        private void LoadFamilyOverwriteExisting<T>(List<T> types)
            where T : Element
        {
            try
            {
                var families
                    = FamilyUtilities.ExtractUniqueFamilies(types);

                if (families.Any())
                {
                    using (Transaction transaction
                        = new Transaction(
                            _projectDoc, "Load Family"))
                    {
                        foreach (Family currentFamily in families)
                        {
                            currentFamily
                                .LoadFamilyToOtherDocument(_projectDoc);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the tag parameters of the project view types first, then, for each
        /// template-to-project pair, sets head, tail and display values on the project's section
        /// and callout tag types.
        /// </summary>
        private void FixSectionViewTagParameters(
            Dictionary<ElementId, ElementId> sectionViewCopyMap,
            Dictionary<ElementId, ElementId> sectionCalloutTypesMap)
        {
            try
            {
                FixSectionViewTagParametersaa(sectionViewCopyMap,
                    sectionCalloutTypesMap);

                using (Transaction transaction = new Transaction(
                    _projectDoc,
                    "Set section view head/tail parameters"))
                {
                    transaction.Start();

                    // Candidate head and tail types are collected from three project categories in
                    // this order, and name lookups in FixSectionTag and FixCalloutTag take the
                    // first match in this order.
                    var headsAndTails
                        = GetAllTypesOfCategory(_projectDoc,
                            BuiltInCategory.OST_CalloutHeads);

                    headsAndTails
                        .AddRange(
                            GetAllTypesOfCategory(_projectDoc,
                                SectionHeadsCategory));

                    headsAndTails
                        .AddRange(
                            GetAllTypesOfCategory(_projectDoc,
                                AdditionalHeadAndTailCategory));

                    foreach (var currentProjectViewTypeId
                        in sectionViewCopyMap)
                    {
                        var templateTypeId = currentProjectViewTypeId.Key;
                        var projectTypeId = currentProjectViewTypeId.Value;

                        var templateProjectType
                            = CollectorUtils
                                .GetElement(_templateDocument, templateTypeId);

                        var currentProjectType
                            = CollectorUtils.GetElement(_projectDoc, projectTypeId);

                        // Pairs whose ids do not resolve in their own document are skipped,
                        // including any entry keyed by InvalidElementId.
                        if (templateProjectType != null
                            && currentProjectType != null)
                        {
                            FixSectionTag(templateProjectType,
                                currentProjectType, headsAndTails);

                            FixCalloutTag(templateProjectType,
                                currentProjectType, headsAndTails);
                        }
                    }
                    transaction.Commit();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Points each project view type's section tag and callout tag at the project counterparts
        /// of the template's tags. A missing template tag clears the project value; a template tag
        /// with no mapping leaves the project value unchanged.
        /// </summary>
        private void FixSectionViewTagParametersaa(
            Dictionary<ElementId, ElementId> sectionViewCopyMap,
            Dictionary<ElementId, ElementId> sectionCalloutTypesMap)
        {
            try
            {
                var sectionHeadMap
                    = new Dictionary<ElementId, ElementId>();
                // The head map is rebuilt here from name matches alone, independent of the map
                // returned by CopySectionHeads.
                GetFillSectionHeadTypesMapping(sectionHeadMap);
                // The caller's callout map, which holds the CopySectionCallouts results, is
                // extended with name matches before lookups begin.
                GetFillSectionCalloutTypesMapping(sectionCalloutTypesMap);
                using (Transaction transaction
                    = new Transaction(_projectDoc,
                        "Set section view head/tail parameters"))
                {
                    transaction.Start();

                    foreach (var currentProjectViewTypeId
                        in sectionViewCopyMap)
                    {
                        var templateTypeId
                            = currentProjectViewTypeId.Key;
                        var projectTypeId
                            = currentProjectViewTypeId.Value;

                        var templateProjectType
                            = CollectorUtils
                                .GetElement(_templateDocument, templateTypeId);

                        var currentProjectType
                            = CollectorUtils.GetElement(_projectDoc, projectTypeId);

                        if (templateProjectType != null
                            && currentProjectType != null)
                        {
                            var templateHeadId =
                                templateProjectType
                                    .GetParameterValueAsElementId(
                                        SectionTagParameter);

                            // The three cases: the template has no tag, so the project tag is
                            // cleared; the tag is mapped, so the mapped project id is used;
                            // otherwise nothing is written.
                            if (templateHeadId
                                == ElementId.InvalidElementId)
                            {
                                currentProjectType
                                    .SetParameterValue(
                                        SectionTagParameter,
                                        ElementId.InvalidElementId);
                            }
                            else if (sectionHeadMap
                                .ContainsKey(templateHeadId))
                            {
                                currentProjectType
                                    .SetParameterValue(
                                        SectionTagParameter,
                                        sectionHeadMap[templateHeadId]);
                            }

                            var templateCalloutId =
                                templateProjectType
                                    .GetParameterValueAsElementId(
                                        CalloutTagParameter);

                            if (templateCalloutId
                                == ElementId.InvalidElementId)
                            {
                                currentProjectType
                                    .SetParameterValue(
                                        CalloutTagParameter,
                                        ElementId.InvalidElementId);
                            }
                            else if (sectionCalloutTypesMap
                                .ContainsKey(templateCalloutId))
                            {
                                currentProjectType
                                    .SetParameterValue(
                                        CalloutTagParameter,
                                        sectionCalloutTypesMap[templateCalloutId]);
                            }
                        }
                    }
                    transaction.Commit();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the section tag type of the template view type and of the project view type. It
        /// then gives the project tag the head and tail types whose names equal those of the
        /// template tag's head and tail, and copies the tag display value across. Nothing changes
        /// when the template view type has no section tag or either tag fails to resolve.
        /// </summary>
        private void FixSectionTag(Element templateViewSection, Element projectViewSection, List<Element> headAndTailTypes)
        {
            var templateHeadOfSection =
                templateViewSection
                    .GetParameterValueAsElementId(
                        SectionTagParameter);

            if (templateHeadOfSection
                != ElementId.InvalidElementId)
            {
                var currentViewSection =
                    CollectorUtils.GetElement(_projectDoc,
                        projectViewSection
                            .GetParameterValueAsElementId(
                                SectionTagParameter));

                // This resolves the template's tag type in the template document, while
                // currentViewSection above is the project's tag type.
                var currentViewSectionTypeHead
                    = CollectorUtils.GetElement(_templateDocument,
                            templateViewSection.GetParameterValueAsElementId
                                (SectionTagParameter));

                if (currentViewSection != null
                    && currentViewSectionTypeHead != null)
                {
                    Element currentViewSectionHead
                        = CollectorUtils
                            .GetElement(_templateDocument,
                                currentViewSectionTypeHead
                                    .GetParameterValueAsElementId(
                                        SectionHeadParameter));

                    Element currentViewTypeSectionTail
                        = CollectorUtils
                            .GetElement(_templateDocument,
                                currentViewSectionTypeHead
                                    .GetParameterValueAsElementId(
                                        SectionTailParameter));

                    // Both ids default to InvalidElementId, so a head or tail that has no name
                    // match ends up cleared on the project tag.
                    ElementId currentHeadTypeId = ElementId.InvalidElementId;
                    ElementId currentTailTypeId = ElementId.InvalidElementId;

                    if (currentViewSectionHead != null)
                    {
                        // Matching uses only Name, with no category check, so the first candidate
                        // of that name in the combined head and tail list wins.
                        var currentViewHeadType =
                            headAndTailTypes.Find(
                                x =>
                                    x.Name ==
                                        currentViewSectionHead.Name);

                        if (currentViewHeadType != null)
                        {
                            currentHeadTypeId = currentViewHeadType.Id;
                        }
                    }

                    if (currentViewTypeSectionTail != null)
                    {
                        var currentViewTypeTailType =
                            headAndTailTypes.Find(
                                x =>
                                    x.Name ==
                                        currentViewTypeSectionTail.Name);

                        if (currentViewTypeTailType != null)
                        {
                            currentTailTypeId = currentViewTypeTailType.Id;
                        }
                    }

                    currentViewSection
                        .SetParameterValue(
                            SectionHeadParameter,
                            currentHeadTypeId);

                    currentViewSection
                        .SetParameterValue(
                            SectionTailParameter,
                            currentTailTypeId);

                    // Copies the display parameter from the template tag type onto the project tag
                    // type.
                    currentViewSectionTypeHead
                        .CopyParameterValue(
                            currentViewSection,
                            SectionTagDisplayParameter);
                }
            }
        }

        /// <summary>
        /// Callout counterpart of FixSectionTag: it gives the project view type's callout tag the
        /// head type whose name equals the template callout tag's head, then copies the callout tag
        /// setting from the template tag.
        /// </summary>
        private void FixCalloutTag(Element templateViewSection, Element projectViewSection, List<Element> headAndTailTypes)
        {
            var templateCallout =
                templateViewSection
                    .GetParameterValueAsElementId(
                        CalloutTagParameter);

            if (templateCallout != ElementId.InvalidElementId)
            {
                var currentOutHeadTypeId =
                    templateViewSection
                        .GetParameterValueAsElementId(
                            CalloutTagParameter);

                var currentProjectTypeHead
                    = CollectorUtils.GetElement(_projectDoc,
                        projectViewSection
                            .GetParameterValueAsElementId(
                                CalloutTagParameter));

                var currentTemplateTypeHead =
                    CollectorUtils
                        .GetElement(_templateDocument,
                            currentOutHeadTypeId);

                if (currentProjectTypeHead != null
                    && currentTemplateTypeHead != null)
                {
                    var currentTemplateHead
                        = CollectorUtils.GetElement(_templateDocument,
                            currentTemplateTypeHead.GetParameterValueAsElementId
                                (CalloutHeadParameter));

                    // Stays InvalidElementId when the template tag has no head or no project type
                    // has the same name, which clears the head on the project tag.
                    ElementId currentHeadTypeId
                        = ElementId.InvalidElementId;

                    if (currentTemplateHead != null)
                    {
                        var currentProjectHead
                            = headAndTailTypes.Find(x
                                => x.Name
                                    == currentTemplateHead
                                        .Name);

                        if (currentProjectHead != null)
                        {
                            currentHeadTypeId
                                = currentProjectHead.Id;
                        }
                    }

                    currentProjectTypeHead
                        .SetParameterValue(
                            CalloutHeadParameter,
                            currentHeadTypeId);

                    currentTemplateTypeHead
                        .CopyParameterValue(
                            currentProjectTypeHead,
                            CalloutTagSettingParameter);
                }
            }
        }

        /// <summary>
        /// Each Get*ToCopy helper lists candidates of one kind in both documents and returns the
        /// template ids that the copy options select, ready for DuplicateElementsAcrossDocuments.
        /// </summary>
        private IEnumerable<ElementId> GetViewPortTypesToCopy()
        {
            return FilterOutAlreadyInProject(
                _templateDocument.GetViewPortTypes(),
                _projectDoc.GetViewPortTypes());
        }

        private IEnumerable<ElementId> GetTitleBlockTypesToCopy()
        {
            return FilterOutAlreadyInProject(
                _templateDocument.GetTitleBlocksFamilySymbols(),
                _projectDoc.GetTitleBlocksFamilySymbols());
        }

        private IEnumerable<ElementId> GetViewTemplatesToCopy()
        {
            return FilterOutAlreadyInProject(
                _templateDocument.GetViewTemplatesInDocument(),
                _projectDoc.GetViewTemplatesInDocument());
        }

        private IEnumerable<ElementId> GetDraftingViewsToCopy()
        {
            return FilterOutAlreadyInProject(
                _templateDocument.GetAllDraftingViews(),
                _projectDoc.GetAllDraftingViews());
        }

        private IEnumerable<ElementId> GetSectionViewTypesToCopy()
        {
            return FilterOutAlreadyInProject(
                _templateDocument.GetAllViewTypesDetailAndSection(false),
                _projectDoc.GetAllViewTypesDetailAndSection(false));
        }

        private Dictionary<ElementId, ElementId> CopySectionHeads()
        {
            List<LineAndTextAttrSymbol> projectSectionHeads
                = _templateDocument.GetAllSectionHeadTypes();
            using (Transaction transaction
                = new Transaction(_templateDocument,
                                  "Fix Callout/Section Tags"))
            {
                transaction.Start();
                try
                {
                    foreach (var currentHead in projectSectionHeads)
                    {
                        currentHead
                            .SetParameterValue(SectionHeadParameter,
                                ElementId.InvalidElementId);
                        currentHead
                            .SetParameterValue(SectionTailParameter,
                                ElementId.InvalidElementId);
                    }
                    DocumentRefreshUtils.RegenerateDocument(_templateDocument);
                    Dictionary<ElementId, ElementId> dublicated
                        = DuplicateElementsAcrossDocuments(
                            GetSectionHeadTypesToCopy());

                    transaction.RollBack();
                    return dublicated;
                }
                catch
                {
                }
            }
            return new Dictionary<ElementId, ElementId>();
        }

        private Dictionary<ElementId, ElementId> CopySectionCallouts()
        {
            var projectSectionHeads
                = GetCalloutTypes(_templateDocument);
            using (Transaction transaction
                = new Transaction(_templateDocument,
                                  "Fix Callout/Section Tags"))
            {
                transaction.Start();
                try
                {
                    foreach (var currentHead in projectSectionHeads)
                    {
                        currentHead
                            .SetParameterValue(
                                CalloutHeadParameter,
                                ElementId.InvalidElementId);
                    }
                    DocumentRefreshUtils.RegenerateDocument(_templateDocument);
                    Dictionary<ElementId, ElementId> dublicated
                        = DuplicateElementsAcrossDocuments(
                            GetCalloutTypesToCopy());
                    transaction.RollBack();
                    return dublicated;
                }
                catch
                {
                }
            }
            return new Dictionary<ElementId, ElementId>();
        }

        private IEnumerable<ElementId> GetSectionHeadTypesToCopy()
        {
            return FilterOutAlreadyInProject(
                _templateDocument.GetAllSectionHeadTypes(),
                _projectDoc.GetAllSectionHeadTypes());
        }

        private IEnumerable<ElementId> GetCalloutTypesToCopy()
        {
            return FilterOutAlreadyInProject(
                GetCalloutTypes(_templateDocument),
                GetCalloutTypes(_projectDoc));
        }

        private IEnumerable<ElementId> GetTextNoteTypesToCopy()
        {
            return FilterOutAlreadyInProject(
                _templateDocument.GetAllTextNoteTypes(),
                _projectDoc.GetAllTextNoteTypes());
        }

        private IEnumerable<ElementId> GetLinearDiemnsionTypesToCopy()
        {
            return FilterOutAlreadyInProject(
                _templateDocument.GetLinearDimensionTypesInProject(),
                _projectDoc.GetLinearDimensionTypesInProject());
        }

        private IEnumerable<ElementId> GetCategoryTypesToCopy(BuiltInCategory bic)
        {
            return FilterOutAlreadyInProject(
                GetAllTypesOfCategory(_templateDocument, bic),
                GetAllTypesOfCategory(_projectDoc, bic));
        }

        /// <summary>
        /// Legend views only, with view templates excluded on both sides, so that non-legend views
        /// never enter the copy.
        /// </summary>
        private IEnumerable<ElementId> GetLegendsToCopy()
        {
            var viewsTemplate = _templateDocument.GetElementsOfClass(typeof(View)).Cast<View>();
            var legedsTemplate = viewsTemplate.Where(
                    x => x.ViewType == ViewType.Legend && !x.IsTemplate)
                .ToList();

            var viewsProject = _projectDoc.GetElementsOfClass(typeof(View)).Cast<View>();
            var legedsProject = viewsProject.Where(
                    x => x.ViewType == ViewType.Legend && !x.IsTemplate).ToList();

            return FilterOutAlreadyInProject(legedsTemplate, legedsProject);
        }

        /// <summary>
        /// For each template legend and its project copy, copies the legend's view-specific
        /// elements into the project legend. Failures in one pair are swallowed so the remaining
        /// pairs still run.
        /// </summary>
        private void DuplicateElementsAcrossViewsDocuments(
            Dictionary<ElementId, ElementId> dublicatedViewsMap)
        {
            try
            {
                foreach (var currentTemplateProject in dublicatedViewsMap)
                {
                    try
                    {
                        var viewTemplateProject = CollectorUtils.GetElement(_templateDocument,
                            currentTemplateProject.Key) as View;
                        var viewCopiedProject = CollectorUtils.GetElement(_projectDoc,
                            currentTemplateProject.Value) as View;

                        if (viewCopiedProject != null && viewTemplateProject != null)
                        {
                            var elementsToCopy = viewTemplateProject.GetElementsOfViewViewSpecific();
                            if (!CollectionUtils.IsNullOrEmptyIList(elementsToCopy))
                            {
                                // Elements of the excluded category and elements with no category
                                // are removed before copying.
                                elementsToCopy.RemoveAll(
                                    x => x.Category != null && x.Category.Id.IntegerValue == (int)ExcludedViewSpecificCategory);
                                elementsToCopy.RemoveAll(x => x.Category == null);
                                if (!CollectionUtils.IsNullOrEmptyIList(elementsToCopy))
                                {
                                    // Reference planes are left out and ids are made distinct
                                    // before the shared already-copied filter is applied.
                                    var elementIdsToCopy =
                                        elementsToCopy.Where(x => !(x is ReferencePlane))
                                                      .Select(
                                                          x => x.Id).Distinct().ToList();

                                    // Ids are recorded as copied before the copy call, so an
                                    // element that fails to copy is not tried again by later
                                    // calls.
                                    elementIdsToCopy.RemoveAll(x => _alreadyCopied.Contains(x));
                                    _alreadyCopied.AddRange(elementIdsToCopy);

                                    TransfferBetweenProjects.DuplicateElementsAcrossViews(viewTemplateProject,
                                        elementIdsToCopy, viewCopiedProject, true);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps schedules not tied to an assembly instance and not marked as templates, in both
        /// documents, before applying the copy options.
        /// </summary>
        private IEnumerable<ElementId> GetSchedulesToCopy()
        {
            var templatedSchedulesOfSheetsAndSays
                = _templateDocument.GetSchedules()
                    .Where(x
                        => x
                            .AssociatedAssemblyInstanceId
                            == ElementId.InvalidElementId &&
                               !x.IsTemplate)
                    .ToList();

            var projectSchedulesOfSheetsAndSays
                = _projectDoc.GetSchedules()
                    .Where(x
                        => x
                            .AssociatedAssemblyInstanceId
                            ==
                            ElementId.InvalidElementId &&
                            !x.IsTemplate)
                    .ToList();

            return FilterOutAlreadyInProject(
                templatedSchedulesOfSheetsAndSays,
                projectSchedulesOfSheetsAndSays);
        }

        /// <summary>
        /// Returns the ids of the template elements that the copy options keep when compared with
        /// the project elements; the comparison rule lives entirely in _copyOptions.
        /// </summary>
        private IEnumerable<ElementId> FilterOutAlreadyInProject<T>(
            List<T> templateSchedules, List<T> projectSchedules)
            where T : Element
        {
            var filteredElements
                = _copyOptions.ApplyCopyOptions(templateSchedules,
                    projectSchedules);

            var result = filteredElements.Select(x => x.Id).ToList();

            return (result);
        }

        private static IEnumerable<T> FilterOutExistingNamesInCurrentProject<T>(
            IEnumerable<T> fromTemplate,
            IEnumerable<T> toDocument)
            where T : Element
        {
            try
            {
                return fromTemplate.Where(
                    x =>
                    !toDocument.Any(y => y.Name == x.Name));
            }
            catch
            {
            }

            return fromTemplate;
        }

        /// <summary>
        /// Copies the given template ids into the project and returns the template-to-project id
        /// map. Ids are made distinct, and ids copied earlier by this instance are removed.
        /// Example: with 7 already copied, the input [5, 5, 7] copies only [5]. An empty remainder
        /// or an exception returns an empty map.
        /// </summary>
        private Dictionary<ElementId, ElementId> DuplicateElementsAcrossDocuments(
            IEnumerable<ElementId> copyElements)
        {
            Dictionary<ElementId, ElementId> copiedMap
                = new Dictionary<ElementId, ElementId>();
            try
            {
                List<ElementId> elementIdsToCopy
                    = copyElements.Distinct().ToList();
                elementIdsToCopy
                    .RemoveAll(x => _alreadyCopied.Contains(x));
                // Ids are recorded before the copy runs, so even a failed copy keeps them out of
                // later calls.
                _alreadyCopied.AddRange(elementIdsToCopy);

                if (elementIdsToCopy != null
                    && elementIdsToCopy.Count > 0)
                {
                    copiedMap
                        = TransfferBetweenProjects
                            .DuplicateElementsAcrossDocuments(
                                _templateDocument, elementIdsToCopy,
                                _projectDoc, true);
                }

            }
            catch
            {
            }
            return copiedMap;
        }

        private IEnumerable<ElementId> GetTagTypesToCopy()
        {
            return FilterOutAlreadyInProject(
                GetAllTagTypes(_templateDocument),
                GetAllTagTypes(_projectDoc));
        }

        private IEnumerable<ElementId> GetAnnotationTypesToCopy()
        {
            return FilterOutAlreadyInProject(
                GetAllAnotationTypes(_templateDocument),
                GetAllAnotationTypes(_projectDoc));
        }

        /// <summary>
        /// Returns every element type in any of the document's annotation categories.
        /// </summary>
        public List<Element> GetAllAnotationTypes(Document doc)
        {
            var annotationTypes =
                doc.GetElementsOfCategoriesWhereIsElementType(
                    doc.GetAnnotationCategories());

            return annotationTypes;
        }

        /// <summary>
        /// Returns the element types of annotation categories whose BuiltInCategory name ends in
        /// "Tags" or "Tag". Categories with no built-in id map to INVALID and are dropped. For
        /// example, OST_DoorTags is kept, while a category whose name ends in neither suffix is
        /// not.
        /// </summary>
        public List<Element> GetAllTagTypes(Document doc)
        {
            var allAnnotationCategories
                = doc
                    .GetAnnotationCategories().Select(
                        cat
                            => (
                            cat,
                            bic:CategoryUtils.GetBuiltInCategory(cat)))
                    .Where(a
                        => a.bic != BuiltInCategory.INVALID)
                                        .Select(a
                                            => new
                                            {
                        a.cat,
                        categoryName = a.bic.ToString()
                    }).Where(a
                        => a
                            .categoryName.EndsWith("Tags") ||
                               a
                            .categoryName.EndsWith("Tag")).Select(a
                        => a.cat).ToList();

            var annotationTagTypes
                = doc.GetElementsOfCategoriesWhereIsElementType(
                    allAnnotationCategories);
            return annotationTagTypes;
        }

        /// <summary>
        /// Returns the element types in doc of one built-in category; both the copy filters and the
        /// head and tail lookups use it.
        /// </summary>
        public List<Element> GetAllTypesOfCategory(Document doc,
            BuiltInCategory bic)
        {
            var annotationTagTypes
                = doc.GetElementsOfCategoriesWhereIsElementType(bic);
            return annotationTagTypes;
        }
    }
}
