using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A point of the top or bottom profile where two profile segments meet: the uids of the
    /// segments on its left and right, and the ridge stud that stands there.
    /// </summary>
    public class ProfileNode
    {
        public ProfileNode()
        {
            UID = Guid.NewGuid().ToString();
        }

        public ProfileNode(string leftSegmentUid, string rightSegmentUid) : this()
        {
            LeftSegmentUID = leftSegmentUid;
            RightSegmentUID = rightSegmentUid;
        }

        public string UID { get; set; }

        public string LeftSegmentUID { get; set; }

        public string RightSegmentUID { get; set; }

        /// <summary>The node no longer stands in the profile; its ridge beams are to be removed.</summary>
        public bool Deleted { get; set; }

        /// <summary>The segments meet at a corner that needs a vertical stud under the node.</summary>
        public bool NeedsVerticalStud { get; set; }

        /// <summary>The node is the highest point of the profile.</summary>
        public bool IsHighestRidge { get; set; }

        public Ridge Ridge { get; set; }

        /// <summary>
        /// How far along the frame the node lies from the frame's centre, which the stud spacing
        /// counts from; 0 where the spacing starts at the node itself (an end cut by an opening) or
        /// the frame counts no such distance.
        /// </summary>
        public double DLR { get; set; }

        /// <summary>
        /// A copy of this node's place and ridge that keeps the uids and the placed ridge beams of
        /// existing, so that the beams already in the model stay with the updated node.
        /// </summary>
        public T CloneWithUID<T>(T existing) where T : ProfileNode
        {
            var clone = (T)MemberwiseClone();
            clone.UID = existing?.UID ?? UID;
            if (Ridge != null)
            {
                clone.Ridge = new Ridge
                {
                    UID = existing?.Ridge?.UID ?? Ridge.UID,
                    RidgeType = Ridge.RidgeType,
                    TopUID = Ridge.TopUID,
                    BottomUID = Ridge.BottomUID,
                    ProfileCurve = Ridge.ProfileCurve?.CopyWithBeamsOf(existing?.Ridge?.ProfileCurve)
                };
            }
            return clone;
        }
    }
}
