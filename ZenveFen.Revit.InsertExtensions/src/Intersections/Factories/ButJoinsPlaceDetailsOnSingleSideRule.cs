/*
 * Decides, from one fixed SDRule, how butt joins keep or lose a placement side. Apply clears each
 * join's ConnectionDirection when the rule's X-axis location is start/end full but not
 * double-sided. GetDirectionProvider hands out a callback that returns a searching direction only
 * for end point or end line rules whose location is both double-sided and start/end full.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.InsertExtensions.Model.DataObjects;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using _Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
using _ConnectionDirection = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.ConnectionDirection;

namespace ZenveFen.Revit.InsertExtensions.Intersections.Factories
{
	public class ButJoinsPlaceDetailsOnSingleSideRule : IPlaceDetailOnConnectionSideWhenDoublePossitionEnds
	{
	    private readonly SDRule _rule;

		public ButJoinsPlaceDetailsOnSingleSideRule(SDRule rule)
		{
		    _rule = rule;
		}

		public List<ConnectionData> Apply(List<ConnectionData> joins)
		{
		    // Any exception is swallowed and the same list is returned, so joins cleared before
		    // the failure stay cleared.
		    try
		    {
		        if (_rule.XAxis.Location.IsStartEndFull() &&
		            !_rule.XAxis.Location.IsDoubleSidedLocation())
		        {
		            joins?.Where(x => x.ConnectionDirection != null).ForEachExt(x => x.ConnectionDirection = null);
		        }
            }
		    catch
		    {
                // ignored
		    }
		    return joins;
		}

	    public Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider()
	    {
	        // Every other rule kind gets a callback that returns null for any input.
	        if(_rule.IsEndPointRule() || _rule.IsEndLineRule())
	            return GetSearchingDirection;
            else
                return (Line l1, Line l2, XYZ p, ElementHost h) => null;
        }

        private XYZ GetSearchingDirection(Line mainLine, Line otherElementLine, XYZ endPoint,ElementHost elementHost)
        {
            if (_rule.XAxis.Location.IsDoubleSidedLocation() && _rule.XAxis.Location.IsStartEndFull())
            {
                // v runs from the center of the host's length curve to endPoint, so start and end
                // points give vectors of opposite sense; it then goes to PickVector together with
                // the host's location line direction.
                XYZ v = VectorUtils.GetVector(elementHost.LengthCurve.GetCenter(), endPoint);
                v = VectorUtils.PickVector(elementHost.GetLocationLineDirection(), v);
                return v;
            }
            return null;
        }
	}
}
