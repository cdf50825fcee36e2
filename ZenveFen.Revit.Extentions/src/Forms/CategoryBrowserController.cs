using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.Extentions.Forms
{
    /// <summary>
    /// The handlers of the category browser form, and the type-name rule that tools use when they
    /// name a type after its size.
    /// </summary>
    public class CategoryBrowserController
    {
        private static readonly Regex SizeInName = new Regex(@"\d+(?:[.,]\d+)?\s*[xX]\s*\d+(?:[.,]\d+)?");

        public UIApplication UiApplication { get; private set; }

        /// <summary>
        /// The state of the form's "keep old dimensions" box.
        /// </summary>
        public bool KeepOldDimensions { get; private set; }

        public void Initialize(UIApplication uiApplication)
        {
            UiApplication = uiApplication;
        }

        /// <summary>
        /// OK for smart details: closes the form with OK once a type is chosen; with none chosen
        /// the form stays open.
        /// </summary>
        public void btOkSmartDetails_Click(object sender, EventArgs e)
        {
            if ((sender as Control)?.FindForm() is CategoryBrowserForm form && form.SelectedElementId.IntegerValue >= 0)
            {
                form.DialogResult = DialogResult.OK;
                form.Close();
            }
        }

        public void cbKeepOldDimensionsCheckedChanged(object sender, EventArgs e)
        {
            if (sender is CheckBox checkBox)
            {
                KeepOldDimensions = checkBox.Checked;
            }
        }

        /// <summary>
        /// Splits a type name around its first "WxH" size: the text before it and the text after
        /// it. A name without a size gives two empty texts.
        /// </summary>
        public static void GetPreAndPost(string name, out string pre, out string post)
        {
            var match = SizeInName.Match(name ?? string.Empty);
            if (!match.Success)
            {
                pre = string.Empty;
                post = string.Empty;
                return;
            }
            pre = name.Substring(0, match.Index);
            post = name.Substring(match.Index + match.Length);
        }
    }
}
