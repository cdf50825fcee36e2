/*
 * Strips searching directions from end connections unless the rule's X-axis location is both
 * start/end full and double-sided, and supplies a matching direction callback. Apply and the
 * callback read the same fixed SDRule, so the one case where Apply keeps directions is the case
 * where the callback can produce them. For end point and end line rules the callback builds a
 * vector from the host's length-curve center; for every other rule it returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Model.DataObjects;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Geometry;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using _Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
using _ConnectionDirection = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.ConnectionDirection;

namespace ZenveFen.Revit.InsertExtensions.Intersections.Factories
{
	public class FreeStartEndAndEnd180ConnectionsDoublePossitonPlaceOnSingleSide
	{
		private readonly SDRule _rule;

		public FreeStartEndAndEnd180ConnectionsDoublePossitonPlaceOnSingleSide(SDRule rule)
		{
			_rule = rule;
		}

		public List<EndConnectionData> Apply(List<EndConnectionData> joins)
		{
		    try
		    {
		        // Outcomes: start/end full and single-sided clears, not start/end full clears, and
		        // start/end full and double-sided keeps every SearchingDirection.
		        if (_rule.XAxis.Location.IsStartEndFull())
		        {
                    if (!_rule.XAxis.Location.IsDoubleSidedLocation())
                    {
                        joins?.Where(x => x.SearchingDirection != null).ForEachExt(x => x.SearchingDirection = null);
		            }
		        }
		        else
		        {
                    joins?.Where(x => x.SearchingDirection != null).ForEachExt(x => x.SearchingDirection = null);
                }
		    }
            catch
		    {
		    }

		    // On an exception the list comes back with only the entries processed before the
		    // failure cleared.
		    return joins;
	    }

	    public Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider()
	    {
		    if(_rule.IsEndPointRule() || _rule.IsEndLineRule())
				return GetSearchingDirectionLeftOrRightFromLButPerspective;
		    else
			    return (Line l1, Line l2, XYZ p, ElementHost h) => null;
	    }

	    private XYZ GetSearchingDirectionLeftOrRightFromLButPerspective(Line mainLine, Line otherElementLine, XYZ endPoint, ElementHost elementHost)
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
