/*
 * Gets a model group from the current selection or from a prompt, and can select the framed host
 * objects inside it. GroupCopier also uses PrompToSelectGroup to choose its source group.
 */
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.SelectionFilter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups
{
    public class HostInGroupSelector
    {
        private UIDocument _uiDoc;

        public HostInGroupSelector(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }
         
        public Result PromptToSelectHostObejectsInGroup()
        {
            Result res = Result.Cancelled;
            try
            {
                var sourceGroup = PrompToSelectGroup(_uiDoc);
                if (sourceGroup != null)
                {
                    var elements = sourceGroup.GetGroupElements();
                    var filter = FramedHostObjectSelectionManager.GetHostObjectSelectionFilter(false);
                    // Only group members that the framed-host selection filter allows are
                    // selected; other elements in the group stay unselected.
                    SelectionUtils.SelectElements(_uiDoc, elements.Where(x => filter.AllowElement(x)).ToList(), true);
                    
                    // Succeeded is reported even when the group contains no matching hosts.
                    res = Result.Succeeded;
                }
            }
            catch
            {
            }
            return res;
        }

        public static Group PrompToSelectGroup(UIDocument uiDoc)
        {
            // Limits picks to the model group category.
            ElementCategoryFilter filter = new ElementCategoryFilter(new BuiltInCategory[] { BuiltInCategory.OST_IOSModelGroups }, false, null);
            var selectedGroups = SelectionUtils.GetElementsFromSelection(uiDoc, filter);
            // A single preselected group is used without prompting; zero or several matching
            // selected elements lead to a prompt.
            if (selectedGroups.Count == 1)
            {
                return selectedGroups.First() as Group;
            }
            else
            {
                // The as cast gives null if the picked element is not a Group, and both callers
                // here treat null as no selection.
                return SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, Ac.Mui.Localization.GetString("messageSelectGroup"), true) as Group;
            }
        }
    }
}
