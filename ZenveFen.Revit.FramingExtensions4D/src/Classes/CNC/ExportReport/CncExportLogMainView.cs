/*
 * Fills a details list with one row per log item, a top label with the counts as total / valid /
 * invalid, and a bottom button bar. On closing it copies the dialog's result into the static
 * DResult, so callers can read it after the form is gone.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportReport
{
    /// <summary>
    /// The CNC export report: the frame counts and a row per logged member (host, member,
    /// reason). OK goes on without the logged members, Cancel stops the export; the button
    /// pressed stays in DResult.
    /// </summary>
    public class CncExportLogMainView : Form
    {
        /// <summary>
        /// DResult is static and shared by every instance; each new view resets it to None, so it
        /// holds only the result of the last view closed.
        /// </summary>
        public static DialogResult DResult { get; set; } = DialogResult.None;

        public CncExportLogMainView(List<CncExportLogItem> items, int totalFramesCount, int validFramesCount, int invalidFramesCount, bool canContinue)
        {
            DResult = DialogResult.None;
            Text = Localization.GetString("cncExportReport", "CNC Export Report");
            Width = 700;
            Height = 450;
            StartPosition = FormStartPosition.CenterScreen;

            var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            list.Columns.Add(Localization.GetString("columnHost", "Host"), 120);
            list.Columns.Add(Localization.GetString("columnElement", "Element"), 120);
            list.Columns.Add(Localization.GetString("columnMessage", "Message"), 420);
            foreach (var item in items)
            {
                list.Items.Add(new ListViewItem(new[]
                {
                    item.Host?.Id.IntegerValue.ToString() ?? string.Empty,
                    item.Element?.Id.IntegerValue.ToString() ?? string.Empty,
                    item.Message ?? string.Empty
                }));
            }

            var counts = new Label
            {
                Dock = DockStyle.Top,
                Height = 24,
                Text = $"{totalFramesCount} / {validFramesCount} / {invalidFramesCount}"
            };
            // When canContinue is false, only Cancel is shown.
            var ok = new Button { Text = Localization.GetString("buttonOK", "OK"), DialogResult = DialogResult.OK, Visible = canContinue };
            var cancel = new Button { Text = Localization.GetString("buttonCancel", "Cancel"), DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            // The bar flows right to left, so Cancel, added first, sits at the right edge with OK
            // to its left.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            // The list is added first so it docks last and fills the space the label and button
            // bar leave.
            Controls.Add(list);
            Controls.Add(counts);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            // After ShowDialog, closing with the title-bar button gives Cancel, so DResult is OK
            // only when OK was pressed.
            FormClosed += (s, e) => DResult = DialogResult;
        }
    }
}
