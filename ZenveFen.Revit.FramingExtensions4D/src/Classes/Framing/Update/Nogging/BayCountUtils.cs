/*
 * Maps an L-type nogging bay setting to StartSide, EndSide or BothSides according to which ends of
 * a frame carry a matching join type, and tells whether one frame end matches such a setting. The
 * public GetLBayPosition reads the left and right end segments, builds a start flag and an end
 * flag with the test for the given setting, and passes both flags to the private overload.
 * IsWallEndSetAsPlaceNoggingsInsideJoin applies the same setting-to-join pairings to a single end.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
	public static class BayCountUtils
	{
		/// <summary>
		/// The left end counts as the start and the right end as the end. A null end segment gives
		/// a false flag. Settings outside the six listed cases are returned unchanged.
		/// </summary>
		public static BaysPossitionType GetLBayPosition(TotalFrame frame, BaysPossitionType bayPosition)
		{
			var leftWallJoinType = frame.GetLeftEndFrameSegment();
			var rightWallJoinType = frame.GetRightEndFrameSegment();
			switch (bayPosition)
			{
				case BaysPossitionType.LCorner:
				{
					// LCorner accepts any join that IsLJoin reports, while LOuterCorner and
					// LInnerCorner each require exactly one join type.
					bool isStartL= leftWallJoinType?.JoinType.IsLJoin() ?? false;
					bool isEndL = rightWallJoinType?.JoinType.IsLJoin() ?? false;
					// Example: an LInnerCorner setting with an LI join on the left and an L join
					// on the right gives StartSide.
					bayPosition = GetLBayPosition(bayPosition, isStartL, isEndL);
					break;
				}
				case BaysPossitionType.LOuterCorner:
				{
					bool isStartL= leftWallJoinType?.JoinType == WallJoinType.L;
					bool isEndL = rightWallJoinType?.JoinType == WallJoinType.L;
					bayPosition = GetLBayPosition(bayPosition, isStartL, isEndL);
					break;
				}
				case BaysPossitionType.LInnerCorner:
				{
					bool isStartL= leftWallJoinType?.JoinType == WallJoinType.LI;
					bool isEndL = rightWallJoinType?.JoinType == WallJoinType.LI;
					bayPosition = GetLBayPosition(bayPosition, isStartL, isEndL);
					break;
				}

				case BaysPossitionType.LButt:
				{
					// LButt is the broad case for free L joins; LButtInnerCorner and
					// LButtOuterCorner narrow it to FLI and FLE.
					bool isStartL= leftWallJoinType?.JoinType.IsFreeLJoin() ?? false;
					bool isEndL = rightWallJoinType?.JoinType.IsFreeLJoin() ?? false;
					bayPosition = GetLBayPosition(bayPosition, isStartL, isEndL);
					break;
				}
				case BaysPossitionType.LButtInnerCorner:
				{
					bool isStartL= leftWallJoinType?.JoinType == WallJoinType.FLI;
					bool isEndL = rightWallJoinType?.JoinType == WallJoinType.FLI;
					bayPosition = GetLBayPosition(bayPosition, isStartL, isEndL);
					break;
				}
				case BaysPossitionType.LButtOuterCorner:
				{
					bool isStartL= leftWallJoinType?.JoinType == WallJoinType.FLE;
					bool isEndL = rightWallJoinType?.JoinType == WallJoinType.FLE;
					bayPosition = GetLBayPosition(bayPosition, isStartL, isEndL);
					break;
				}
			}
			return bayPosition;
		}

		/// <summary>
		/// When neither flag is set, the incoming position comes back as is, so LCorner with no
		/// matching end stays LCorner.
		/// </summary>
		private static BaysPossitionType GetLBayPosition(BaysPossitionType bayPosition, bool isStartL, bool isEndL)
		{
			if (isStartL && isEndL)
			{
				bayPosition = BaysPossitionType.BothSides;
			}
			else if (isStartL)
			{
				bayPosition = BaysPossitionType.StartSide;
			}
			else if (isEndL)
			{
				bayPosition = BaysPossitionType.EndSide;
			}

			return bayPosition;
		}

		/// <summary>
		/// Returns false for a null segment or for any setting that IsLConnection rejects.
		/// Otherwise it returns true only when the end's join type fits the setting by the same
		/// pairings used in GetLBayPosition.
		/// </summary>
		public static bool IsWallEndSetAsPlaceNoggingsInsideJoin(EndFrameSegment frameEndSegment, BaysPossitionType bayPosition)
		{
			if (bayPosition.IsLConnection() && frameEndSegment != null)
			{
				// Because && binds tighter than ||, each side of the || is a join test paired with
				// its setting.
				if (frameEndSegment.JoinType.IsLJoin() && bayPosition == BaysPossitionType.LCorner || frameEndSegment.JoinType.IsFreeLJoin() && bayPosition == BaysPossitionType.LButt)
				{ return true; }
				if (bayPosition == BaysPossitionType.LOuterCorner && frameEndSegment.JoinType == WallJoinType.L  ||
					 bayPosition == BaysPossitionType.LInnerCorner && frameEndSegment.JoinType == WallJoinType.LI ||
					 bayPosition == BaysPossitionType.LButtInnerCorner && frameEndSegment.JoinType == WallJoinType.FLI ||
					 bayPosition == BaysPossitionType.LButtOuterCorner && frameEndSegment.JoinType == WallJoinType.FLE)
				{
					return true;
				}
			}
			return false;
		}
	}
}
