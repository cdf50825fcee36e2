using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using Wall = Autodesk.Revit.DB.Wall;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Parts
{
    public class PartEndConnectionsFromHostHelper
    {
       
        private readonly WallFramingManager _frameManager;
        /// <summary>
        /// Stays 0 when the parent host is not a Wall.
        /// </summary>
        private readonly double _wallWidth = default(double);
        private readonly CoreConnectionInfo _partsParentWallCoreConnectionInfo;

        public PartEndConnectionsFromHostHelper(WallFramingManager frameManager,
            CoreConnectionInfo partsParentWallCoreConnectionInfo)
        {
            _frameManager = frameManager;
            _partsParentWallCoreConnectionInfo = partsParentWallCoreConnectionInfo;

            try
            {
                _wallWidth = (_frameManager.FrameHost.ParentHost as Wall).Width;
            }
            catch
            {
                //
            }
        }

        /// <summary>
        /// В случае, если всё тело является частью стены, то
        /// конец по умолчанию должен соединяться с концами стены
        /// в рамках отдельной панели панели. В случае если Part создавался
        /// методом деления, то может случиться, что какой-то из концов
        /// каркаса части будет соединён не с концом стены, а на делительной линии.
        /// Такой случай тоже обрабатывается
        /// </summary>
        /// <param name="leftEnd"></param>
        /// <param name="rightEnd"></param>
        /// <param name="framingSymbol"></param>
        /// <param name="defaultFrameInfo"></param>
        public void AssignFrameEndJoinsFromParentHost(EndFrameSegment leftEnd, EndFrameSegment rightEnd, FamilySymbol framingSymbol, DefaultWallFrameInfo defaultFrameInfo)
        {
            try
            {
                //R4.3.04 - bring inside
                var isLeftSetDone = false;
                var isRightSetDone = false;
                // Ends near the core start or core end take the parent wall's join type, end type
                // and V data.
                if (IsPointNearTheStart(leftEnd.ProfileCurve.GetStartPoint()))
                {
                    // The left end is matched to the core start. The right end is matched to the
                    // core end using its profile start point.
                    leftEnd.EndType = defaultFrameInfo.GetFrameEndType(_partsParentWallCoreConnectionInfo.CoreStartInfo._wall0JoinType);
                    leftEnd.JoinType = _partsParentWallCoreConnectionInfo.CoreStartInfo._wall0JoinType;
                    leftEnd.VJoinData = _partsParentWallCoreConnectionInfo.CoreStartInfo.GetVJoinData();
                    isLeftSetDone = true;
                }

                if (IsPointNearTheEnd(rightEnd.ProfileCurve.GetStartPoint()))
                {
                    rightEnd.EndType = defaultFrameInfo.GetFrameEndType(_partsParentWallCoreConnectionInfo.CoreEndInfo._wall0JoinType);
                    rightEnd.JoinType = _partsParentWallCoreConnectionInfo.CoreEndInfo._wall0JoinType;
                    rightEnd.VJoinData = _partsParentWallCoreConnectionInfo.CoreEndInfo.GetVJoinData();
                    isRightSetDone = true;
                }

                //R4.3 - для того, чтобы шаблоны отбора заработали в будущем для частей, делим ок.
                leftEnd.AngleBetweenConnectingWalls =
                    _partsParentWallCoreConnectionInfo.CoreStartInfo.AngleBetweenWalls;
                // The angles are copied for both ends even when the join types were not taken from
                // the wall.
                rightEnd.AngleBetweenConnectingWalls =
                    _partsParentWallCoreConnectionInfo.CoreEndInfo.AngleBetweenWalls;

                //Если всё пало
                //то есть Both конца не соответсвуют ядру стены,
                //то ищем нужные концы через SplitData
                if (!(isLeftSetDone && isRightSetDone))
                {
                    // Only ends still unset fall back to split-line detection. An ALL result
                    // leaves that end as it was, and any other result marks the end _CustomJoin.
                    var partEndsConnectionsFromDetailLines = new PartEndConnectionsDetection(_frameManager.FrameHost.DirectFrameHost as
                        Part, _frameManager);

                    //R4.3.04 - end condition - cancel algorithm
                    var result = partEndsConnectionsFromDetailLines.GetJoinTypes();
                    if (!isLeftSetDone && result.StartJoinType != WallJoinType.ALL)
                    {
                        leftEnd.EndType = FrameEndType._CustomJoin;
                        leftEnd.JoinType = result.StartJoinType;
                    }

                    if (!isRightSetDone && result.EndJoinType != WallJoinType.ALL)
                    {
                        rightEnd.EndType = FrameEndType._CustomJoin;
                        rightEnd.JoinType = result.EndJoinType;
                    }

                }
            }
            catch
            {
                //
            }
        }

        public bool IsPointNearTheStart(XYZ point)
        {
            try
            {
                // "Near" means closer than 1.5 wall widths along left-to-right. For example, a
                // wall 0.3 wide gives a limit of 0.45. Any exception gives false.
                return point.GetDistance(_partsParentWallCoreConnectionInfo.CoreStart, _frameManager.FramesVectors.LeftToRight)
                       < _wallWidth * 1.5;
            }
            catch {
                //
            }

            return false;
        }

        public bool IsPointNearTheEnd(XYZ point)
        {
            try
            {
                return point.GetDistance(_partsParentWallCoreConnectionInfo.CoreEnd, _frameManager.FramesVectors.LeftToRight)
                       < _wallWidth * 1.5;
            }
            catch
            {
                //
            }

            return false;
        }
    }
}
