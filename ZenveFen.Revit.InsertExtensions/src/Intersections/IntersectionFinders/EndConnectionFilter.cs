/*
 * Drops end connections that lose to a higher-priority connection reported by the
 * ConnectionFinderByRule given at construction. A first pass checks L-butt left/right connections
 * and a second pass checks LT butt left/right point connections. Each pass picks the start or end
 * set by the connection's ConnectedEndIndex. The finder is asked only about directions, so every
 * connection on the same end gets the same answer.
 */
using System.Collections.Generic;
using System.Linq;
using _ConnectionDirection = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.ConnectionDirection;
using ZenveFen.Revit.InsertExtensions.Model.DataObjects;

namespace ZenveFen.Revit.InsertExtensions.Intersections.IntersectionFinders
{
	public class EndConnectionFilter
	{
		private readonly ConnectionFinderByRule _connectionFinder;

	    /// <summary>
	    /// Connections whose ConnectedEndIndex is 1 use the End arrays, and every other index uses
	    /// the Start arrays.
	    /// </summary>
	    private readonly _ConnectionDirection[] _higherPriorityStartConnections = new[]
                    {
                        _ConnectionDirection.LButtStartLeftRightPoint,
                        _ConnectionDirection.LButtStartLeftRightFull
                    };

        private readonly _ConnectionDirection[] _higherPriorityEndConnections = new[]
		{
		    _ConnectionDirection.LButtEndLeftRightPoint,
		    _ConnectionDirection.LButtEndLeftRightFull
		};

        private readonly _ConnectionDirection[] _higherPriorityLtStartConnections = new[]
		{
		    _ConnectionDirection.LtStartButt_LeftRightPoint
		};

		private readonly _ConnectionDirection[] _higherPriorityLtEndConnections = new[]
		{
		    _ConnectionDirection.LtEndButt_LeftRightPoint
		};

		public EndConnectionFilter(ConnectionFinderByRule connectionFinder)
		{
			_connectionFinder = connectionFinder;
		}
		
		public IEnumerable<EndConnectionData> FilterOutIfHasOtherConnections(IEnumerable<EndConnectionData> connections)
		{
		    try
		    {
                // Copying to a list lets entries be removed; a null input throws here and is
                // returned as null by the catch.
                var connList = connections.ToList();
		        // Walking backward keeps RemoveAt from shifting entries not yet visited. For
		        // example, a connection with ConnectedEndIndex 1 is removed when the finder
		        // reports LButtEndLeftRightPoint or LButtEndLeftRightFull.
		        for (int i = connList.Count - 1; i >= 0; i--)
		        {
		            EndConnectionData conn = connList[i];
		            _ConnectionDirection[] higherPrioritiyConnections = _higherPriorityStartConnections;
		            if (conn.ConnectedEndIndex == 1)
		            {
		                higherPrioritiyConnections = _higherPriorityEndConnections;
		            }

		            if (_connectionFinder.HasConnectionOnDirections(higherPrioritiyConnections))
		            {
		                connList.RemoveAt(i);
		            }
		        }

		        for (int i = connList.Count - 1; i >= 0; i--)
		        {
		            EndConnectionData conn = connList[i];
		            _ConnectionDirection[] higherPrioritiyConnections = _higherPriorityLtStartConnections;
		            if (conn.ConnectedEndIndex == 1)
		            {
		                higherPrioritiyConnections = _higherPriorityLtEndConnections;
		            }

		            if (_connectionFinder.HasTOrLConnections(higherPrioritiyConnections))
		            {
		                connList.RemoveAt(i);
		            }
		        }

		        return connList;
		    }
		    catch
		    {
		        // ignored
		    }
            // Any failure discards partial filtering and gives back the unfiltered input.
            return connections;
		}
	}
}
