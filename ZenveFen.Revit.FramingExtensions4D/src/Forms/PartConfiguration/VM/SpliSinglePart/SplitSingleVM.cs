/*
 * Opens at most one modeless split-part window at a time. It remembers the horizontal sheathing
 * direction and the window geometry across sessions. ShowSpliPartForm restores the direction from
 * an XML file, builds the form with this object as its data context, applies saved size and
 * position, and shows it topmost. The static form field is the only record of an open window.
 * FormClosing saves the geometry, clears that field so a new window can open, sends an Escape key
 * press, and writes this object back to XML.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ZenveFen.Common.UI;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using ZenveFen.Revit.WPFStyles.Base;
using Ac.Mui;
using WindowsInput;
using WindowsInput.Native;
using ZenveFen.Utilities;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SpliSinglePart
{
    public class SplitSingleVM
    {
        /// <summary>
        /// This is static and shared by all instances. Every set of the instance property updates
        /// it, including the restore from file.
        /// </summary>
        [XmlIgnore] public static HorizontalSheathingDirection LastPickedHorizontalSheatingPlacementDirection;
        /// <summary>
        /// Non-null while a split window is open, and cleared in FormClosing.
        /// </summary>
        [XmlIgnore] public static SpliSinglePartForm modelessSplitForm;
        private HorizontalSheathingDirection horizontalSheatingPlacementDirection;

        public HorizontalSheathingDirection HorizontalSheatingPlacementDirection {
            get => horizontalSheatingPlacementDirection;
            set {
                horizontalSheatingPlacementDirection = value;
                LastPickedHorizontalSheatingPlacementDirection = value;
            }
        }

        /// <summary>
        /// Each get creates a new command. The parameter must be the Window to close.
        /// </summary>
        [XmlIgnore]
        public ICommand CloseCommand => new RelayCommandWithRS(o => ((Window) o).Close());

        public bool ShowSpliPartForm()
        {
            // Returns false without doing anything while a window is already open.
            if (!IsFormShowing())
            {
                try
                {
                    // Any failure while reading the file is swallowed, and the form still opens
                    // with the current direction.
                    var data =
                        AppDomainUtils.ApplicationData.DeserializeXml(typeof(SplitSingleVM),
                            "SplitSingleWindowDataSettings.xml") as SplitSingleVM;

                    if (data != null)
                    {
                        // Only the direction is taken from the file. Going through the property
                        // also updates the static last-picked value.
                        HorizontalSheatingPlacementDirection = data.HorizontalSheatingPlacementDirection;
                    }
                }
                catch
                {
                }

                modelessSplitForm = new SpliSinglePartForm();
                modelessSplitForm.DataContext = this;
                modelessSplitForm.Title = Localization.GetString("globalMessageSelectPartToSplit");
                RevitOwnerWindowHandler.SetOwner(modelessSplitForm);
                // Get can yield null, in which case the window keeps its default size and
                // position.
                var settings = ConfigurableWindowSettings.Get("SplitSingleWindowSettings.xml");
                settings?.ApplySettings(modelessSplitForm);
                // Without this handler the static field would stay set after the window closes,
                // and every later ShowSpliPartForm call would return false.
                modelessSplitForm.Closing += FormClosing;
                modelessSplitForm.Topmost = true;
                // The window appears without taking activation, so focus stays where it was.
                modelessSplitForm.ShowActivated = false;
                modelessSplitForm.Show();
                return true;
            }

            return false;
        }

        public static bool IsFormShowing()
        {
            return modelessSplitForm != null;
        }

        public void Close()
        {
            // Closing the window raises Closing, which runs FormClosing and clears the static
            // field.
            if (IsFormShowing()) modelessSplitForm.Close();
        }

        public void FormClosing(object sender, CancelEventArgs e)
        {
            try
            {
                // If sender is not a Window the cast throws, the outer catch ends the handler, and
                // neither the settings nor the static field are touched.
                var w = (Window) sender;
                var sets = new ConfigurableWindowSettings();
                sets.WindowSize = new Size(w.Width, w.Height);
                sets.WindowLocation = new Point(w.Left, w.Top);
                sets.Persist("SplitSingleWindowSettings.xml");
                // Cleared before the key press and the data save, so a failure in either still
                // lets a new window open.
                modelessSplitForm = null;
                var sim = new InputSimulator();
                // Sends a simulated Escape key press as system input to whichever window has
                // keyboard focus.
                sim.Keyboard.KeyPress(VirtualKeyCode.ESCAPE);
                try
                {
                    // Static fields and the XmlIgnore command are not written, so the file carries
                    // HorizontalSheatingPlacementDirection, which ShowSpliPartForm reads back.
                    AppDomainUtils.ApplicationData.SerializeXml(this, "SplitSingleWindowDataSettings.xml");
                }
                catch
                {
                }
            }
            catch
            {
            }
        }
    }
}
