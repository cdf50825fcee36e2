/*
 * Shows a small fixed dialog with a question label and a text box. On OK the text is
 * test-converted to the requested type with the invariant culture, and only if that works is it
 * stored in ReturnValue and the dialog closed. The converted value is thrown away, so callers get
 * the text and must convert it again themselves.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Ac.Mui;

namespace ZenveFen.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Asks for one value: the caption, the question above the text box, OK and Cancel. OK is taken
    /// only when the text reads as the value type asked for; ReturnValue then holds the text.
    /// </summary>
    public class FormGetValue : Form
    {
        private readonly Type _valueType;

        /// <summary>
        /// Callers can read or prefill the box directly; SetDefaultValueString does the same and
        /// does no check.
        /// </summary>
        public readonly TextBox TexBoxValue;

        public FormGetValue(string caption, Type valueType, string question)
        {
            // A null type falls back to string, for which every text passes, the empty one
            // included.
            _valueType = valueType ?? typeof(string);

            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 100);

            Label label = new Label { Text = question, Location = new Point(10, 10), AutoSize = true };
            TexBoxValue = new TextBox { Name = "TexBoxValue", Location = new Point(10, 32), Width = 280 };
            Button buttonOK = new Button { Name = "buttonOK", Text = Localization.GetString("buttonOK"), Location = new Point(130, 66), Width = 75, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Button buttonCancel = new Button { Name = "buttonCancel", Text = Localization.GetString("buttonCancel"), Location = new Point(215, 66), Width = 75, DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            buttonOK.Click += ButtonOK_Click;

            Controls.AddRange(new Control[] { label, TexBoxValue, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        /// <summary>The text given, set when OK is pressed.</summary>
        public string ReturnValue { get; private set; }

        public void SetDefaultValueString(string value)
        {
            TexBoxValue.Text = value;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // For int, "12" passes and "12.5" fails; the decimal mark is always a dot because
                // of the invariant culture.
                Convert.ChangeType(TexBoxValue.Text, _valueType, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // Any conversion exception keeps the dialog open with the box focused and
                // ReturnValue unchanged.
                TexBoxValue.Focus();
                return;
            }
            ReturnValue = TexBoxValue.Text;
            DialogResult = DialogResult.OK;
        }
    }
}
