using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The connection of a frame's end (the studs at the end of the wall and their offsets),
    /// picked from the configuration by the kind of join the wall makes there.
    /// </summary>
    public partial class EndFrameSegment
    {
        /// <summary>What the sheathing of the end reached before the last corner recalculation.</summary>
        public FrameEndPreviousSheathingState PreviousSheathingState { get; set; }

        /// <summary>
        /// The connection of the configuration for the join: that of the free end of the kind for
        /// free ends, of the V join of the kind for V joins, else that of the T, L (outer or inner)
        /// join; the plain free end for any other.
        /// </summary>
        public static RotatableConnectionBase PickConnectionConfigFromDefaultConfiguration(DefaultWallFrameInfo defaults, WallJoinType joinType)
        {
            if (defaults == null)
            {
                return null;
            }
            switch (joinType)
            {
                case WallJoinType.T:
                    return defaults.TConnectionConfig;
                case WallJoinType.L:
                    return defaults.LConnectionConfig;
                case WallJoinType.LI:
                    return defaults.LConnectionConfigInternal;
            }
            return defaults.GetFConnectionConfig(joinType) ?? defaults.GetVConnectionConfig(joinType) ?? defaults.FConnectionConfig;
        }

        /// <summary>A copy of the configuration's connection for the join that the end makes, for the end to keep.</summary>
        public static RotatableConnectionBase PickConnectionConfig(DefaultWallFrameInfo defaults, EndFrameSegment end)
        {
            return PickConnectionConfig(defaults, end?.JoinType ?? WallJoinType.F);
        }

        /// <summary>A copy of the configuration's connection for the join, for an end to keep.</summary>
        public static RotatableConnectionBase PickConnectionConfig(DefaultWallFrameInfo defaults, WallJoinType joinType)
        {
            RotatableConnectionBase source = PickConnectionConfigFromDefaultConfiguration(defaults, joinType);
            if (source == null)
            {
                return null;
            }
            var copy = new RotatableConnectionBase();
            copy.CopySettings(source);
            copy.ConnectionJoinType = source.ConnectionJoinType;
            return copy;
        }

        /// <summary>The end takes the configuration's connection for its join, and the kind of end that it sets.</summary>
        public void InitConnectionConfig(DefaultWallFrameInfo defaults)
        {
            RotatableConnectionBase connection = PickConnectionConfig(defaults, this);
            if (connection != null)
            {
                ConnectionConfig = connection;
                EndType = connection.ConnectionJoinType;
            }
        }

        public double GetSideStudOffset() => ConnectionConfig?.SideStudOffset ?? 0;

        public double GetSideStudOffsetSecond() => ConnectionConfig?.SideStudOffsetSecond ?? 0;

        /// <summary>The end of the wall's location line (0 or 1) that the end of the frame stands at.</summary>
        public int GetWallEnd(Wall wall)
        {
            Curve location = (wall?.Location as LocationCurve)?.Curve;
            Curve curve = ProfileCurve?.GetCurve();
            if (location == null || curve == null)
            {
                return Side == Frame.FrameSide.Right ? 1 : 0;
            }
            XYZ middle = (curve.GetEndPoint(0) + curve.GetEndPoint(1)) / 2;
            XYZ start = location.GetEndPoint(0);
            XYZ end = location.GetEndPoint(1);
            double toStart = new XYZ(middle.X - start.X, middle.Y - start.Y, 0).GetLength();
            double toEnd = new XYZ(middle.X - end.X, middle.Y - end.Y, 0).GetLength();
            return toStart <= toEnd ? 0 : 1;
        }

        /// <summary>The type of the first member of the end's connection, for the end's own join.</summary>
        public FamilySymbol GetWallEndFramingSymbol(Document doc, HostObjectProfileInLayer frameHostProfile, TotalFrame frame)
        {
            return GetWallEndFramingSymbol(JoinType, doc, frameHostProfile, frame);
        }

        public FamilySymbol GetWallEndFramingSymbol(WallJoinType joinType, Document doc, HostObjectProfileInLayer frameHostProfile, TotalFrame frame)
        {
            return GetWallEndFramingSymbol(joinType, doc, frameHostProfile, frame, out _);
        }

        /// <summary>
        /// The type of the first member of the end's connection (its own, else the
        /// configuration's for the join), and its width across the frame.
        /// </summary>
        public FamilySymbol GetWallEndFramingSymbol(WallJoinType joinType, Document doc, HostObjectProfileInLayer frameHostProfile, TotalFrame frame, out double dimensionInLeftToRightAxis)
        {
            RotatableConnectionBase connection = joinType == JoinType && ConnectionConfig != null
                ? ConnectionConfig
                : PickConnectionConfigFromDefaultConfiguration(frame?.DefaultFrameInfo?.DefaultWallFrame, joinType);
            return GetWallEndFramingSymbol(connection, connection?.ConnectionJoinType ?? EndType, joinType, doc, frameHostProfile, frame, out dimensionInLeftToRightAxis);
        }

        /// <summary>The type of the first member of the connection, in the frame's layer, and its width across the frame.</summary>
        public static FamilySymbol GetWallEndFramingSymbol(RotatableConnectionBase connection, FrameEndType endType, WallJoinType joinType, Document doc,
            HostObjectProfileInLayer frameHostProfile, TotalFrame frame, out double dimensionInLeftToRightAxis)
        {
            dimensionInLeftToRightAxis = 0;
            FamilySymbol symbol = connection?.CustomConnection?.Definition?.GetFirstSymbol(doc, frame?.GetCurrentLayerWidth() ?? 0);
            if (symbol != null)
            {
                dimensionInLeftToRightAxis = ZenveFen.ElementUtils.BeamUtils.GetB(symbol);
            }
            return symbol;
        }
    }
}
