/*
 * Holds a tree node's display name, tag, visibility flag, icon resource and preview icon resource.
 * Its plain get/set properties raise no change notifications, so a bound view is not told when a
 * value changes.
 */
using ZenveFen.Revit.WPFStyles;
using System.ComponentModel;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Nodes start visible, and the constructor fills every other value.
    /// </summary>
    public class TreeNodeInfoVM
    {
        private bool _isVisible = true;

        private string _displayName;

        private string _resourceImage;

        private string _previewResourceImage;

        /// <summary>
        /// Public field rather than a property. Its empty default is always replaced by the
        /// constructor's tag argument.
        /// </summary>
        public string TAG = "";

        public string PreviewResourceImage
        {
            get
            {
                return this._previewResourceImage;
            }
            set
            {
                this._previewResourceImage = value;
            }
        }

        public bool IsVisible
        {
            get
            {
                return this._isVisible;
            }
            set
            {
                this._isVisible = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return this._displayName;
            }
            set
            {
                this._displayName = value;
            }
        }

        public string ResourceImage
        {
            get
            {
                return this._resourceImage;
            }
            set
            {
                this._resourceImage = value;
            }
        }

        /// <summary>
        /// Assigns the backing fields directly. The setters only store the value, so using them
        /// would give the same result.
        /// </summary>
        public TreeNodeInfoVM(string name, string imageResource, string tag, string previewImageResource)
        {
            this._displayName = name;
            this._resourceImage = imageResource;
            this._previewResourceImage = previewImageResource;
            TAG = tag;
        }
    }
}
