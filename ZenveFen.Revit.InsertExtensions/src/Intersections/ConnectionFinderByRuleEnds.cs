/*
 * Maps each ConnectionDirection to the end connection data that ConnectionFinderByRule returns for
 * it. It draws on the class's connection fields and its two-argument GetConnectionEnds overload.
 * The directions fall into three families: plain end joins, L-butt joins and T-butt joins. Each
 * family has a whole form, a start-only form and an end-only form. An unlisted direction gives an
 * empty sequence, never null.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.InsertExtensions.Model.DataObjects;

namespace ZenveFen.Revit.InsertExtensions.Intersections
{
    public partial class ConnectionFinderByRule
    {
        /// <summary>
        /// The host's ends joined in the direction's way: plain end joins (dropped where an L-butt or
        /// L-T join of higher priority stands at that end), L-butt joins and T-butt joins, at both ends,
        /// the start or the end; no ends for other directions.
        /// </summary>
        public IEnumerable<EndConnectionData> GetConnectionEnds(ConnectionDirection connectionDirection)
        {
            switch (connectionDirection)
            {
                // Only the three plain end-join branches run their result through
                // _endConnectionFilter, and each of them passes _emptyConnection as the second
                // argument.
                case ConnectionDirection.EndConnection:
                    return _endConnectionFilter.FilterOutIfHasOtherConnections(GetConnectionEnds(_endConnection, _emptyConnection));
                case ConnectionDirection.EndConnectionStart:
                    return _endConnectionFilter.FilterOutIfHasOtherConnections(GetConnectionEnds(_endConnectionStart, _emptyConnection));
                case ConnectionDirection.EndConnectionEnd:
                    return _endConnectionFilter.FilterOutIfHasOtherConnections(GetConnectionEnds(_endConnectionEnd, _emptyConnection));
                case ConnectionDirection.LButtConnection:
                // The double L-butt full and point directions get exactly the same ends as
                // LButtConnection. The start and end branches below group their full and point
                // forms in the same way.
                case ConnectionDirection.DoubleLButtLeftRightFull:
                case ConnectionDirection.DoubleLButtLeftRightPoint:
                    return GetConnectionEnds(_lButtConnection, _lConnection);
                case ConnectionDirection.LButtStartConnection:
                case ConnectionDirection.LButtStartLeftRightFull:
                case ConnectionDirection.LButtStartLeftRightPoint:
                    return GetConnectionEnds(_lButtStartConnection, _lConnectionStart);
                case ConnectionDirection.LButtEndConnection:
                case ConnectionDirection.LButtEndLeftRightFull:
                case ConnectionDirection.LButtEndLeftRightPoint:
                    return GetConnectionEnds(_lButtEndConnection, _lConnectionEnd);
                // Every T-butt branch passes _tConnection as the second argument, whether it asks
                // for both ends, the start or the end; only the first field changes.
                case ConnectionDirection.TButtConnection:
                case ConnectionDirection.DLt_Straight_LeftRight:
                    return GetConnectionEnds(_tButtConnection, _tConnection);
                case ConnectionDirection.TButtConnectionStart:
                case ConnectionDirection.LtStartButt_LeftRightPoint:
                    return GetConnectionEnds(_tButtStartConnection, _tConnection);
                case ConnectionDirection.TButtConnectionEnd:
                case ConnectionDirection.LtEndButt_LeftRightPoint:
                    return GetConnectionEnds(_tButtEndConnection, _tConnection);
                // Any direction not listed above falls here, so callers can enumerate the result
                // without a null check.
                default:
                    return Enumerable.Empty<EndConnectionData>();
            }
        }
    }
}
