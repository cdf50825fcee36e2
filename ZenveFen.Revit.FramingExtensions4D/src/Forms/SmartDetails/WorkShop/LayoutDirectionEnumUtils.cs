/*
 * Decides whether a layout direction may be offered for a smart-detail rule. Default, Start, End
 * and StartEnd pass for any rule. ByGravityPoint is added for the point rules, selected by rule
 * name.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

public static class LayoutDirectionEnumUtils
{
	public static bool IsLayoutDirectionAllowed( LayoutDirection layoutdirectionEnum, SDRule rule, bool isLayout = true )
	{
		bool result = layoutdirectionEnum == LayoutDirection.Default || layoutdirectionEnum == LayoutDirection.End || layoutdirectionEnum == LayoutDirection.Start || layoutdirectionEnum == LayoutDirection.StartEnd;
		if( rule.RuleName == "PointEndFaces" )
		{
			result |= layoutdirectionEnum == LayoutDirection.ByGravityPoint;
		}
		else if( rule.RuleName == "PointBased" || rule.RuleName == "PointSideFaces" )
		{
			result |= layoutdirectionEnum == LayoutDirection.ByGravityPoint;
			// ConnectionCenter is unlocked only for PointBased or PointSideFaces rules whose
			// connection type is FloorPerimeter, so PointEndFaces never gets it.
			if( rule.ConnTypeSettings.ConnectionType == ConnectionType.FloorPerimeter )
			{
				result |= layoutdirectionEnum == LayoutDirection.ConnectionCenter;
			}
		}

		return result;
	}
}
