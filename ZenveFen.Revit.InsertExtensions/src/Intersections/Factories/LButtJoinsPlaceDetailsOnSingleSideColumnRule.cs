/*
 * Column variant of the L-butt single-side rule. Apply clears every join's ConnectionDirection
 * whenever the X-axis location is not double-sided, without the start/end or left/right check the
 * other rules make. Its direction callback is returned for every rule kind and works from the main
 * line itself rather than from the host's curves.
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
	public class LButtJoinsPlaceDetailsOnSingleSideColumnRule : IPlaceDetailOnConnectionSideWhenDoublePossitionEnds
	{
	    private readonly SDRule _rule;

		public LButtJoinsPlaceDetailsOnSingleSideColumnRule(SDRule rule)
		{
		    _rule = rule;
		}

		public List<ConnectionData> Apply(List<ConnectionData> joins)
		{
		    try
		    {
                if (!_rule.XAxis.Location.IsDoubleSidedLocation())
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
		    // There is no rule-kind test here, unlike the other rules; the callback's own
		    // double-sided check is the only gate.
		    return PickSideWhenDoubleSideFound;
	    }

	    private XYZ PickSideWhenDoubleSideFound(Line mainLine, Line otherElementLine, XYZ endPoint,ElementHost elementHost)
	    {
	        if(_rule.XAxis.Location.IsDoubleSidedLocation())
	        {
	            // The vector runs from the middle of mainLine to endPoint and goes to PickVector
	            // together with mainLine's direction.
	            XYZ v = VectorUtils.GetVector(mainLine.GetCenter(), endPoint);
	            v = VectorUtils.PickVector(mainLine.Direction, v);
	            return v;
	        }

	        return null;
	    }
    }
}
