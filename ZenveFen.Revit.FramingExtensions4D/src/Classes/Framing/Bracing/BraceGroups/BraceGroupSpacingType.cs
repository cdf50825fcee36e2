/*
 * Five ways a brace group's spacing is set, from fixed spacing to fixed number.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
	public enum BraceGroupSpacingType
	{
		FixedSpacing,
		MaximalSpacing,
		FixedAngle,
		FixedNumber,
		FixedNumberCalculatedSpacing
	}
}
