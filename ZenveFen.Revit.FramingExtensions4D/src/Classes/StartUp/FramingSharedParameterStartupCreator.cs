/*
 * Adds shared parameters from text definition files to categories of a Revit document at startup.
 * CreateSharedParameters walks a fixed sequence of definition files, each paired with target
 * categories and a parameter group, and passes them to SharedParametersUtilities. Partway through,
 * it calls CreateSharedParametersFromOstFiles, which handles a second set of files through a
 * private helper that looks for each file in two folders. Both public methods take the document
 * and a library folder path and return nothing, and each catches its own exceptions, so a caller
 * never sees one.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Settings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.StartUp
{
    public static class FramingSharedParameterStartupCreator
    {
        /// <summary>
        /// Runs the definition files in the order written; the wall files near the end take their
        /// category from GLOBAL_STATE.GetBuiltinCategoryOfTool rather than a fixed built-in
        /// category, and the material file targets OST_Materials.
        /// </summary>
        public static void CreateSharedParameters(Document doc, string libraryPath)
        {
            // All calls share one try block, so an exception from any call skips every call after
            // it; a call that must still run when others fail has to sit earlier in the sequence.
            try
            {
                // Opening categories come from GlobalOpeningSettings.FramingOpeningCategories,
                // resolved against this document, and the same list object is handed to both
                // opening files.
                List<Category> additionalCategories =
                    GlobalOpeningSettings.FramingOpeningCategories.Select(bic =>
                        {
                        // Each built-in category is resolved through CategoryUtils for this
                        // document.
                        return CategoryUtils.GetCategory(doc, bic);
                    }).ToList();
                //OpeningsSharedParameters
                SharedParametersUtilities.CreateSharedParametersDoNotMakeCurrent(doc, libraryPath, "OpeningsSharedParameters.txt",
                    additionalCategories, unchecked((BuiltInParameterGroup)(-5000100)));
                //OpeningsTypeSharedParameters
                SharedParametersUtilities.CreateSharedParametersDoNotMakeCurrent(doc, libraryPath, "OpeningsTypeSharedParameters.txt",
                    additionalCategories, unchecked((BuiltInParameterGroup)(-5000100)), true);
                //PartSharedParameters
                SharedParametersUtilities.CreateSharedParametersDoNotMakeCurrent(doc, libraryPath, "PartSharedParameters.txt",
                    new List<Category> {CategoryUtils.GetCategory(doc, BuiltInCategory.OST_Parts)},
                    unchecked((BuiltInParameterGroup) (-5000103)));
                //WallFrameSharedParameters
                SharedParametersUtilities.CreateSharedParametersDoNotMakeCurrent(doc, libraryPath, "WallFrameSharedParameters.txt",
                    new List<Category> { CategoryUtils.GetCategory(doc, BuiltInCategory.OST_Assemblies) },
                    unchecked((BuiltInParameterGroup)(-5000100)));
                //AssembliesSharedParameterse
                SharedParametersUtilities.CreateSharedParametersDoNotMakeCurrent(doc, libraryPath, "AssembliesSharedParameters.txt",
                    new List<Category> { CategoryUtils.GetCategory(doc, BuiltInCategory.OST_Assemblies) },
                    unchecked((BuiltInParameterGroup)(-5000100)));
                //StructuralConnectionsSharedParameters
                SharedParametersUtilities.CreateSharedParametersDoNotMakeCurrent(doc, libraryPath, "StructuralConnectionsSharedParameters.txt",
                    new List<Category> { CategoryUtils.GetCategory(doc, BuiltInCategory.OST_StructConnections) },
                    unchecked((BuiltInParameterGroup)(-5000100)));
                //StructuralFramingSharedParameters
                SharedParametersUtilities.CreateSharedParametersDoNotMakeCurrent(doc, libraryPath, "StructuralFramingSharedParameters.txt",
                    new List<Category> { CategoryUtils.GetCategory(doc, BuiltInCategory.OST_StructuralFraming) },
                    unchecked((BuiltInParameterGroup)(-5000100)));
                // Runs the template-file pass between the structural framing file and the
                // connection type file; that method has its own try, so its failures do not stop
                // the calls that follow here.
                CreateSharedParametersFromOstFiles(doc, libraryPath);
                //StructuralConnectionsTypeSharedParameters
                SharedParametersUtilities.CreateSharedParametersDoNotMakeCurrent(doc, libraryPath, "StructuralConnectionsTypeSharedParameters.txt",
                    new List<Category> { CategoryUtils.GetCategory(doc, BuiltInCategory.OST_StructConnections) },
                    unchecked((BuiltInParameterGroup)(-5000103)), true);
                //WallSharedTypeParameters
                SharedParametersUtilities.CreateSharedParametersDoNotMakeCurrent(doc, libraryPath, "WallSharedTypeParameters.txt",
                    new List<Category> { CategoryUtils.GetCategory(doc,GLOBAL_STATE.GetBuiltinCategoryOfTool()) },
                    unchecked((BuiltInParameterGroup)(-5000100)), true);
                //WallSharedParameters
                SharedParametersUtilities.CreateSharedParametersDoNotMakeCurrent(doc, libraryPath, "WallSharedParameters.txt",
                    new List<Category> { CategoryUtils.GetCategory(doc, GLOBAL_STATE.GetBuiltinCategoryOfTool()) },
                    unchecked((BuiltInParameterGroup)(-5000100)));
                //WallMaterialSharedParameters
                SharedParametersUtilities.CreateSharedParametersDoNotMakeCurrent(doc, libraryPath, "WallMaterialSharedParameters.txt",
                    new List<Category> { CategoryUtils.GetCategory(doc, BuiltInCategory.OST_Materials) },
                    unchecked((BuiltInParameterGroup)(-5000100)));

            }
            catch
            {
                //ignore all errors
            }
        }

        /// <summary>
        /// Applies four template files, each bound to one category, and can also be called alone
        /// with the same document and library path.
        /// </summary>
        public static void CreateSharedParametersFromOstFiles(Document doc, string libraryPath)
        {
            // As above, a failure in one file skips the remaining files of the four.
            try
            {
                //StructuralFramingSharedParameters
                CreateSharedParametersFormTemplateFileDoNotMakeCurrent(libraryPath, doc, "T4R-OST_StructuralFraming-SharedParameters.txt",
                    new List<Category> { CategoryUtils.GetCategory(doc, BuiltInCategory.OST_StructuralFraming) },
                    unchecked((BuiltInParameterGroup)(-5000100)));
                //StructuralConnectionsSharedParameters
                CreateSharedParametersFormTemplateFileDoNotMakeCurrent(libraryPath, doc, "T4R-OST_StructuralConnections-SharedParameters.txt",
                    new List<Category> { CategoryUtils.GetCategory(doc, BuiltInCategory.OST_StructConnections) },
                    unchecked((BuiltInParameterGroup)(-5000100)));
                //WallSharedParameters
                CreateSharedParametersFormTemplateFileDoNotMakeCurrent(libraryPath, doc, "T4R-OST_Walls-SharedParameters.txt",
                    new List<Category> { CategoryUtils.GetCategory(doc, BuiltInCategory.OST_Walls) },
                    unchecked((BuiltInParameterGroup)(-5000100)));
                //PartSharedParameters
                CreateSharedParametersFormTemplateFileDoNotMakeCurrent(libraryPath, doc, "T4R-OST_Parts-SharedParameters.txt",
                    new List<Category> { CategoryUtils.GetCategory(doc, BuiltInCategory.OST_Parts) },
                    unchecked((BuiltInParameterGroup)(-5000100)));
            }
            catch
            {
                //ignore all errors
            }
        }

        /// <summary>
        /// Every caller here passes the group explicitly and leaves createAllAsTypeParameters at
        /// false.
        /// </summary>
        private static void CreateSharedParametersFormTemplateFileDoNotMakeCurrent(string libraryPath, Document doc, string fileName, List<Category> forCategories,
            BuiltInParameterGroup parameterGroup = unchecked((BuiltInParameterGroup)(-5000100)), bool createAllAsTypeParameters = false)
        {
            // Null entries are removed in place from the caller's list; each caller builds a fresh
            // list, so the change is not seen elsewhere, and a list holding only one null category
            // becomes empty and is still passed on.
            forCategories.RemoveAll(cat => cat == null);
            // The first place searched is the "Shared Parameters" subfolder of the folder given by
            // ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder.
            var parameterTemplateFilePath = System.IO.Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(),
                "Shared Parameters", fileName);
            // A file missing from this folder is skipped without error.
            if (System.IO.File.Exists(parameterTemplateFilePath))
            {
                // The parameters defined in this copy are added to the remaining categories in the
                // given group.
                SharedParametersUtilities.CreateSharedParametersFromTemplateFile(doc, forCategories, parameterTemplateFilePath,
                    parameterGroup, createAllAsTypeParameters);
            }
            // The second place searched is the library folder itself.
            parameterTemplateFilePath = System.IO.Path.Combine(libraryPath, fileName);
            // This check is independent of the first, so a file present in both folders is applied
            // twice, the tool folder copy first.
            if (System.IO.File.Exists(parameterTemplateFilePath))
            {
                // The same categories, group and type flag are used for the library copy.
                SharedParametersUtilities.CreateSharedParametersFromTemplateFile(doc, forCategories, parameterTemplateFilePath,
                    parameterGroup, createAllAsTypeParameters);
            }
        }
    }
}
