using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.Extentions.Forms
{
    /// <summary>
    /// Lets the user choose a family type: the types of the allowed categories and placement types
    /// are listed as category, family and type. The OK and "keep old dimensions" handlers are
    /// given by the caller, so one form serves several tools.
    /// </summary>
    public class CategoryBrowserForm : System.Windows.Forms.Form
    {
        private readonly CategoryBrowserController _controller;
        private readonly TreeView treeViewFamilies = new TreeView { Name = "treeViewFamilies", Dock = DockStyle.Fill, HideSelection = false };
        private readonly CheckBox checkBoxKeepOldDimensions = new CheckBox { Name = "checkBoxKeepOldDimensions", Text = "Keep old dimensions", AutoSize = true, Dock = DockStyle.Left };
        private readonly Button buttonOk = new Button { Name = "buttonOk", Text = "OK", Dock = DockStyle.Right };
        private readonly Button buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };

        /// <summary>
        /// The controller may be null: the caller then hands the handlers over through the call
        /// back methods.
        /// </summary>
        public CategoryBrowserForm(CategoryBrowserController controller)
        {
            _controller = controller;
            var bottom = new System.Windows.Forms.Panel { Dock = DockStyle.Bottom, Height = 30 };
            bottom.Controls.Add(checkBoxKeepOldDimensions);
            bottom.Controls.Add(buttonOk);
            bottom.Controls.Add(buttonCancel);
            Controls.Add(treeViewFamilies);
            Controls.Add(bottom);
            CancelButton = buttonCancel;
            StartPosition = FormStartPosition.CenterScreen;
            treeViewFamilies.NodeMouseDoubleClick += (s, e) => { if (e.Node.Tag is Element) buttonOk.PerformClick(); };
            if (_controller != null)
            {
                buttonOkCallBack(_controller.btOkSmartDetails_Click);
                cbKeepOldDimensionsCallBack(_controller.cbKeepOldDimensionsCheckedChanged);
            }
        }

        /// <summary>
        /// Also reads types from the documents that the active one links.
        /// </summary>
        internal bool IncludeLinkedDocuments { get; set; }

        /// <summary>
        /// The chosen type; null while a category or family node, or nothing, is selected.
        /// </summary>
        internal Element SelectedElement => treeViewFamilies.SelectedNode?.Tag as Element;

        /// <summary>
        /// The id of the chosen type; InvalidElementId when none is chosen.
        /// </summary>
        public ElementId SelectedElementId => SelectedElement?.Id ?? ElementId.InvalidElementId;

        public void buttonOkCallBack(EventHandler handler)
        {
            buttonOk.Click += handler;
        }

        public void cbKeepOldDimensionsCallBack(EventHandler handler)
        {
            checkBoxKeepOldDimensions.CheckedChanged += handler;
        }

        /// <summary>
        /// Adds to categories (created when null) the ids of the predefined categories, leaving
        /// out the excluded ones.
        /// </summary>
        public static void FillCategories(Document document, ref HashSet<ElementId> categories, IEnumerable<BuiltInCategory> predefinedCategories, IEnumerable<BuiltInCategory> excludedCategories)
        {
            if (categories == null)
            {
                categories = new HashSet<ElementId>();
            }
            if (predefinedCategories == null)
            {
                return;
            }
            var excluded = new HashSet<BuiltInCategory>(excludedCategories ?? Enumerable.Empty<BuiltInCategory>());
            foreach (var builtInCategory in predefinedCategories.Where(c => !excluded.Contains(c)))
            {
                var category = Category.GetCategory(document, builtInCategory);
                if (category != null)
                {
                    categories.Add(category.Id);
                }
            }
        }

        /// <summary>
        /// Lists the family types of the active document whose category is one of the given ids
        /// and whose family has one of the placement types; a null set or list allows all.
        /// </summary>
        public void Initialize(UIApplication uiApplication, HashSet<ElementId> categories, List<FamilyPlacementType> placementTypes)
        {
            treeViewFamilies.Nodes.Clear();
            var document = uiApplication?.ActiveUIDocument?.Document;
            if (document == null)
            {
                return;
            }
            var documents = IncludeLinkedDocuments ? document.GetAllDocuments() : new List<Document> { document };
            var symbols = documents
                .SelectMany(doc => new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>())
                .Where(symbol => symbol.Category != null && symbol.Family != null)
                .Where(symbol => categories == null || categories.Contains(symbol.Category.Id))
                .Where(symbol => placementTypes == null || placementTypes.Count == 0 || placementTypes.Contains(symbol.Family.FamilyPlacementType));
            foreach (var byCategory in symbols.GroupBy(symbol => symbol.Category.Name).OrderBy(g => g.Key))
            {
                var categoryNode = treeViewFamilies.Nodes.Add(byCategory.Key);
                foreach (var byFamily in byCategory.GroupBy(symbol => symbol.Family.Name).OrderBy(g => g.Key))
                {
                    var familyNode = categoryNode.Nodes.Add(byFamily.Key);
                    foreach (var symbol in byFamily.OrderBy(s => s.Name))
                    {
                        familyNode.Nodes.Add(new TreeNode(symbol.Name) { Tag = symbol });
                    }
                }
            }
        }
    }
}
