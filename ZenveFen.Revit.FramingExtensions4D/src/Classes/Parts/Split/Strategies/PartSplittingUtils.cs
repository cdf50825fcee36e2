/*
 * Applies gap and division-profile settings to the volume-division method of a PartMaker. The
 * vertical and horizontal wrappers read a SheathingLayout and feed SetGapAndDivisionProfile, while
 * SetDivisionProfile works from DivisionProfileData. The vertical path and SetDivisionProfile
 * consult IsProfileFlipNeeded, which reads the first part's left-to-right direction. The document
 * is regenerated only after a profile is assigned, and exceptions are swallowed, leaving whatever
 * was already set.
 */
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.BeamWithDivisionProfile;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using Autodesk.Revit.DB;
using System;
using System.Linq;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
	public class PartSplittingUtils
	{
		public static void SetVerticalGapAndDivisionProfile(PartMaker dividedPartMaker, SheathingLayout sheathingLayout)
		{
			SetGapAndDivisionProfile(dividedPartMaker,
				sheathingLayout.VerticalGap,
				sheathingLayout.GetVerticalDivisionSymbol()?.Id,
				sheathingLayout.VerticalDivisionProfileMirror,
				true,
				sheathingLayout.VerticalDivisionProfileAlongFlip);
		}

		/// <summary>
		/// Passes false for the flip-check flag, so horizontal divisions never get
		/// ProfileFlipAcross set here.
		/// </summary>
		public static void SetHorizontalGapAndDivisionProfile(PartMaker dividedPartMaker, SheathingLayout sheathingLayout)
		{
			SetGapAndDivisionProfile(dividedPartMaker,
				sheathingLayout.Gap,
				sheathingLayout.GetHorizontalDivisionSymbol()?.Id,
				sheathingLayout.HorizontalDivisionProfileMirror,
				false,
				sheathingLayout.HorizontalDivisionProfileAlongFlip);
		}

		public static void SetGapAndDivisionProfile(PartMaker dividedPartMaker, double gap, ElementId divisionSymbolId, bool mirrorDivisionProfile, bool isVerticalGapCalculateFlip, bool profileAlongFlip)
		{
			try
			{
				var method = PartUtils.GetPartMakerMethodToDivideVolumeFW(dividedPartMaker);
				// The gap is set even when no valid profile is given; the profile flags below are
				// only switched on here, never cleared.
				method.DivisionGap = gap;
				if (divisionSymbolId != null && divisionSymbolId != ElementId.InvalidElementId)
				{
					method.ProfileType = divisionSymbolId;
					if (mirrorDivisionProfile)
					{
						method.ProfileMatch = PartEdgeConditionOrientation.Mirror;
					}

					if (isVerticalGapCalculateFlip && IsProfileFlipNeeded(dividedPartMaker))
					{
						method.ProfileFlipAcross = true;
					}

					if (profileAlongFlip)
					{
						method.ProfileFlipAlong = true;
					}

					dividedPartMaker.Document.RegenerateDocument();
				}
			}
			catch
			{
			}
		}

		public static void SetDivisionProfile(PartMaker dividedPartMaker, DivisionProfileData data)
		{
			try
			{
				var method = PartUtils.GetPartMakerMethodToDivideVolumeFW(dividedPartMaker);
				if (data.ApplyDivisionProfile && data.DivisionProfile != ElementId.InvalidElementId)
				{
					method.ProfileType = data.DivisionProfile;
					if (IsProfileFlipNeeded(dividedPartMaker))
					{
						// When the orientation calls for a flip, the requested FlipAcross is
						// inverted rather than ignored.
						method.ProfileFlipAcross = !data.FlipAcross;
					}
					else
					{
						method.ProfileFlipAcross = data.FlipAcross;
					}
					// FlipAlong is only written when true, so an existing true value is left as it
					// is.
					if (data.FlipAlong)
					{
						method.ProfileFlipAlong = data.FlipAlong;
					}

					dividedPartMaker.Document.RegenerateDocument();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns false outside walls, when there are no parts, or on any exception. Otherwise the
		/// angle from LeftToRight to BasisX about BasisZ, taken modulo 2π, decides. For example,
		/// π/4 falls in the first range and gives false, exactly π gives false, 0 gives true and
		/// 3π/4 gives true.
		/// </summary>
		private static bool IsProfileFlipNeeded(PartMaker dividedPartMaker)
		{
			try
			{
				if (GLOBAL_STATE.IsWall())
				{
					var part = dividedPartMaker.GetParts().FirstOrDefault();
					if(part != null)
					{
						var frameVectors = FrameVectorBase.Get(part);
						
						var angle = frameVectors.LeftToRight.AngleOnPlaneTo(XYZ.BasisX, XYZ.BasisZ) % (Math.PI*2);
						
						var isZero = Utilities.DoubleUtilities.IsDoublesEqual(angle, 0)
						           || Utilities.DoubleUtilities.IsDoublesEqual(angle, Math.PI*2); /*0 rad*/
						var isNormalPosition = Utilities.DoubleUtilities.IsBetween(angle, 0, Math.PI/2); /*0 - PI/2 rad*/
						var isInvertedPosition = Utilities.DoubleUtilities.IsBetween(angle, Math.PI*(3/2d), Math.PI*2); /*3/2PI - 4/2PI rad*/
						var isPlus180deg = Utilities.DoubleUtilities.IsDoublesEqual(angle, Math.PI); /*180 stopni w rad*/
						
						var isReverse = (isNormalPosition || isInvertedPosition || isPlus180deg) && !isZero;
						
						return !isReverse;
					}
				}
			}
			catch
			{ /*ignoruj*/ }

			return false;
		}
	}
}
