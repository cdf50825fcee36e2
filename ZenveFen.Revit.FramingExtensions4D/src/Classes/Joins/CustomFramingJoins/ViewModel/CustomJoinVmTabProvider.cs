/*
 * Sets up the custom joins tab: its tag, displayed names, relative image folder and base image
 * name, all assigned before SetDefaultImages runs.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel {

    public class CustomJoinVmTabProvider : MouseMoveChangeImageTabBase {

        public CustomJoinVmTabProvider() {
            TAG = "CustomJoinTab";
            DisplayName = "Custom Joins";
            GroupBoxDisplayName = "Custom Joins";
            BaseImagePath = "..\\Resources\\Images\\Tabs\\CNC\\";
            BaseImageName = "CNC_Nailing_Tab1";
            SetDefaultImages();
        }
    }
}
