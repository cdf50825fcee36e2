/*
 * Builds a fixed-size dialog in code with two distance boxes, a checkbox that disables the first
 * box, and two radio buttons for the scope, all filled from m_params in the constructor. The
 * labels name the unit picked from the config. OK checks both numbers before writing every value
 * back into the same dictionary the caller passed in, so the caller reads its answers from its own
 * dictionary once the dialog closes. Cancel leaves the dictionary untouched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Ac.Mui;

namespace ZenveFen.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Asks which coping distance of framing members to change into which, and where. The distances in m_params are in the
    /// units of config["Unit System"]; the three switches come in as "True"/"False" strings and go out as
    /// booleans. m_params is only changed when OK is pressed with numbers in both boxes.
    /// </summary>
    public class ChangeCopingDistanceForm : Form
    {
        /// <summary>
        /// This is the caller's own dictionary, so writes here reach the caller. It must hold
        /// CopingDistanceFrom, CopingDistanceTo, CopingDistanceAll and CopingInAllProject, or the
        /// constructor throws on the missing key.
        /// </summary>
        public Dictionary<string, object> m_params;

        private readonly TextBox textBoxFrom;
        private readonly TextBox textBoxTo;
        private readonly CheckBox checkBoxAll;
        private readonly RadioButton radioAllProject;
        private readonly RadioButton radioSelected;

        public ChangeCopingDistanceForm(Dictionary<string, object> parameters, Dictionary<string, object> config)
        {
            m_params = parameters;
            // Any value other than exactly "metric" shows inches, and config must hold the "Unit
            // System" key.
            string unit = Localization.GetString(Convert.ToString(config["Unit System"]) == "metric" ? "unitMillimeters" : "unitInches");

            Text = Localization.GetString("commandChangeCopingDistance");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 190);

            Label labelFrom = new Label { Text = Localization.GetString("labelCopingDistanceFrom") + " (" + unit + ")", Location = new Point(10, 14), AutoSize = true };
            textBoxFrom = new TextBox { Name = "textBoxFrom", Location = new Point(250, 10), Width = 100, Text = ToText(m_params["CopingDistanceFrom"]) };
            checkBoxAll = new CheckBox { Name = "checkBoxAll", Text = Localization.GetString("checkBoxCopingDistanceAll"), Location = new Point(10, 40), AutoSize = true, Checked = Convert.ToBoolean(m_params["CopingDistanceAll"]) };
            Label labelTo = new Label { Text = Localization.GetString("labelCopingDistanceTo") + " (" + unit + ")", Location = new Point(10, 74), AutoSize = true };
            textBoxTo = new TextBox { Name = "textBoxTo", Location = new Point(250, 70), Width = 100, Text = ToText(m_params["CopingDistanceTo"]) };
            radioAllProject = new RadioButton { Name = "radioAllProject", Text = Localization.GetString("radioCopingInAllProject"), Location = new Point(10, 100), AutoSize = true, Checked = Convert.ToBoolean(m_params["CopingInAllProject"]) };
            // The two radios start as opposites of the one stored switch; CopingInSelectedElements
            // is written on OK but never read here.
            radioSelected = new RadioButton { Name = "radioSelected", Text = Localization.GetString("radioCopingInSelectedElements"), Location = new Point(10, 124), AutoSize = true, Checked = !radioAllProject.Checked };
            Button buttonOK = new Button { Name = "buttonOK", Text = Localization.GetString("buttonOK"), Location = new Point(190, 155), Width = 75 };
            Button buttonCancel = new Button { Name = "buttonCancel", Text = Localization.GetString("buttonCancel"), Location = new Point(275, 155), Width = 75, DialogResult = DialogResult.Cancel };

            // The From box is enabled only while All is unchecked, both at start and each time the
            // checkbox toggles.
            textBoxFrom.Enabled = !checkBoxAll.Checked;
            checkBoxAll.CheckedChanged += (s, e) => textBoxFrom.Enabled = !checkBoxAll.Checked;
            buttonOK.Click += ButtonOK_Click;

            Controls.AddRange(new Control[] { labelFrom, textBoxFrom, checkBoxAll, labelTo, textBoxTo, radioAllProject, radioSelected, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// Distances always show with a dot as the decimal mark, whatever the user's culture, to
        /// match the invariant parsing on OK; 2.5 shows as "2.5".
        /// </summary>
        private static string ToText(object value) => Convert.ToDouble(value).ToString(CultureInfo.InvariantCulture);

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            double from, to;
            // From is parsed even while its box is disabled, so it must still hold a number, and
            // it may be negative, while To must be zero or more. Float style takes surrounding
            // spaces and exponents ("1e3" is 1000) but no thousands separator, so "1,000" fails.
            // On a bad value that box gets focus and the dialog stays open with m_params
            // untouched.
            if (!double.TryParse(textBoxFrom.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out from))
            {
                textBoxFrom.Focus();
                return;
            }
            if (!double.TryParse(textBoxTo.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out to) || to < 0)
            {
                textBoxTo.Focus();
                return;
            }
            m_params["CopingDistanceFrom"] = from;
            m_params["CopingDistanceTo"] = to;
            m_params["CopingDistanceAll"] = checkBoxAll.Checked;
            m_params["CopingInAllProject"] = radioAllProject.Checked;
            m_params["CopingInSelectedElements"] = radioSelected.Checked;
            // Setting DialogResult closes the modal dialog, and this happens only after every
            // value has been stored.
            DialogResult = DialogResult.OK;
        }
    }
}
