using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    /// <summary>
    /// The Revit template project that is set up in the template file settings: family types
    /// that a project lacks are looked up there and their family is loaded into the project.
    /// </summary>
    public class TemplateProject
    {
        /// <summary>
        /// Looks the type up in the template, by unique id, then by family and type name, then by
        /// the two names swapped, and loads its family into doc. Returns the loaded type of doc;
        /// null when no template is set, the template is doc itself, the type is not found there
        /// or is of none of the valid categories, or the load fails.
        /// </summary>
        public Element FindElementInTemplateDocumentAndLoadFamily(Document doc, string familySymbolUID, string familyName, string typeName, IEnumerable<BuiltInCategory> validCategories)
        {
            if (doc == null)
            {
                return null;
            }
            try
            {
                string templatePath = ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists();
                if (string.IsNullOrWhiteSpace(templatePath))
                {
                    return null;
                }
                Document templateDocument = doc.Application.OpenDocumentFile(templatePath);
                if (templateDocument == null || DocumentUtils.IsDocumentsEqual(doc, templateDocument))
                {
                    return null;
                }

                FamilySymbol symbol = FindSymbol(templateDocument, familySymbolUID, familyName, typeName);
                if (symbol == null || (validCategories != null && !symbol.IsElementOfCategory(validCategories)))
                {
                    return null;
                }

                Family loaded;
                if (doc.IsModifiable)
                {
                    loaded = templateDocument.EditFamily(symbol.Family).LoadFamily(doc);
                }
                else
                {
                    using (var transaction = new Transaction(doc, "Load Family"))
                    {
                        transaction.Start();
                        loaded = templateDocument.EditFamily(symbol.Family).LoadFamily(doc);
                        transaction.Commit();
                    }
                }
                return loaded?.GetFamilySymbolIds().Select(doc.GetElement).OfType<FamilySymbol>().FirstOrDefault(s => s.Name == symbol.Name);
            }
            catch
            {
                return null;
            }
        }

        private static FamilySymbol FindSymbol(Document templateDocument, string familySymbolUID, string familyName, string typeName)
        {
            if (CollectorUtils.GetElement(templateDocument, familySymbolUID) is FamilySymbol byId)
            {
                return byId;
            }
            var symbols = new FilteredElementCollector(templateDocument).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().ToList();
            return symbols.FirstOrDefault(s => s.Family.Name == familyName && s.Name == typeName)
                ?? symbols.FirstOrDefault(s => s.Family.Name == typeName && s.Name == familyName);
        }
    }
}
