/*
 * Checks Location values against a smart-detail rule and sorts them by axis. IsLocationAllowed
 * maps height, end and side rules each to their three locations and rejects every value for any
 * other rule. The extension methods test whether a location is two-sided or belongs to one axis
 * group.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

public static class LocationEnumUtils
{
	public static bool IsLocationAllowed( Location locationEnum, SDRule rule )
	{
		// Checks run in this order, so a rule matching several predicates gets the height set
		// first.
		if( rule.IsHeightPointRule() || rule.IsHeightLineRule() || rule.IsHeightLineRuleCopy() )
		{
			return locationEnum == Location.Bottom || locationEnum == Location.None || locationEnum == Location.TopAndBottom;
		}
		else if( rule.IsEndPointRule() || rule.IsEndLineRule() )
		{
			return locationEnum == Location.End || locationEnum == Location.Start || locationEnum == Location.StartAndEnd;
		}
		else if( rule.IsSidePointRule() || rule.IsSideLineRule() )
		{
			return locationEnum == Location.Left || locationEnum == Location.Right || locationEnum == Location.LeftAndRight;
		}
		return false;
	}

	public static bool IsDoubleSidedLocation( this Location enu )
	{
		return enu == Location.LeftAndRight || enu == Location.TopAndBottom || enu == Location.StartAndEnd;
	}

	public static bool IsLeftRightFull( this Location enu )
	{
		return enu == Location.LeftAndRight || enu == Location.Left || enu == Location.Right;
	}

	public static bool IsTopBottomFull( this Location enu )
	{
		// None counts as part of the top/bottom group, matching the set allowed for height rules
		// above.
		return enu == Location.TopAndBottom || enu == Location.None || enu == Location.Bottom;
	}

	public static bool IsStartEndFull( this Location enu )
	{
		return enu == Location.StartAndEnd || enu == Location.Start || enu == Location.End;
	}
}
