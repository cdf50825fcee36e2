/*
 * Extends WallJoinInfo with one wall, the end of that wall taking part in a join, and the
 * cross-join members meeting there. The cross-join flag and member list are set from outside.
 * GetCrossJoinMainCoreLine reads them to choose the member with the widest core.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.BID.WallJoins;
using ZenveFen.Revit.Extentions.BID.WallJoins.Enums;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public class  WallAndInteger : WallJoinInfo
    {
        
        /// <summary>
        /// Uses the base class's parameterless constructor, so only Wall and WallEnd are filled in.
        /// </summary>
        public WallAndInteger(Wall wall, int end)
        {
            Wall = wall;
            WallEnd = end;
        }

        /// <summary>
        /// Passes the full join description to the base and mirrors the first wall and its end into
        /// Wall and WallEnd.
        /// </summary>
        public WallAndInteger(Wall wall0, Wall wall1, WallConnectionType wct, WallJoinType wallJoinType, WallJoinType wall0jt, WallJoinType wall1jt, int wall0End, int wall1End) : base(wall0, wall1, wct, wallJoinType, wall0jt, wall1jt, wall0End, wall1End)
        {
            Wall = wall0;
            WallEnd = wall0End;
        }

        private bool _isCrossJoin;
        public bool IsCrossJoin
        {
            get
            {
                return _isCrossJoin;
            }
            set
            {
                _isCrossJoin = value;
            }
        }

        private List<TJoinCrossMember> _crossJoins;
        public List<TJoinCrossMember> CrossJoins
        {
            get
            {
                return _crossJoins;
            }
            set
            {
                _crossJoins = value;
            }
        }

        private Wall _wall;
        public Wall Wall
        {
            get
            {
                return _wall;
            }
            set
            {
                _wall = value;
            }
        }

        private int _wallEnd;
        public int WallEnd
        {
            get
            {
                return _wallEnd;
            }
            set
            {
                _wallEnd = value;
            }
        }

        /// <summary>
        /// Returns the CoreCurve of the CrossJoins member with the largest CoreWidth and outputs
        /// that member's first wall. Null members are skipped, and ties keep the earlier member
        /// because of the strict comparison; for example, widths 0.3, 0.5, 0.5 pick the second.
        /// When IsCrossJoin is false, CrossJoins is empty or null, or an error occurs first, both
        /// the curve and the wall stay null.
        /// </summary>
        public Curve GetCrossJoinMainCoreLine(out Wall wall)
        {
            wall = null;
            Curve result = null;
            try
            {
                if (IsCrossJoin)
                {
                    var maxCoreWall = double.MinValue;
                    foreach ( var item in CrossJoins)
                    {
                        if (item != null && item.CoreWidth > maxCoreWall)
                        {
                            
                            try
                            {
                                maxCoreWall = item.CoreWidth;
                                result = item.CoreCurve;
                                wall = item.Info._wall0;
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return result;
        }

    }
}
