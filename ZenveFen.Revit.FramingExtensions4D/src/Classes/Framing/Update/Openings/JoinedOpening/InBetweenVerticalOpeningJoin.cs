/*
 * Wraps one CommonVerticalSegmentsBetweenJoinedOpenings entry with its JoinedOpeningConfig and
 * with flags for where it sits in the joined opening and from which side it is inserted. Equals
 * identifies a join by its Left and Right item strings only. IsEqualTo also compares Common's item
 * and all three flags. Both return false instead of throwing when InBetween, one of its sides, or
 * other is null.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening
{
    /// <summary>
    /// Identifies the in-between vertical openings.
    /// </summary>
    public class InBetweenVerticalOpeningJoin : IEquatable<InBetweenVerticalOpeningJoin>
    {

        public CommonVerticalSegmentsBetweenJoinedOpenings InBetween { get; set; }
        public JoinedOpeningConfig Config { get; set; }

        private string _uid;

        /// <summary>
        /// Returns a unique string (GUID) identifier.
        /// The GUID is generated the first time it is requested.
        /// </summary>
        public string Uid { get { return _uid ?? (_uid = Guid.NewGuid().ToString()); } set { _uid = value; } }

        public bool IsMostLeftInBetweenInJoinedOpening { get; set; }
        public bool IsMostRightInBetweenInJoinedOpening { get; set; }
        public bool InsertFromRight { get; set; }

        /// <summary>
        /// True only when the join is inserted from the right and is not the leftmost in-between
        /// join.
        /// </summary>
        public bool IsFromRightReversable
        {
            get
            {
                return (!IsMostLeftInBetweenInJoinedOpening && InsertFromRight);
            }
        }

        public InBetweenVerticalOpeningJoin()
        {
        }

        /// <summary>
        /// The items are strings, so == compares UIDs by value, and two instances built separately
        /// for the same pair of openings are equal.
        /// </summary>
        public bool Equals(InBetweenVerticalOpeningJoin other)
        {
            try
            {
                return InBetween.Left.Item == other.InBetween.Left.Item &&
                        InBetween.Right.Item == other.InBetween.Right.Item;
            }
            catch { }

            return false;
        }

        internal bool IsEqualTo(InBetweenVerticalOpeningJoin other)
        {
            try
            {
                return IsMostLeftInBetweenInJoinedOpening.Equals(other.IsMostLeftInBetweenInJoinedOpening) &&
                               IsMostRightInBetweenInJoinedOpening.Equals(other.IsMostRightInBetweenInJoinedOpening) &&
                               InsertFromRight.Equals(other.InsertFromRight) &&
                               InBetween.Left.Item == other.InBetween.Left.Item &&
                               InBetween.Common.Item == other.InBetween.Common.Item &&
                               InBetween.Right.Item == other.InBetween.Right.Item;
            }
            catch { }

            return false;
        }
    }
}
