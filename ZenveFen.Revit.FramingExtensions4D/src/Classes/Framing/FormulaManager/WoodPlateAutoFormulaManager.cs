/*
 * Computes the start and end extensions of a framing beam from parameters stored on the Revit
 * element, and writes them back to the element. Calculate first runs FillParameters, which copies
 * every input into fields. The formula methods then read only those fields, so their results match
 * a beam only after that beam has been filled. Each end's extension is built in
 * Calculated_*_Extension_Base from lengthen values scaled by the trimmed slope angle, plus the
 * split lengthen and user formula, minus the B_* cutback sum. Roof-only terms may then be added.
 * Slope_Angle_*_T picks the trimmed angle for each kind of member and feeds most of the cutback
 * pieces.
 */
using Autodesk.Revit.DB;

using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FormulaManager
{
	public class WoodPlateAutoFormulaManager : AutoFormulaManagerBase, IBeamFormulaCalculator
    {
		/// <summary>
		/// Formula inputs. FillParameters overwrites these on every call, so an instance reused for
		/// another beam never mixes values, except for the FM numbers when reading them fails.
		/// </summary>
		protected double Roof_Slope;
		protected double d;
		protected double b;
		protected double d_True;
		protected double _d;
		protected double HP;
		protected bool Insert_Right;
		protected bool Insert_Left;
		protected bool Rotated;
		protected bool Header;
		protected bool Butt_End_Join;
		protected double Length;
		protected double Split_Lengthen_Start;
		protected double Split_Lengthen_End;
		protected double Lengthen_End;
		protected double Lengthen_Start;
		private double SAFE_TAN_COS_sin;
		protected double Slope_Angle_Start;
		protected double Slope_Angle_End;
		protected double Slope;
		protected bool TopAndBottomPlate;
		protected double Join_Angle_Start;
		protected double Join_Angle_End;
		protected bool Left;
		protected bool Right;
		protected double Start_Flange;
		protected double End_Flange;
		protected double End_Gap;
		private double LengthenStartType;
		private double LengthenEndType;
		private bool FM_Start;
		private bool FM_End;
		private int FM_Start_Number;
		private int FM_End_Number;
		/// <summary>
		/// When this holds a value, it replaces the "#d" parameter as the source of _d.
		/// </summary>
		protected double? _currentLayerWidth;
		/// <summary>
		/// When true, Calculate writes recomputed Slope_Angle_*_T and Rotated values to the beam;
		/// when false, it writes zero to both angle parameters.
		/// </summary>
		private bool _recalculateV;
		private double User_End_Formula;
		private double User_Start_Formula;
		private double Cutback_S;
		private double Cutback_E;
		private bool Sill;
		private bool Top_Header;
		private bool Extend_Start_Configuration;
		private bool Extend_End_Configuration;
		private bool Rotated_180;
		private bool TopDirection;
		private bool _isCornerBrace;
		private bool _isBrace;
		private bool _isBraceGroup;
		private bool Start_TB;
		private bool End_TB;
		private double HH;
		private double Slope_Angle;
		private double Slope_Angle_Start_SF;
		private double Slope_Angle_End_SF;
		private double Slope_Angle_Start_Spaces;
		private double Slope_Angle_End_Spaces;
		private bool RotatedBySlope;
		/// <summary>
		/// Supplies the tools settings used by the 90 and roof terms and the bracing lookups that
		/// classify the beam.
		/// </summary>
		private readonly TotalFrame _frame;

		public WoodPlateAutoFormulaManager(double? currentLayerWidth, bool recalculateV, TotalFrame frame)
		{
			_frame = frame;
			_currentLayerWidth = currentLayerWidth;
			_recalculateV = recalculateV;
		}


		protected double L_Roof()
		{
			// Half of d projected through the roof slope plus half of b stretched by the slope;
			// abs is applied only to the tangent part.
			double _L_Roof = d / 2 * tan(abs(Roof_Slope)) + b / 2 / cos(Roof_Slope);
			return _L_Roof;
		}

		protected double B_Roof()
		{
			double _B_Roof = b / cos(Roof_Slope);
			return _B_Roof;
		}

		protected double LT_Roof()
		{
			// ProfileHorizontalOffset already contains HP, so the outer +HP and -HP cancel to a
			// single HP. For example, with HP = 10, a zero roof slope, b = 2 and no insert offset,
			// the result is 11.
			double _LT_Roof = HP + Iif(IsZero(Roof_Slope), b / 2, L_Roof()) + ProfileHorizontalOffset() - HP;
			return _LT_Roof;
		}

		protected double LB_Roof()
		{
			// Mirror of LT_Roof with the half width subtracted. The same inputs give 9.
			double _LB_Roof = HP - Iif(IsZero(Roof_Slope), b / 2, L_Roof()) + ProfileHorizontalOffset() - HP;
			return _LB_Roof;
		}

		protected double ProfileHorizontalOffset()
		{
			// Nonzero only when exactly one insert side is set and the member is not rotated. For
			// example, with _d = 6, d = 4 and Insert_Right only, the result is HP + 1; Insert_Left
			// only gives HP - 1.
			double _ProfileHorizontalOffset = HP + Iif(and(Insert_Right, not(Insert_Left), not(Rotated)), _d / 2 - d / 2,
				Iif(and(Insert_Left, not(Insert_Right), not(Rotated)), -(_d / 2 - d / 2),
				0));
			return _ProfileHorizontalOffset;
		}

		protected double Get_d_True()
		{
			// Falls back to d when _d is zero or negative, so a missing "#d" value makes d_True
			// equal d and turns off the B_*_Add corrections.
			double _d_True = Iif(_d > 0, _d, d);
			return _d_True;
		}

		protected double ProfileVerticalOffset()
		{
			// Unlike the horizontal offset, this ignores Rotated. The sign flip on _d > d makes
			// the shift always +|_d - d|/2 for right-only and -|_d - d|/2 for left-only. For
			// example, _d = 4 and d = 6 with Insert_Right gives HP + 1.
			double _ProfileVerticalOffset = HP + Iif(and(Insert_Right, not(Insert_Left)), Iif(_d > d, 1, -1) * (_d / 2 - d / 2), Iif(and(Insert_Left, not(Insert_Right)), Iif(_d > d, -1, 1) * (_d / 2 - d / 2), 0));
			return _ProfileVerticalOffset;
		}

		protected double Slope_Angle_Start_T()
		{
			// The checks run in order: corner brace, plain brace, brace group, then the general
			// case. A beam that is both a corner brace and a brace group therefore takes the
			// corner brace branch.
			if (_isCornerBrace)
			{
				// Rotation 180 only by corner brace rotation
				return Iif(IsZero(abs(Slope_Angle_Start)), 0, Iif(TopDirection,
				Iif(Rotated_180, Slope_Angle_Start, -(_90 - Slope_Angle_Start)),
				Iif(Rotated_180, -Slope_Angle_Start, _90 - Slope_Angle_Start)
				));
			}
			// IsBrace excludes corner braces, so this branch sees only non-corner braces. FM_Start
			// flips the sign of the complement of the start angle.
			if (_isBrace)
			{
				return Iif(IsZero(abs(Slope_Angle_Start)), 0,
					Iif(FM_Start,
					-(_90 - Slope_Angle_Start), 
					_90 - Slope_Angle_Start
				));
			}
			if (_isBraceGroup)
			{
				// Brace groups ignore the end angle and use the member slope, negated unless the
				// member is Rotated.
				return Iif(Rotated, Slope, -Slope);
			}
			// In the general case, a quarter-turn end angle gives 0. An end angle equal to the
			// slope, or any end of a top or bottom plate, keeps the raw angle. If the slope and
			// angle sum to a quarter turn, the result is the slope. Otherwise the result is the
			// complement of the angle, carrying the angle's sign.
			return Iif(Is90(abs(Slope_Angle_Start)), 0,
					Iif(or(IsEqual(Slope, Slope_Angle_Start),
					TopAndBottomPlate), Slope_Angle_Start, Iif(Is90(abs(Slope) + abs(Slope_Angle_Start)), 
					Slope, Iif(Slope_Angle_Start > 0, _90 - Slope_Angle_Start,
					Iif(Slope_Angle_Start < 0, -(_90 - abs(Slope_Angle_Start)), 
					0)))));
		}

		protected double Slope_Angle_End_T()
		{
			// Mirrors the start logic, but the signs of the corner brace results are swapped
			// relative to the start end.
			if (_isCornerBrace)
			{
				// Rotation 180 only by corner brace rotation
				return Iif(IsZero(abs(Slope_Angle_End)), 0, Iif(TopDirection,
				Iif(Rotated_180, -Slope_Angle_End, _90 - Slope_Angle_End),
				Iif(Rotated_180, Slope_Angle_End, -(_90 - Slope_Angle_End))
				));
			}
			if (_isBrace)
			{
				return Iif(IsZero(abs(Slope_Angle_End)), 0,
					Iif(FM_End, 
					-(_90 - Slope_Angle_End),
					_90 - Slope_Angle_End
					));
			}
			if (_isBraceGroup)
			{
				return Iif(Rotated, Slope, -Slope);
			}
			return Iif(Is90(abs(Slope_Angle_End)), 0,
					Iif(or(IsEqual(Slope, Slope_Angle_End), TopAndBottomPlate), Slope_Angle_End,
					Iif(Is90(abs(Slope) + abs(Slope_Angle_End)), Slope,
					Iif(Slope_Angle_End > 0, _90 - Slope_Angle_End, 
					Iif(Slope_Angle_End < 0, -(_90 - abs(Slope_Angle_End)), 
					0)))));
		}

		protected double Sh_Start()
		{
			
			// Zero for rotated members. Otherwise it is the shift of half of b across the trimmed
			// angle, less a join term that is skipped when the join angle is 0 or a quarter turn,
			// so the tangent of those angles is never selected.
			double _Sh_Start = Iif(Rotated, 0, -b / 2 * tan(Slope_Angle_Start_T()) - 
				Iif(and(not(Is90(abs(Join_Angle_Start))), not(IsZero(abs(Join_Angle_Start)))), 
				d / 2 / tan(_180 - Join_Angle_Start) / cos(Slope_Angle_Start_T()),
				0));
			return _Sh_Start;
		}

		protected double Sh_End()
		{
			// Same as Sh_Start, but the b/2 term is positive at the end.
			double _Sh_End = Iif(Rotated, 0, b / 2 * tan(Slope_Angle_End_T()) -
				Iif(and(not(Is90(abs(Join_Angle_End))),
				not(IsZero(abs(Join_Angle_End)))), d / 2 / tan(_180 - Join_Angle_End) / cos(Slope_Angle_End_T()), 0));
			return _Sh_End;
		}

		protected double B_Start()
		{
			// Sum of every start cutback piece. The leading flange term applies only to Left top
			// or bottom plates with a square join that are not headers, top headers or sills and
			// have either FM flag set. It adds half the flange for butt end joins and subtracts it
			// otherwise.
			double _B_Start = Iif(and(TopAndBottomPlate, IsZero(Join_Angle_Start), Left, not(Header), 
				not(Top_Header), not(Sill), or(FM_Start, FM_End)), Iif(Butt_End_Join, 1, -1) * 
				Start_Flange / 2 / cos(Slope_Angle_Start), 0) + B_Start_Add() + B_Start_Sill() +
				B_Start_Top_Header() + B_Start_Header() + B_Start_Other() + B_Start_TB() + B_Start_90() + B_Start_Top_Plate();
			return _B_Start;
		}

		protected double B_End()
		{
			// End counterpart of B_Start, gated on Right instead of Left.
			double _B_End = Iif(and(TopAndBottomPlate, IsZero(Join_Angle_End), Right, not(Header), not(Top_Header), not(Sill),
				or(FM_Start, FM_End)), Iif(Butt_End_Join, 1, -1) * End_Flange / 2 / cos(Slope_Angle_End), 0) + B_End_Add() +
				B_End_Sill() + B_End_Top_Header() + B_End_Header() + B_End_Other() + B_End_TB() + B_End_90() + B_End_Top_Plate();
			return _B_End;
		}

		private double B_Start_Add()
		{
			// Corrects for a layer width that differs from d at an angled join. The sign comes
			// from which side of a quarter turn the join lies on and from the single insert side;
			// when both or neither insert side is set, the term is 0. For example, d_True = 6 and
			// d = 4 give 1 times the tangent of the deviation from square.
			double _B_Start_Add = Iif(and(not(IsZero(Join_Angle_Start)), not(IsEqual(d_True, d))), Iif(Join_Angle_Start < _90, 1, -1) * Iif(and(Insert_Right, not(Insert_Left)), 1, Iif(and(not(Insert_Right), Insert_Left), -1, 0)) * (d_True - d) / 2 * tan(abs(_90 - Join_Angle_Start)), 0);
			return _B_Start_Add;
		}

		protected double B_End_Add()
		{
			// Same as B_Start_Add with both signs reversed for the end.
			double _B_End_Add = Iif(and(not(IsZero(Join_Angle_End)), not(IsEqual(d_True, d))), Iif(Join_Angle_End > _90, 1, -1) * 
				Iif(and(Insert_Right, not(Insert_Left)), -1, Iif(and(not(Insert_Right), Insert_Left), 1, 0)) * 
				(d_True - d) / 2 * tan(abs(_90 - Join_Angle_End)), 0);
			return _B_End_Add;
		}

		private double B_Start_TB()
		{
			// T-connection cutback for top or bottom plates that are not Left, with a square join,
			// no split lengthen and an end angle equal to the slope. A positive Cutback_S replaces
			// half the flange.
			double _B_Start_TB = Iif(and(TopAndBottomPlate, IsZero(Join_Angle_Start), not(Left), not(Header), not(Top_Header), not(Sill),
				IsZero(Split_Lengthen_Start), IsEqual(Slope, Slope_Angle_Start), Start_TB), Iif(Cutback_S > 0, Cutback_S, Start_Flange / 2) / cos(Slope_Angle_Start), 0);
			return _B_Start_TB;
		}

		private double B_End_TB()
		{
			// End counterpart, gated on not Right and End_TB.
			double _B_End_TB = Iif(and(TopAndBottomPlate, IsZero(Join_Angle_End), not(Right), not(Header), not(Top_Header), not(Sill),
				IsZero(Split_Lengthen_End), IsEqual(Slope, Slope_Angle_End), End_TB), Iif(Cutback_E > 0, Cutback_E, End_Flange / 2) / cos(Slope_Angle_End), 0);
			return _B_End_TB;
		}

		private double B_Start_Top_Plate()
		{
			// Fix for roof command
			if (GLOBAL_STATE.IsRoof() && TopAndBottomPlate)
			{
				return 0;
			}
			// Applies only when FM_End is set, the trimmed start angle is negative and differs
			// from the slope, and the member is Left. It cuts back FM_Start_Number flange widths,
			// so 2 and a flange of 1.5 give 3 divided by the cosine of the angle.
			double _B_Start_Top_Plate = 
				Iif(and(FM_End, Slope_Angle_Start_T() < 0, not(IsEqual(Slope_Angle_Start_T(), Slope)), Left), 
				FM_Start_Number * Start_Flange / cos(Slope_Angle_Start_T()), 0);
			return _B_Start_Top_Plate;
		}

		private double B_End_Top_Plate()
		{
			// Fix for roof command
			if (GLOBAL_STATE.IsRoof() && TopAndBottomPlate)
			{
				return 0;
			}
			// End counterpart. It also requires FM_End, uses a positive trimmed angle and Right,
			// and multiplies by FM_End_Number.
			double _B_End_Top_Plate = Iif(and(FM_End, Slope_Angle_End_T() > 0, not(IsEqual(Slope_Angle_End_T(), Slope)), Right), 
				FM_End_Number * End_Flange / cos(Slope_Angle_End_T()), 0);
			return _B_End_Top_Plate;
		}

		private double B_Start_90()
		{
			// Controlled by the miter setting in the wall tools settings; when the setting is off,
			// this term is always 0.
			if (!_frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates)
			{
				return 0;
			}
			// Applies only to members whose slope is a quarter turn with a zero start angle. It
			// gives half the flange, with the sign set by FM_Start and the sign of the slope.
			double _B_Start_90 = Iif(and(Is90(abs(Slope)), IsZero(Slope_Angle_Start)), 
				Iif(FM_Start, -1, 1) *  Iif(Slope < 0, 1, -1) * Start_Flange / 2, 0);
			return _B_Start_90;
		}

		private double B_End_90()
		{
			if (!_frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates)
			{
				return 0;
			}
			// The sign depends on FM_Start, as at the start end, with the slope sign factor
			// reversed.
			double _B_End_90 = Iif(and(Is90(abs(Slope)), IsZero(Slope_Angle_End)), 
				Iif(FM_Start, -1, 1) * Iif(Slope < 0, -1, 1) * End_Flange / 2, 0);
			return _B_End_90;
		}

		private double B_Start_Sill()
		{
			// For sills longer than the flange with a square join and either no slope or a trimmed
			// angle equal to the slope. For example, Start_Flange = 3 and End_Gap = 0.5 give 2
			// over the cosine of the angle; with Extend_Start_Configuration set, the result is -1
			// over that cosine.
			double _B_Start_Sill = Iif(and(Sill, Length > Start_Flange, IsZero(Join_Angle_Start), or(IsZero(Slope), IsEqual(Slope, Slope_Angle_Start_T()))),
				(Iif(Extend_Start_Configuration, -1, 1) * Start_Flange / 2 +
				End_Gap) / cos(Slope_Angle_Start_T()), 0);
			return _B_Start_Sill;
		}

		private double B_End_Sill()
		{
			double _B_End_Sill = Iif(and(Sill, Length > End_Flange, IsZero(Join_Angle_End), or(IsZero(Slope), IsEqual(Slope, Slope_Angle_End_T()))),
				(Iif(Extend_End_Configuration, -1, 1) * End_Flange / 2 +
				End_Gap) / cos(Slope_Angle_End_T()), 0);
			return _B_End_Sill;
		}

		private double B_Start_Header()
		{
			// Same formula and gating as the sill term, keyed on Header. Both flags can be set at
			// once, in which case both terms are added.
			double _B_Start_Header = Iif(and(Header, Length > Start_Flange, IsZero(Join_Angle_Start), or(IsZero(Slope), IsEqual(Slope, Slope_Angle_Start_T()))),
				(Iif(Extend_Start_Configuration, -1, 1) * Start_Flange / 2 +
				End_Gap) / cos(Slope_Angle_Start_T()), 0);
			return _B_Start_Header;
		}

		private double B_End_Header()
		{
			double _B_End_Header = Iif(and(Header, Length > End_Flange, IsZero(Join_Angle_End), or(IsZero(Slope), IsEqual(Slope, Slope_Angle_End_T()))),
				(Iif(Extend_End_Configuration, -1, 1) * End_Flange / 2 +
				End_Gap) / cos(Slope_Angle_End_T()), 0);
			return _B_End_Header;
		}

		private double B_Start_Top_Header()
		{
			// Same as the header term but without the slope condition, so sloped top headers still
			// receive it.
			double _B_Start_Top_Header = Iif(and(Top_Header, Length > Start_Flange, IsZero(Join_Angle_Start)),
				(Iif(Extend_Start_Configuration, -1, 1) * Start_Flange / 2 +
				End_Gap) / cos(Slope_Angle_Start_T()), 0);
			return _B_Start_Top_Header;
		}

		private double B_End_Top_Header()
		{
			double _B_End_Top_Header = Iif(and(Top_Header, Length > End_Flange, IsZero(Join_Angle_End)),
				(Iif(Extend_End_Configuration, -1, 1) * End_Flange / 2 +
				End_Gap) / cos(Slope_Angle_End_T()), 0);
			return _B_End_Top_Header;
		}

		private double B_Start_Other()
		{
			// Applies only to members that are none of top or bottom plate, top header, header or
			// sill. A positive Cutback_S replaces half the flange before the extend sign and gap
			// are applied.
			double _B_Start_Other = Iif(and(not(TopAndBottomPlate), not(Top_Header), not(Header), not(Sill), Length > Start_Flange, IsZero(Join_Angle_Start)),
				(Iif(Extend_Start_Configuration, -1, 1) * Iif(Cutback_S > 0, Cutback_S, Start_Flange / 2) + End_Gap) / cos(Slope_Angle_Start_T()), 0);
			return _B_Start_Other;
		}

		private double B_End_Other()
		{
			double _B_End_Other = Iif(and(not(TopAndBottomPlate), not(Top_Header), not(Header), not(Sill), Length > End_Flange, IsZero(Join_Angle_End)),
				(Iif(Extend_End_Configuration, -1, 1) * Iif(Cutback_E > 0, Cutback_E, End_Flange / 2) + End_Gap) / cos(Slope_Angle_End_T()), 0);
			return _B_End_Other;
		}

		private double LengthenEnd_T()
		{
			// Converts the type-level lengthen to the member's axis. It divides by the cosine of
			// the slope when the trimmed angle matches the slope in magnitude or is zero, and by
			// the cosine of the trimmed angle otherwise. The next three methods use the same rule.
			double _LengthenEnd_T = LengthenEndType * 
				Iif(or(IsEqual(abs(Slope), abs(Slope_Angle_End_T())), IsZero(Slope_Angle_End_T())), 1 / cos(Slope),
				1 / cos(Slope_Angle_End_T()));
			return _LengthenEnd_T;
		}

		private double LengthenStart_T()
		{
			double _LengthenStart_T = LengthenStartType *
				Iif(or(IsEqual(abs(Slope), abs(Slope_Angle_Start_T())), IsZero(Slope_Angle_Start_T())), 1 / cos(Slope),
				1 / cos(Slope_Angle_Start_T()));
			return _LengthenStart_T;
		}

		private double Lengthen_End_T()
		{
			double _Lengthen_End_T = Lengthen_End *
				Iif(or(IsEqual(abs(Slope), abs(Slope_Angle_End_T())), IsZero(Slope_Angle_End_T())), 1 / cos(Slope),
				1 / cos(Slope_Angle_End_T()));
			return _Lengthen_End_T;
		}

		private double Lengthen_Start_T()
		{
			double _Lengthen_Start_T = Lengthen_Start *
				Iif(or(IsEqual(abs(Slope), abs(Slope_Angle_Start_T())), IsZero(Slope_Angle_Start_T())), 1 / cos(Slope),
				1 / cos(Slope_Angle_Start_T()));
			return _Lengthen_Start_T;
		}

		private double B_Start_Slope()
		{
			// The inner check returns 0 for top and bottom plates, so this term only affects other
			// members. It is the difference between the same cut length taken over the Z-plane
			// angle and over the trimmed angle, scaled by Slope_Angle.
			return Iif(IsZero(Slope_Angle_Start_Spaces), 0, Iif(TopAndBottomPlate, 0,
				(Start_Flange / 2 + LengthenStartType - End_Gap) / cos(Slope_Angle_Start_SF) -
				(Start_Flange / 2 + LengthenStartType - End_Gap) / cos(Slope_Angle_Start_T()))) / cos(Slope_Angle);
		}

		private double B_End_Slope()
		{
			return Iif(IsZero(Slope_Angle_End_Spaces), 0, Iif(TopAndBottomPlate, 0,
				(End_Flange / 2 + LengthenEndType - End_Gap) / cos(Slope_Angle_End_SF) - 
				(End_Flange / 2 + LengthenEndType - End_Gap) / cos(Slope_Angle_End_T()))) / cos(Slope_Angle);
		}

		private double B_Start_Extension()
		{
			// Zero for members that are not top or bottom plates, and zero for plates whose base
			// extension is zero. Calling Calculated_Start_Extension_Base here recomputes the whole
			// base sum.
			double _B_Start_Extension = Iif(or(not(TopAndBottomPlate), and(TopAndBottomPlate, IsZero(Calculated_Start_Extension_Base()))), 
				0, (Start_Flange / 2 - LengthenStartType) / cos(Slope_Angle_Start_SF) / cos(Slope_Angle) -
				(Start_Flange / 2 - LengthenStartType) / cos(Slope_Angle_Start_T()));
			return _B_Start_Extension;
		}

		private double B_End_Extension()
		{
			// End counterpart; it recomputes Calculated_End_Extension_Base in the same way.
			double _B_End_Extension = Iif(or(not(TopAndBottomPlate), and(TopAndBottomPlate, IsZero(Calculated_End_Extension_Base()))),
				0, (End_Flange / 2 - LengthenEndType) / cos(Slope_Angle_End_SF) / cos(Slope_Angle) -
				(End_Flange / 2 - LengthenEndType) / cos(Slope_Angle_End_T()));
			return _B_End_Extension;
		}

		protected virtual double Caclulated_End_Extension()
		{
			double _End_Extension = Calculated_End_Extension_Base();
			// Roof terms apply only under the roof command with UseAdditionalFormulasRoof on; a
			// missing frame, info or settings counts as off.
			if (GLOBAL_STATE.IsRoof() && _frame?.CommonWallFrameInfo?.ToolsSettings?.UseAdditionalFormulasRoof == true)
			{
				if (TopAndBottomPlate)
				{
					if (!DoubleUtilities.IsZero(Slope_Angle_End_Spaces) && !RotatedBySlope)
					{
						// For plates, B_End_Slope is zero, so only the extension term matters. It
						// is added when the base is strictly positive and subtracted otherwise.
						if (DoubleUtilities.IsMoreAndNotEqual(_End_Extension, 0))
						{
							_End_Extension = _End_Extension + B_End_Slope() + B_End_Extension();
						}
						else
						{
							_End_Extension = _End_Extension + B_End_Slope() - B_End_Extension();
						}
					}
				}
				else
				{
					// For other members, B_End_Extension is zero, so only the slope term changes
					// the result.
					_End_Extension = _End_Extension + B_End_Slope() - B_End_Extension();
				}
			}
			return _End_Extension;
		}

		private double Calculated_End_Extension_Base()
		{
			// B_End is subtracted: positive cutbacks shorten the member, and Extend configurations
			// turn them into lengthening.
			return Lengthen_End_T() + LengthenEnd_T() - B_End() + Split_Lengthen_End / cos(Slope) + 
				User_End_Formula;
		}

		protected virtual double Caclulated_Start_Extension()
		{
			double _Start_Extension = Calculated_Start_Extension_Base();
			// Same gating as the end extension. Plates also need a nonzero start space angle and
			// must not be rotated by slope.
			if (GLOBAL_STATE.IsRoof() && _frame?.CommonWallFrameInfo?.ToolsSettings?.UseAdditionalFormulasRoof == true)
			{
				if (TopAndBottomPlate)
				{
					if (!DoubleUtilities.IsZero(Slope_Angle_Start_Spaces) && !RotatedBySlope)
					{
						if (DoubleUtilities.IsMoreAndNotEqual(_Start_Extension, 0))
						{
							_Start_Extension = _Start_Extension + B_Start_Slope() + B_Start_Extension();
						}
						else
						{
							_Start_Extension = _Start_Extension + B_Start_Slope() - B_Start_Extension();
						}
					}
				}
				else
				{
					_Start_Extension = _Start_Extension + B_Start_Slope() - B_Start_Extension();
				}
			}
			return _Start_Extension;
		}

		private double Calculated_Start_Extension_Base()
		{
			// Start counterpart of Calculated_End_Extension_Base.
			return Lengthen_Start_T() + LengthenStart_T() - B_Start() + Split_Lengthen_Start / cos(Slope) + 
				User_Start_Formula;
		}

		public void Calculate(Element beam, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both)
		{
			try
			{
				// Must run first, because every formula below reads the fields it fills.
				FillParameters(beam);
				// When the cache setting is off, the parameters are still read but nothing is
				// written.
				if (GLOBAL_SETTINGS.ENABLE_PARAMETER_CACHE)
				{
					#region Set formula
					if (calculateEnds.IsStartCalculatable())
					{
						// The built-in extension receives the roof-adjusted value, while the named
						// parameter below receives only the base value, so the two can differ on
						// roofs.
						beam.SetParameterValue(BuiltInParameter.STRUCTURAL_BEAM_END0_EXTENSION, Caclulated_Start_Extension());
						// Хранение рассчитанных значений для вывода в названии типоразмера
						beam.SetParameterValue("Calculated_Start_Extension", Calculated_Start_Extension_Base());
					}
					if (calculateEnds.IsEndCalculatable())
					{
						beam.SetParameterValue(BuiltInParameter.STRUCTURAL_BEAM_END1_EXTENSION, Caclulated_End_Extension());
						// Хранение рассчитанных значений для вывода в названии типоразмера
						beam.SetParameterValue("Calculated_End_Extension", Calculated_End_Extension_Base());
					}
					// Rotated is written only in this branch; with recalculation off, the beam's
					// Rotated parameter is left unchanged.
					if (_recalculateV)
					{
						// Fix sloped studs rotation
						beam.SetParameterValue("Slope_Angle_Start_T", Slope_Angle_Start_T_RecalculatedV(beam));
						beam.SetParameterValue("Slope_Angle_End_T", Slope_Angle_End_T_RecalculatedV(beam));
						beam.SetParameterValue("Rotated", Rotated_Recalculated());
					}
					else
					{
						beam.SetParameterValue("Slope_Angle_Start_T", 0);
						beam.SetParameterValue("Slope_Angle_End_T", 0);
					}
					#endregion
				}
			}
			catch
			{
			}
		}

		private double Slope_Angle_End_T_RecalculatedV(Element beam)
		{
			// With a nonzero end join, the result is the quarter turn minus the join angle,
			// whichever side of a quarter turn the join lies on; otherwise the normal trimmed
			// angle is used.
			return Iif(not(IsZero(Join_Angle_End)), Iif(Join_Angle_End > _90, _90 - Join_Angle_End, _90 - Join_Angle_End),
				Slope_Angle_End_T());
		}

		private double Slope_Angle_Start_T_RecalculatedV(Element beam)
		{
			// Start counterpart: the join angle minus a quarter turn, which is the opposite sign
			// of the end formula.
			return Iif(not(IsZero(Join_Angle_Start)), Iif(Join_Angle_Start > _90, Join_Angle_Start - _90,
				Join_Angle_Start - _90), Slope_Angle_Start_T());
		}

		private bool Rotated_Recalculated()
		{
			// Reports the beam as rotated if it already is, or if either end has a nonzero join
			// angle.
			return or(Rotated, not(IsZero(Join_Angle_End)), not(IsZero(Join_Angle_Start)));
		}

		protected void FillParameters(Element beam)
		{
			try
			{
				#region Fill Parametrs
				// The cached provider must be installed before any reads. The finally block
				// removes it even when a read throws, so a failure here leaves the remaining
				// fields with their earlier values.
				FramingParameterUtils.SetCachedParametersProvider(new ElementPersistedParameterPlusMemoryCacheProvider(beam));
				TopAndBottomPlate = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Top&Bottom Plate");
				Left = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Left");
				Right = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Right");
				Slope = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Slope");
				Start_Flange = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Start Flange");
				End_Flange = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("End Flange");
				End_Gap = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("End Gap");
				Slope_Angle_Start = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Slope_Angle_Start");
				Slope_Angle_End = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Slope_Angle_End");
				Join_Angle_Start = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Join_Angle_Start");
				Join_Angle_End = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Join_Angle_End");
				Roof_Slope = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Roof Slope");
				// The layer width passed to the constructor takes precedence over the "#d"
				// parameter.
				if (_currentLayerWidth != null)
				{
					_d = _currentLayerWidth.Value;
				}
				else
				{
					_d = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("#d");
				}
				d = beam.GetH();
				b = beam.GetB();
				Length = beam.GetParameterValueAsDoubleNotNullable(BuiltInParameter.INSTANCE_LENGTH_PARAM);
				// Must follow the reads of _d and d, because Get_d_True uses both.
				d_True = Get_d_True();
				HP = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("HP");
				#endregion
				Insert_Right = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Insert_Right");
				Insert_Left = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Insert_Left");
				Rotated = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Rotated");
				Header = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Header");
				Butt_End_Join = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Butt End Join");
				Split_Lengthen_Start = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Split_Lengthen_Start");
				Split_Lengthen_End = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Split_Lengthen_End");
				Lengthen_End = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Lengthen_End");
				Lengthen_Start = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Lengthen_Start");
				FM_Start = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.FM_START);
				FM_End = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.FM_END);
				// If either FM number read throws, the field keeps its previous value, which is
				// zero on a fresh instance, and filling continues.
				try
				{
					FM_Start_Number = beam.GetParameterValueInstaceOrTypeIntNotNulable("FM Start Number");
					FM_End_Number = beam.GetParameterValueInstaceOrTypeIntNotNulable("FM End Number");
				}
				catch
				{
					// Ignored
				}
				// These lengthen values come from the element's type, not from the instance.
				LengthenStartType = beam.GetObjectTypeAsElement().GetParameterValueInstaceOrTypeDoubleNotNulable("Lengthen Start");
				LengthenEndType = beam.GetObjectTypeAsElement().GetParameterValueInstaceOrTypeDoubleNotNulable("Lengthen End");
				User_End_Formula = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("User_End_Formula");
				User_Start_Formula = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("User_Start_Formula");
				Cutback_S = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Cutback_S");
				Cutback_E = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Cutback_E");
				Sill = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.IsSill);
				Top_Header = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.IsTopSupportHeader);
				Extend_Start_Configuration = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.ExtendStart);
				Extend_End_Configuration = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.ExtendEnd);
				Rotated_180 = beam.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.ROTATED180);
				TopDirection = beam.GetParameterValueAsBooleanNotNullable("Top Direction");
				Start_TB = beam.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.IS_T_CONNECTION_START);
				End_TB = beam.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.IS_T_CONNECTION_END);
				_isCornerBrace = IsCornerBrace(beam);
				_isBrace = IsBrace(beam);
				_isBraceGroup = IsBraceGroup(beam);
				HH = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("HH");
				Slope_Angle = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Slope_Angle");
				Slope_Angle_Start_SF = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.SLOPE_ANGLE_START_ON_Z_Plane);
				Slope_Angle_End_SF = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.SLOPE_ANGLE_END_ON_Z_PLANE);
				Slope_Angle_Start_Spaces = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.SLOPE_ANGLE_START);
				Slope_Angle_End_Spaces = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.SLOPE_ANGLE_END);
				RotatedBySlope = beam.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.ROTATED_BY_SLOPE);
			}
			finally
			{
				FramingParameterUtils.SetCachedParametersProvider(null);
			}
		}

		private bool IsCornerBrace(Element beam)
		{
			// True only when a bracing lookup succeeds and its settings explicitly mark a corner
			// brace; a missing frame, id, result or settings gives false.
			return _frame?.SearchBracingBeams(beam?.UniqueId)?.BracingSettings?.IsCornerBrace == true;
		}

		private bool IsBrace(Element beam)
		{
			var search = _frame?.SearchBracingBeams(beam?.UniqueId);
			if (search != null)
			{
				// The explicit comparison with false means a found brace with null settings is
				// neither a brace nor a corner brace.
				if (search.BracingSettings?.IsCornerBrace == false)
				{
                    return true;    
                }
            }
            return false;
		}

		private bool IsBraceGroup(Element beam)
		{
			// Any non-null group lookup counts, independently of the corner brace and brace
			// checks.
			var search = _frame?.SearchBracingGroupBeams(beam?.UniqueId);
			return search != null;
		}
	}
}
