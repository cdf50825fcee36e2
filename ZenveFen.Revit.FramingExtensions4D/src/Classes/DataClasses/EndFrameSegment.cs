using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VJoin;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// One end of a frame: the line of the wall end, how the wall joins there (L, T, V, free...)
    /// and the end configuration its studs are framed with.
    /// </summary>
    public partial class EndFrameSegment : VerticalFrameSegment, IProfileCurve
    {
        public EndFrameSegment()
        {
        }

        public EndFrameSegment(Curve curve, int number, FrameSide side, FrameEndType endType, WallJoinType joinType, VJoinData vJoinData)
        {
            ProfileCurve = new ProfileCurve(curve);
            Number = number;
            Side = side;
            EndType = endType;
            JoinType = joinType;
            VJoinData = vJoinData;
            UID = Guid.NewGuid().ToString();
        }

        public FrameEndType EndType { get; set; }

        public WallJoinType JoinType { get; set; }

        public VJoinData VJoinData { get; set; }

        public RotatableConnectionBase ConnectionConfig { get; set; }

        /// <summary>Angle between this wall and the wall it joins at this end.</summary>
        public double AngleBetweenConnectingWalls { get; set; }

        /// <summary>An end of a split panel whose configuration was taken from the opposite end.</summary>
        public bool IsFSplitedEndAndFlippedToOpposite { get; set; }

        /// <summary>The top and bottom profiles meet at this end, so it has no side and no studs.</summary>
        public bool IsInTriangleEnd { get; set; }

        /// <summary>Uid of the element whose placing deleted this end's beams; empty when none did.</summary>
        public string ThisElementUidDeletedThisFrameEndBeams { get; set; }

        public bool IsTriangle() => IsInTriangleEnd;

        /// <summary>The end configuration places no studs and no blocks.</summary>
        public bool IsEmptyWallEndConfig()
        {
            if (EndType.IsCustomJoin())
            {
                return false;
            }
            return FrameEndTypeUtils.GetCountInYDirectionFirst(EndType) == 0 &&
                   FrameEndTypeUtils.GetCountInYDirectionLast(EndType) == 0 &&
                   FrameEndTypeUtils.GetCountAndSindeInXDirection(EndType, out _) == 0;
        }

        /// <summary>A copy of this end's data that keeps the uid and the placed beams of existing.</summary>
        public EndFrameSegment CloneWithUID(EndFrameSegment existing)
        {
            var clone = (EndFrameSegment)MemberwiseClone();
            clone.ProfileCurve = (ProfileCurve ?? new ProfileCurve()).CopyWithBeamsOf(existing?.ProfileCurve);
            clone.UID = existing?.UID ?? UID;
            return clone;
        }
    }
}
