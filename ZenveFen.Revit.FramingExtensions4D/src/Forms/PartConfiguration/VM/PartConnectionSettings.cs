/*
 * Holds one connection's part settings: extension, gap, a split position given as a stud number or
 * as an offset from the end, and three flags. It also reports which kind of predefined split is in
 * force. XML serialization covers all of it except DisplayName. A nonzero stud number takes
 * precedence over the offset. It turns off IsSplitWithOffsetFromEndEnabled and makes the offset
 * check return false, and setting it raises a change notification for that flag so a bound view
 * can refresh it.
 */
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class PartConnectionSettings : UiGroupCaption
    {
        /// <summary>
        /// Zero means no split by stud number. Any other value, negatives included, counts as one.
        /// </summary>
        private int _splitAtStudPossition;

        [XmlIgnore]
        public string DisplayName { get; set; } = "";

        public PartConnectionSettings()
        {
        }

        public double PartExtension { get; set; }

        public int SplitAtStudPossition {
            get => _splitAtStudPossition;
            set {
                _splitAtStudPossition = value;
                // Raised for the dependent flag on every set, even when the value is unchanged. No
                // notification names SplitAtStudPossition itself here.
                OnPropertyChanged("IsSplitWithOffsetFromEndEnabled");
            }
        }

        public double Gap { get; set; }

        public bool BuildInPlace { get; set; }
        public bool ConnectToLinkedWall { get; set; }
        public bool Excluded { get; set; }

        public double SplitWithOffsetFromEnd { get; set; }

        /// <summary>
        /// With SplitAtStudPossition 3 this is false, and with 0 it is true, whatever the offset
        /// holds.
        /// </summary>
        public bool IsSplitWithOffsetFromEndEnabled => !HasPreDefinedSplitPositionByStudNumber();

        public bool HasPreDefinedSplitPositionByStudNumberOrOffset()
        {
            return HasPreDefinedSplitPositionByStudNumber() || HasPreDefinedSplitPositionWithOffsetFromEnd();
        }

        public bool HasPreDefinedSplitPositionByStudNumber()
        {
            return SplitAtStudPossition != 0;
        }

        public bool HasPreDefinedSplitPositionWithOffsetFromEnd()
        {
            // The stud number wins, so a stud position of 2 with an offset of 500 still returns
            // false. The offset must be strictly above zero as judged by DoubleUtilities, so zero
            // and negative offsets mean no offset split.
            return !HasPreDefinedSplitPositionByStudNumber() &&
                   DoubleUtilities.IsMoreAndNotEqual(SplitWithOffsetFromEnd, 0);
        }
    }
}
