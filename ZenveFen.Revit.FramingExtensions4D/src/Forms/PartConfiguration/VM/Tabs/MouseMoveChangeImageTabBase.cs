/*
 * Base for tree-view tabs that swap their preview images while the pointer is over a settings
 * group. Each tab keeps an image folder and a file stem, and the two private setters build
 * TabInnerImage as the 2D path and TabOutterImage as the 3D path from them. When the hovered group
 * supplies DisplayImage or DisplayImageSecondary, that value is added as a suffix. The enter and
 * leave commands are created on first use for view bindings, and leaving restores the defaults.
 * GetBaseImagePath rewrites the folder from the global host type and steel-tool state each time an
 * image is built, so a later state change shows up on the next hover.
 */
using System;
using System.Windows.Input;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class MouseMoveChangeImageTabBase : TreeViewTabProviderBase
    {
        /// <summary>
        /// Subclasses assign these in their constructors before calling SetDefaultImages. With the
        /// empty defaults, the paths would be just "_2D.png" and "_3D.png".
        /// </summary>
        public string BaseImagePath = "";
        public string BaseImageName = "";
        private ICommand _mouseEnterCommand;
        private ICommand _mouseLeaveCommand;

        public void SetDefaultImages()
        {
            // Both images take the plain suffix, for example LConnectionTree_Tab1_3D.png and
            // LConnectionTree_Tab1_2D.png.
            SetSecondaryImage("");
            SetPrimaryImage("");
        }

        private void SetSecondaryImage(string parameter)
        {
            // With stem LConnectionTree_Tab1 and parameter 1 this yields
            // LConnectionTree_Tab1_3D_1.png. A null, empty or whitespace parameter gives the plain
            // _3D.png name.
            if (!string.IsNullOrWhiteSpace(parameter))
                TabOutterImage = GetBaseImagePath() + BaseImageName + "_3D_" + parameter + ".png";
            else
                TabOutterImage = GetBaseImagePath() + BaseImageName + "_3D.png";
        }

        /// <summary>
        /// Replace only has an effect when BaseImagePath contains the chosen root. Otherwise the
        /// path comes back unchanged. For example, with a wall host and the steel tool,
        /// …Resources\Images\Tabs\T\ becomes …Resources\ImagesM\Tabs\T\.
        /// </summary>
        private string GetBaseImagePath()
        {
            var steelResource =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images";
            // An ordinal, case-sensitive check selects the non-sheathing root, and the
            // substitutions below replace that root instead of the standard one.
            if (BaseImagePath.Contains("NonSheathingParts"))
            {
                steelResource =
                    @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\NonSheathingParts\Images";
                // Any host type other than wall picks the floor folder, metal when the steel tool
                // is active and wood otherwise.
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FRAME_HOST_TYPE.WALL)
                {
                    if (GLOBAL_STATE.IsSteelTool())
                        return BaseImagePath.Replace(steelResource,
                            @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\NonSheathingParts\ImagesFloorMetal");
                    else
                        return BaseImagePath.Replace(steelResource,
                            @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\NonSheathingParts\ImagesFloorWood");
                }
                else if (GLOBAL_STATE.IsSteelTool())
                    return BaseImagePath.Replace(steelResource,
                        @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\NonSheathingParts\ImagesM");
            }
            else
            {
                // Same choice as above, applied to the standard image root.
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FRAME_HOST_TYPE.WALL)
                {
                    if (GLOBAL_STATE.IsSteelTool())
                        return BaseImagePath.Replace(steelResource,
                            @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\ImagesFloorMetal");
                    else
                        return BaseImagePath.Replace(steelResource,
                            @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\ImagesFloorWood");
                }
                else if (GLOBAL_STATE.IsSteelTool())
                    return BaseImagePath.Replace(steelResource,
                        @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\ImagesM");
            }

            // Reached for a wall host without the steel tool, where the folder is used as given.
            return BaseImagePath;
        }

        private void SetPrimaryImage(string parameter)
        {
            // Same naming as the secondary image, but with _2D, for example
            // LConnectionTree_Tab1_2D_1.png.
            if (!string.IsNullOrWhiteSpace(parameter))
                TabInnerImage = GetBaseImagePath() + BaseImageName + "_2D_" + parameter + ".png";
            else
                TabInnerImage = GetBaseImagePath() + BaseImageName + "_2D.png";
        }

        [XmlIgnore]
        public ICommand MouseEnterCommand {
            get
            {
                // Built on first get. Setting the property to null makes the next get build a new
                // command.
                if (_mouseEnterCommand == null)
                    _mouseEnterCommand = new RelayCommandWithRS(param => { MouseEnter(param); });
                return _mouseEnterCommand;
            }
            set => _mouseEnterCommand = value;
        }

        [XmlIgnore]
        public ICommand MouseLeaveCommand {
            get
            {
                if (_mouseLeaveCommand == null)
                    _mouseLeaveCommand = new RelayCommandWithRS(param => { MouseLeave(param); });
                return _mouseLeaveCommand;
            }
            set => _mouseLeaveCommand = value;
        }

        /// <summary>
        /// Only a UiGroupCaption parameter changes the images. A null or any other type leaves them
        /// as they are, and any exception is swallowed so hovering never throws into the binding.
        /// </summary>
        private void MouseEnter(object param)
        {
            try
            {
                if (param != null)
                {
                    var group = param as UiGroupCaption;
                    if (group != null)
                    {
                        if (!String.IsNullOrWhiteSpace(group.DisplayImage))
                            SetPrimaryImage(group.DisplayImage);
                        else
                            SetPrimaryImage("");
                        if (!String.IsNullOrWhiteSpace(group.DisplayImageSecondary))
                            SetSecondaryImage(group.DisplayImageSecondary);
                        else
                            SetSecondaryImage("");
                    }
                }
            }
            catch
            {
            }
        }

        private void MouseLeave(object param)
        {
            // Always returns to the default images, whatever the parameter.
            SetDefaultImages();
        }
    }
}
