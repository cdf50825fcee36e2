/*
 * Chooses, for L-butt joins on non-column hosts, which side of a double position a detail goes on.
 * Apply clears ConnectionDirection on every join when the location is left/right full but
 * single-sided. GetDirectionProvider returns the left/right callback for side rules and the
 * start/end callback for end rules, with side checked first, and a null-returning one otherwise.
 * Each callback also requires the location to be double-sided plus its own full variant.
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
	public class LButtJoinsPlaceDetailsOnSingleSideRule : IPlaceDetailOnConnectionSideWhenDoublePossitionEnds
	{
	    private readonly SDRule _rule;

		public LButtJoinsPlaceDetailsOnSingleSideRule(SDRule rule)
		{
		    _rule = rule;
		}

		public List<ConnectionData> Apply(List<ConnectionData> joins)
		{
		    try
		    {
		        if (_rule.XAxis.Location.IsLeftRightFull() &&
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
	        if (_rule.IsSideRule())
	        {
	            return GetSearchingDirectionLeftOrRightFromLButPerspective;
	        }

            if (_rule.IsEndRule())
	        {
                return GetSearchingDirectionStartEndFromLButPerspective;
            }

            return (Line l1, Line l2, XYZ p, ElementHost h) => null;
        }

        private XYZ GetSearchingDirectionLeftOrRightFromLButPerspective(Line mainLine, Line otherElementLine, XYZ endPoint, ElementHost elementHost)
        {

            if (_rule.XAxis.Location.IsDoubleSidedLocation() && _rule.XAxis.Location.IsLeftRightFull())
            {
                // v2 is the offset from the host's length-curve center to endPoint; the width
                // curve is moved by it and tested against the other line's first endpoint to
                // decide which end of otherElementLine is p.
                XYZ v2 = endPoint - elementHost.LengthCurve.GetCenter();
                int p = elementHost.WidthCurve.MoveLine(v2).IsPointInLine(otherElementLine.GetEndPoint(0)) ? 0 : 1;
                // p2 is the other index: p 0 gives p2 1 and p 1 gives p2 0, so v1 is the unit
                // vector from endpoint p toward endpoint p2 along the other element's line.
                int p2 = Math.Abs(p - 1);
                XYZ v1 = (otherElementLine.GetEndPoint(p2) - otherElementLine.GetEndPoint(p)).Normalize();
                // This setting flips the result to the opposite side.
                if (_rule.ConnTypeSettings.PlaceDetailOnOppositeSideWhenLButt)
                {
                    v1 = v1.Negate();
                }
                return v1;
            }
 

            return null;
        }

        public XYZ GetSearchingDirectionStartEndFromLButPerspective(Line mainLine, Line otherElementLine, XYZ endPoint, ElementHost elementHost)
        {
            if (_rule.XAxis.Location.IsDoubleSidedLocation() && _rule.XAxis.Location.IsStartEndFull())
            {
                XYZ v = VectorUtils.GetVector(elementHost.LengthCurve.GetCenter(), endPoint);
                v = VectorUtils.PickVector(elementHost.GetLocationLineDirection(), v);
                return v;
            }
            return null;
        }
    }
}
