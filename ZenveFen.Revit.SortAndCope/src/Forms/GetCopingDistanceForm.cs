/*
 * Builds a small, fixed-size WinForms dialog in code, with a label, a text box, and OK and Cancel
 * buttons. The caller's dictionary is kept by reference in m_params, so a value written on OK
 * shows up in the dictionary the caller passed in. The text box shows the incoming value in the
 * invariant culture, and OK parses the text back the same way. A comma as the decimal separator is
 * therefore rejected, whatever the system culture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Ac.Mui;

namespace ZenveFen.Revit.SortAndCope.Forms
{
    /// <summary>
    /// Asks for the coping distance. m_params["CopingDistanceTo"] comes in and goes out in the user's
    /// units (millimetres for "metric", inches otherwise); it is only replaced when OK is pressed with a
    /// number in the box.
    /// </summary>
    public class GetCopingDistanceForm : Form
    {
        public Dictionary<string, object> m_params;

        private readonly TextBox textBoxCopingDistance;

        public GetCopingDistanceForm(string unitSystem, ref Dictionary<string, object> parameters)
        {
            m_params = parameters;

            // The title is FormProgressTitle, or the coping distance label when that is null.
            Text = Core.Core.FormProgressTitle ?? Localization.GetString("labelCopingDistance");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 80);

            // The unit shown is millimetres only when unitSystem is exactly "metric"; any other
            // value shows inches.
            Label label = new Label
            {
                Text = Localization.GetString("labelCopingDistance") + " (" + Localization.GetString(unitSystem == "metric" ? "unitMillimeters" : "unitInches") + ")",
                Location = new Point(10, 14),
                AutoSize = true
            };
            textBoxCopingDistance = new TextBox
            {
                Name = "textBoxCopingDistance",
                Location = new Point(190, 10),
                Width = 100,
                Text = Convert.ToDouble(m_params.ContainsKey("CopingDistanceTo") ? m_params["CopingDistanceTo"] : 0.0).ToString(CultureInfo.InvariantCulture)
            };
            Button buttonOK = new Button { Name = "buttonOK", Text = Localization.GetString("buttonOK"), Location = new Point(130, 45), Width = 75 };
            // Cancel carries DialogResult.Cancel, so it closes the form without touching m_params.
            // OK carries no result; its handler sets one only when the input passes.
            Button buttonCancel = new Button { Name = "buttonCancel", Text = Localization.GetString("buttonCancel"), Location = new Point(215, 45), Width = 75, DialogResult = DialogResult.Cancel };
            buttonOK.Click += ButtonOK_Click;

            Controls.AddRange(new Control[] { label, textBoxCopingDistance, buttonOK, buttonCancel });
            // Enter runs the OK handler and Esc clicks Cancel.
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            double distance;
            // Text that is not a number, or a negative number, keeps the dialog open with the text
            // selected for retyping; 0 is accepted.
            if (!double.TryParse(textBoxCopingDistance.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out distance) || distance < 0)
            {
                textBoxCopingDistance.Focus();
                textBoxCopingDistance.SelectAll();
                return;
            }
            m_params["CopingDistanceTo"] = distance;
            // Setting DialogResult on a modal form closes it, which is how a valid OK ends
            // ShowDialog.
            DialogResult = DialogResult.OK;
        }
    }
}
