/*
 * Pairs a horizontal and a vertical SheetDimensions and labels both for the settings tree.
 * InitDisplayAttributes chooses captions by whether the target is a part. It also sets image keys
 * that the hover logic in MouseMoveChangeImageTabBase appends to preview file names.
 * SheetDimensions stores a length and a width, can swap them on read through Flip, and
 * AllowsDimensions tests whether a piece fits in either orientation.
 */
using System.Xml.Serialization;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions
{
    public class SheatingDimensions
    {
        /// <summary>
        /// Both halves start as new instances, so they are only null if a setter is given null.
        /// </summary>
        private SheetDimensions horizontal = new SheetDimensions();

        private SheetDimensions vertical = new SheetDimensions();

        public SheatingDimensions()
        {
        }

        public SheetDimensions Vertical {
            get => vertical;
            set => vertical = value;
        }

        public SheetDimensions Horizontal {
            get => horizontal;
            set => horizontal = value;
        }

        public void InitDisplayAttributes(bool isPart)
        {
            // The sheathing caption is written first and then replaced when isPart is true.
            Horizontal.DisplayName = Localization.GetString("globalCaptionHorizontalSheating");
            if (isPart)
                Horizontal.DisplayName = Localization.GetString("globalCaptionHorizontal");
            Horizontal.DisplayImage = "2";
            // An empty secondary key makes the tab fall back to its plain 3D image on hover.
            Horizontal.DisplayImageSecondary = "";

            Vertical.DisplayName = Localization.GetString("globalCaptionVerticalSheating");
            if (isPart)
                Vertical.DisplayName = Localization.GetString("globalCaptionVertical");
            Vertical.DisplayImage = "1";
            Vertical.DisplayImageSecondary = "";
        }
    }

    public class SheetDimensions : UiGroupCaption
    {
        private double length;
        private double width;
        /// <summary>
        /// This field is private, so XmlSerializer does not write it. It only changes what the
        /// Width and Length getters return.
        /// </summary>
        private bool dimensionsFliped;

        public SheetDimensions()
        {
        }

        /// <summary>
        /// With length 2500, width 1250 and the flip on, Width reads 2500 and Length reads 1250.
        /// The setter always writes the raw field, and a flipped instance serializes the swapped
        /// values.
        /// </summary>
        public double Width {
            get
            {
                if (dimensionsFliped)
                    return length;
                return width;
            }
            set => width = value;
        }

        [XmlIgnore] public double Height { get; set; }

        public double Length {
            get
            {
                if (dimensionsFliped)
                    return width;
                return length;
            }
            set => length = value;
        }

        /// <summary>
        /// Sets the flag rather than toggling it, so calling Flip(true) twice leaves the sizes
        /// swapped.
        /// </summary>
        internal void Flip(bool flip)
        {
            dimensionsFliped = flip;
        }

        /// <summary>
        /// With Length 2500 and Width 1250, the pair (1200, 2400) fails the first test and passes
        /// the rotated one, so it returns true. The pair (1300, 1300) fails both. Both orientations
        /// are checked, so the flip state never changes the result.
        /// </summary>
        internal bool AllowsDimensions(double d1, double d2)
        {
            if (DoubleUtilities.IsLessOrEqual(d1, Length) && DoubleUtilities.IsLessOrEqual(d2, Width)) return true;
            if (DoubleUtilities.IsLessOrEqual(d1, Width) && DoubleUtilities.IsLessOrEqual(d2, Length)) return true;
            return false;
        }
    }
}
