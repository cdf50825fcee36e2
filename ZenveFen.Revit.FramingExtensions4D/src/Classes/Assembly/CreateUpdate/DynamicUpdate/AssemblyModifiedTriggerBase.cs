using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Brite.Controls;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate
{
    /// <summary>
    /// What the assembly updaters share: the elements that a change added, modified and deleted, and
    /// the questions put to the user when the type of a smart assembly was changed.
    /// </summary>
    public class AssemblyModifiedTriggerBase
    {
        public static List<Element> GetAddedElements(UpdaterData data, Document doc)
        {
            return GetElements(data.GetAddedElementIds(), doc);
        }

        public static List<Element> GetModifiedElements(UpdaterData data, Document doc)
        {
            return GetElements(data.GetModifiedElementIds(), doc);
        }

        /// <summary>The deleted elements that the document still gives (Revit gives none once they are deleted).</summary>
        public static List<Element> GetDeletedElements(UpdaterData data, Document doc)
        {
            return GetElements(data.GetDeletedElementIds(), doc);
        }

        /// <summary>
        /// Asks what to do with a copy whose type was changed: "Yes" makes it an assembly of its
        /// own, "No" shows the main assembly; anything else (Cancel, or the box closed) takes the
        /// change back.
        /// </summary>
        public static string PromptToSelectAnswer(AssemblyInstance assembly)
        {
            return Ask(assembly, Localization.GetString("messageSmartAssemblyCopyTypeChanged"),
                new MessageBoxExButton("Yes", Localization.GetString("buttonMakeNewAssembly")),
                new MessageBoxExButton("No", Localization.GetString("buttonShowMainAssembly")),
                new MessageBoxExButton("Cancel", Localization.GetString("buttonCancel")));
        }

        /// <summary>
        /// Asks what to do with a main assembly whose type was changed: "Yes" updates it as a new
        /// assembly, "No" recalculates it; anything else (Cancel, or the box closed) takes the
        /// change back.
        /// </summary>
        public static string PromptToSelectUpdateOrRecaluclateMain(AssemblyInstance assembly)
        {
            return Ask(assembly, Localization.GetString("messageSmartAssemblyMainTypeChanged"),
                new MessageBoxExButton("Yes", Localization.GetString("buttonUpdate")),
                new MessageBoxExButton("No", Localization.GetString("buttonRecalculate")),
                new MessageBoxExButton("Cancel", Localization.GetString("buttonCancel")));
        }

        private static string Ask(AssemblyInstance assembly, string message, params MessageBoxExButton[] buttons)
        {
            return MessageBoxEx.Show(assembly.AssemblyTypeName + ": " + message, ConfigAppDomain.GetComponentDisplayName(),
                buttons, MessageBoxExIcons.Question);
        }

        private static List<Element> GetElements(IEnumerable<ElementId> ids, Document doc)
        {
            return ids.Select(doc.GetElement).Where(e => e != null).ToList();
        }
    }
}
