/*
 * Computes end-trim values for a framing member from its Revit parameters and writes them back
 * onto the element. CalculatePlate and CalculateStud each first call FillPlate, which loads the
 * inputs into the shared fields. They then evaluate the start and end formulas and store B, Sh,
 * Lengthen and LB for whichever ends the selector allows. Plates use the B_/Sh_/Lengthen_ family
 * and studs use the Stud_ family. In both, LB is H_D minus Sh plus Lengthen minus B, and the
 * formulas read only fields and one another, so FillPlate must run before any of them.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Linq;
using static ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils;
using static ZenveFen.Revit.UnitUtilities.Utils.UnitUtils;
using static ZenveFen.Utilities.DoubleUtilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing
{
	/// <summary>
	/// Holds one member's inputs in fields between FillPlate and the formula calls, so an instance
	/// serves one element at a time. The formula methods return values without changing any field.
	/// </summary>
	public class AutoFormulaManager : AutoFormulaManagerBase
	{
		private double Start_Slope;
		private double End_Slope;
		private double Start_Offset;
		private double End_Offset;
		protected double Start_tf;
		protected double End_tf;

		/// <summary>
		/// Reverses the sign of the Side_Offset term in Stud_Sh_Start and Stud_Sh_End.
		/// </summary>
		private bool Fliped;
		/// <summary>
		/// Only its parity is used, through Even_Number.
		/// </summary>
		private int FM_Number;
		protected bool TopAndBottomPlate;
		protected bool Left;
		protected bool Right;
		protected bool Butt_Connection;
		protected bool End_Extension;
		protected double End__Extension;
		protected double Start__Extension;
		protected double Analytical_Start;
		protected double Analytical_End;
		protected double Slope;
		protected double Start_Flange;
		protected double End_Flange;
		protected double Length_Extension_on_Slope;
		/// <summary>
		/// Fallback for End_Gap_Start and End_Gap_End when those parameters are absent on the
		/// element.
		/// </summary>
		protected double End_Gap;
		protected double End_Gap_Start;
		protected double End_Gap_End;
		protected double Slope_Angle_Start;
		protected double Slope_Angle_End;
		protected double Length_Extension;
		/// <summary>
		/// Width from b_True (or GetB when zero), replaced by h_True (or GetH) for a Rotated
		/// member. Its half enters most shortening terms.
		/// </summary>
		protected double cwn;
		protected double Side_Offset;
		protected double tf;
		protected double H_D; // from beam
		/// <summary>
		/// FM_End and FM_Start are folded into the sign returned by FM().
		/// </summary>
		protected bool FM_End;
		protected bool FM_Start;
		protected double Start_Cut_Offset;
		protected double End_Cut_Offset;
		protected double LengthenStart;
		protected double LengthenEnd;
		protected bool Header;
		protected bool Sill;
		protected bool Top_Header;

		/// <summary>
		/// Zero whenever End_Extension is set, even with Butt_Connection. Otherwise the start gap
		/// is added to the butt cut offset or the negated start extension, and the sum is divided
		/// by cos of Stud_A_Start. Example with Butt_Connection false, Start__Extension 2, gap 0.5,
		/// Stud_A_Start 0 and neither Left nor Right: (-2 + 0.5) / 1 = -1.5.
		/// </summary>
		public double Stud_B_Start()
		{
			double Stud_A_Start1 = Stud_A_Start();
			double _return = (End_Extension ? 0 : (((Butt_Connection) ? Start_Cut_Offset : -Start__Extension) + (GetEndGap(true))) / cos(Stud_A_Start1)) - (((Left && Start_Slope < 0) || (Right && Start_Slope > 0)) ? (Butt_Connection ? Start_Flange : Start_tf) * tan(abs(Start_Slope)) * 0 * sin(abs(Start_Slope)) : 0);
			return _return;
		}

		/// <summary>
		/// Mirror of Stud_B_Start using the end cut offset, end extension, end gap and Stud_A_End.
		/// The Left/Right test on End_Slope has its signs swapped.
		/// </summary>
		public double Stud_B_End()
		{
			double Stud_A_End1 = Stud_A_End();
			double _return = (End_Extension ? 0 : (((Butt_Connection) ? End_Cut_Offset : -End__Extension) + (GetEndGap(false))) / cos(Stud_A_End1)) - (((Left && End_Slope > 0) || (Right && End_Slope < 0)) ? (Butt_Connection ? End_Flange : End_tf) * tan(abs(End_Slope)) * 0 * sin(abs(End_Slope)) : 0);
			return _return;
		}

		/// <summary>
		/// Nonzero only when End_Extension is off or Butt_Connection is on, the exact complement of
		/// Stud_Lengthen_Start, so at least one of the two is zero. The value is cwn/2 times tan of
		/// the absolute stud angle, plus Side_Offset times tan of the signed angle, with that term
		/// negated when Fliped.
		/// </summary>
		public double Stud_Sh_Start()
		{
			double Stud_B_Start1 = Stud_B_Start();
			double Stud_A_Start1 = Stud_A_Start();
			double _return = ((!End_Extension || Butt_Connection) ? cwn / 2 * tan(abs(Stud_A_Start1)) + ((Fliped) ? -1 : 1) * Side_Offset * tan(Stud_A_Start1) : 0);
			return _return;
		}

		/// <summary>
		/// Same as Stud_Sh_Start except the side offset term is subtracted, so with equal angles
		/// that term has opposite signs at the two ends.
		/// </summary>
		public double Stud_Sh_End()
		{
			double Stud_B_End1 = Stud_B_End();
			double Stud_A_End1 = Stud_A_End();
			double _return = ((!End_Extension || Butt_Connection) ? cwn / 2 * tan(abs(Stud_A_End1)) - ((Fliped) ? -1 : 1) * Side_Offset * tan(Stud_A_End1) : 0);
			return _return;
		}

		/// <summary>
		/// Only an end-extended, non-butt stud is lengthened. It uses the sloped extension when
		/// Slope is neither 0 nor _90 or Start_Slope is nonzero, and the plain Length_Extension
		/// otherwise.
		/// </summary>
		public double Stud_Lengthen_Start()
		{
			double _return = (!End_Extension || Butt_Connection) ? 0 : (((!DoubleUtilities.IsDoublesEqual(Slope, 0)) && (!DoubleUtilities.IsDoublesEqual(Slope, _90))) || (!DoubleUtilities.IsDoublesEqual(Start_Slope, 0))) ? Length_Extension_on_Slope : Length_Extension;
			return _return;
		}

		/// <summary>
		/// Same rule as Stud_Lengthen_Start, tested against End_Slope.
		/// </summary>
		public double Stud_Lengthen_End()
		{
			double _return = (!End_Extension || Butt_Connection) ? 0 : (((!DoubleUtilities.IsDoublesEqual(Slope, 0)) && (!DoubleUtilities.IsDoublesEqual(Slope, _90))) || (!DoubleUtilities.IsDoublesEqual(End_Slope, 0))) ? Length_Extension_on_Slope : Length_Extension;
			return _return;
		}

		/// <summary>
		/// Example: H_D 100, Stud_Sh_Start 0, Stud_Lengthen_Start 0 and Stud_B_Start -1.5 give 100
		/// - 0 + 0 + 1.5 = 101.5, so a negative B adds length.
		/// </summary>
		public double Stud_LB_Start()
		{
			double _return = H_D - Stud_Sh_Start() + Stud_Lengthen_Start() - Stud_B_Start();
			return _return;
		}

		/// <summary>
		/// Each call re-runs Stud_Sh_End, Stud_Lengthen_End and Stud_B_End from the fields.
		/// </summary>
		public double Stud_LB_End()
		{
			double _return = H_D - Stud_Sh_End() + Stud_Lengthen_End() - Stud_B_End();
			return _return;
		}

		/// <summary>
		/// The sign factor is +1 only for Slope &gt; 0, so a level member takes Start_Slope
		/// negated; Slope 0 with Start_Slope 0 gives 0. A nonzero Slope starts from _90 - |Slope|.
		/// A Start_Slope equal to _90 switches to the _180 - |...| form, whose base for a level
		/// member is -_90.
		/// </summary>
		public double Stud_A_Start()
		{
			double _return = DoubleUtilities.IsDoublesEqual(Start_Slope, _90) ? _180 - abs((((!DoubleUtilities.IsDoublesEqual(Slope, 0)) ? _90 : -_90) - abs(Slope)) + ((Slope > 0) ? 1 : -1) * Start_Slope) : (((!DoubleUtilities.IsDoublesEqual(Slope, 0)) ? _90 : 0) - abs(Slope)) + ((Slope > 0) ? 1 : -1) * Start_Slope;
			return _return;
		}

		/// <summary>
		/// Same as Stud_A_Start with End_Slope.
		/// </summary>
		public double Stud_A_End()
		{
			double _return = DoubleUtilities.IsDoublesEqual(End_Slope, _90) ? _180 - abs((((!DoubleUtilities.IsDoublesEqual(Slope, 0)) ? _90 : -_90) - abs(Slope)) + ((Slope > 0) ? 1 : -1) * End_Slope) : (((!DoubleUtilities.IsDoublesEqual(Slope, 0)) ? _90 : 0) - abs(Slope)) + ((Slope > 0) ? 1 : -1) * End_Slope;
			return _return;
		}

		/// <summary>
		/// FM_Number / 2 is integer division truncating toward zero, so the test holds only for
		/// positive even numbers. 4 gives 2 - 1 = 1 (true), 3 gives 1 - 1 = 0 (false), and 0 gives
		/// 0 - 0 = 0 (false) because -1 / 2 truncates to 0.
		/// </summary>
		private bool Even_Number()
		{
			return rounddown(FM_Number / 2) - rounddown((FM_Number - 1) / 2) > 0;
		}

		public AutoFormulaManager()
		{
		}

		/// <summary>
		/// Start_Slope 0 gives 0 for a level member and _90 - |Slope| otherwise, Start_Slope _90
		/// gives _90 - |Slope|, and any other Start_Slope gives |Slope|. Lengthen_Start guards its
		/// divisions by this value with IsZero.
		/// </summary>
		public double A_Start()
		{
			double _return = IsZero(Start_Slope) ? (IsZero(Slope) ? 0 : _90 - abs(Slope)) : (Is90(Start_Slope) ? _90 - abs(Slope) : abs(Slope));
			return _return;
		}

		/// <summary>
		/// Same rule for End_Slope.
		/// </summary>
		public double A_End()
		{
			double _return = IsZero(End_Slope) ? (IsZero(Slope) ? 0 : _90 - abs(Slope)) : (Is90(End_Slope) ? _90 - abs(Slope) : abs(Slope));
			return _return;
		}

		//Plaque calculate
		public double CalculateAdd_Sh_Start()
		{
			// Zero for butt connections, Left starts or members that are not top/bottom plates.
			// Beyond _45 it uses (cwn/2 - tf)·tan(|_90 + 2·angle|) + tf. Otherwise it uses
			// tan(|angle|)·(cwn/2 - tf) only when FM and Slope_Angle_Start have opposite signs, so
			// an FM of 0 gives 0. The result is negated.
			double fm = FM();
			double _return = -((Butt_Connection || Left || (!TopAndBottomPlate)) ? 0 : ((abs(Slope_Angle_Start) > _45) ? (cwn / 2 - tf) * tan(abs(_90 + (2 * Slope_Angle_Start))) + tf : ((fm > 0) && (Slope_Angle_Start < 0) || (fm < 0) && (Slope_Angle_Start > 0)) ? ((fm > 0) ? 1 : 1) * tan(abs(Slope_Angle_Start)) * (cwn / 2 - tf) : 0));
			return _return;
		}

		public double CalculateAdd_Sh_End()
		{
			// End counterpart, excluded for Right, and its small-angle branch needs FM and
			// Slope_Angle_End to share a sign.
			double fm = FM();
			double _return = -((Butt_Connection || Right || (!TopAndBottomPlate)) ? 0 : ((abs(Slope_Angle_End) > _45) ? (cwn / 2 - tf) * tan(abs(_90 + (2 * Slope_Angle_End))) + tf : ((fm > 0) && (Slope_Angle_End > 0) || (fm < 0) && (Slope_Angle_End < 0)) ? ((fm > 0) ? 1 : 1) * tan(abs(Slope_Angle_End)) * (cwn / 2 - tf) : 0));
			return _return;
		}

		public double Add_Sloped_Start()
		{
			// Zero for a square start, End_Extension, or a top/bottom plate that is not Left.
			// Otherwise the extension (or negated butt cut offset) is scaled by 1/sin|angle| for a
			// level member or 1/cos(angle) for a sloped one. A half-width term is taken off: cwn/2
			// over tan|angle| for level non-plates, over tan of the complement for plates, none
			// otherwise. Non-plates add gap - gap/sin|angle|, and the whole is negated.
			double _return = -((IsZero(Slope_Angle_Start) || (TopAndBottomPlate && !Left) || End_Extension) ? 0 : ((Butt_Connection) ? -Start_Cut_Offset : Start__Extension) * (IsZero(Slope) ? 1 / sin(abs(Slope_Angle_Start)) : 1 / cos(Slope_Angle_Start)) - ((IsZero(Slope) && (!TopAndBottomPlate)) ? cwn / 2 / tan(abs(Slope_Angle_Start)) : ((TopAndBottomPlate) ? cwn / 2 / tan(abs(_90 - abs(Slope_Angle_Start))) : 0)) + ((!TopAndBottomPlate) ? (GetEndGap(true)) - (GetEndGap(true)) / sin(abs(Slope_Angle_Start)) : 0));
			return _return;
		}

		public double Add_Sloped_End()
		{
			// End counterpart using Right, the end offsets and End_Gap_End.
			double _return = -((IsZero(Slope_Angle_End) || (TopAndBottomPlate && !Right) || End_Extension) ? 0 : ((Butt_Connection) ? -End_Cut_Offset : End__Extension) * (IsZero(Slope) ? 1 / sin(abs(Slope_Angle_End)) : 1 / cos(Slope_Angle_End)) - ((IsZero(Slope) && (!TopAndBottomPlate)) ? cwn / 2 / tan(abs(Slope_Angle_End)) : ((TopAndBottomPlate) ? cwn / 2 / tan(abs(_90 - abs(Slope_Angle_End))) : 0)) + ((!TopAndBottomPlate) ? (GetEndGap(false)) - (GetEndGap(false)) / sin(abs(Slope_Angle_End)) : 0));
			return _return;
		}

		/// <summary>
		/// Returns the per-end gaps as resolved by FillPlate, including the End_Gap fallback.
		/// </summary>
		private double GetEndGap(bool isStart)
		{
			if (isStart)
			{
				return End_Gap_Start;
			}
			else
			{
				return End_Gap_End;
			}
		}

		public virtual double B_Start()
		{
			// The guard keeps a Slope of _90 from dividing by sin(0). Butt-connected headers,
			// sills and top headers add the cut and start offsets divided by cos(Slope).
			double _return = Analytical_Start / (((!IsZero(Slope)) && (!Is90(abs(Slope)))) ? sin(_90 - Slope) : 1) + ((Butt_Connection && (Header || Sill || Top_Header)) ? (Start_Cut_Offset + Start_Offset) / cos(Slope) : 0);
			return _return;
		}

		public virtual double B_End()
		{
			// End counterpart with Analytical_End and the end offsets.
			double _return = Analytical_End / (((!IsZero(Slope)) && (!Is90(abs(Slope)))) ? sin(_90 - Slope) : 1) + ((Butt_Connection && (Header || Sill || Top_Header)) ? (End_Cut_Offset + End_Offset) / cos(Slope) : 0);
			return _return;
		}

		public double CalculateEe_Start()
		{
			// Sh_Start is evaluated even when discarded. For an end-extended, non-butt top/bottom
			// plate that is not Left, the result is Sh_Start + Length_Extension_on_Slope.
			// Lengthen_Start adds it, so the Sh terms cancel inside LB_Start.
			double Sh_Start1 = Sh_Start();
			double _return = (TopAndBottomPlate && !(Butt_Connection) && (!Left)) ? ((End_Extension) ? 1 : 0) * (Sh_Start1 + Length_Extension_on_Slope) : 0;
			return _return;
		}

		public double CalculateEe_End()
		{
			// End counterpart, excluded for Right.
			double Sh_End1 = Sh_End();
			double _return = (TopAndBottomPlate && !(Butt_Connection) && (!Right)) ? ((End_Extension) ? 1 : 0) * (Sh_End1 + Length_Extension_on_Slope) : 0;
			return _return;
		}

		public double FM()
		{
			// FM_End wins when both flags are set: 1 for end, -1 for start, 0 for neither.
			double _return = (FM_End) ? 1 : ((FM_Start) ? -1 : 0);
			return _return;
		}

		public double LB_Start()
		{
			// Re-evaluates Sh_Start, Lengthen_Start and B_Start, and Lengthen_Start calls Sh_Start
			// again through CalculateEe_Start.
			double _return = H_D - Sh_Start() + Lengthen_Start() - B_Start();
			return _return;
		}

		public double LB_End()
		{
			double _return = H_D - Sh_End() + Lengthen_End() - B_End();
			return _return;
		}

		public virtual double Lengthen_Start()
		{
			// A Left plate whose Slope_Angle_Start equals Slope gets half the flange when it
			// exceeds ten widths, else Start_Offset less the gap for headers and sills;
			// LengthenStart is added and both are divided by cos(Slope). A non-Left plate gets the
			// extension or negated cut offset over cos(Slope) under the same angle test.
			// Non-plates take an extension length when End_Extension is set. Otherwise they take
			// the gap-adjusted extension over sin|A| less cwn/2/tan|A|, with a zero A skipping
			// both divisions.
			double Ee_Start = CalculateEe_Start();
			double A = A_Start();
			// Example for a level, square non-plate without extension or butt connection: A is 0,
			// so Start__Extension 3 and gap 0.5 give (3 - 0.5) / 1 - 0 + 0 = 2.5.
			double _return = ((TopAndBottomPlate) ? ((Left) ? ((IsEqual(Slope_Angle_Start, Slope)) ? ((Start_Flange > 10 * cwn) ? Start_Flange / 2 : Start_Offset - ((Header || Sill) ? GetEndGap(true) : 0)) / cos(Slope) + LengthenStart / cos(Slope) : 0) : ((IsEqual(Slope_Angle_Start, Slope)) ? ((Butt_Connection) ? -Start_Cut_Offset : Start__Extension) / cos(Slope) : 0)) : ((End_Extension) ? ((!IsZero(Slope) || !IsZero(Slope_Angle_Start)) ? Length_Extension_on_Slope : Length_Extension) : (((Butt_Connection) ? ((IsZero(Slope_Angle_Start)) ? -Start_Cut_Offset : 0) : ((IsZero(Slope_Angle_Start)) ? Start__Extension : 0)) - GetEndGap(true)) / ((IsZero(A)) ? 1 : sin(abs(A))) - ((IsZero(A)) ? 0 : cwn / 2 / tan(abs(A))))) + Ee_Start;
			return _return;
		}

		public virtual double Lengthen_End()
		{
			// Mirror of Lengthen_Start with Right, End_Flange, End_Offset, LengthenEnd and
			// End_Gap_End.
			double Ee_End = CalculateEe_End();
			double A = A_End();
			double _return = ((TopAndBottomPlate) ? ((Right) ? ((IsEqual(Slope_Angle_End, Slope)) ? ((End_Flange > 10 * cwn) ? End_Flange / 2 : End_Offset - ((Header || Sill) ? GetEndGap(false) : 0)) / cos(Slope) + LengthenEnd / cos(Slope) : 0) : ((IsEqual(Slope_Angle_End, Slope)) ? ((Butt_Connection) ? -End_Cut_Offset : End__Extension) / cos(Slope) : 0)) : ((End_Extension) ? (!IsZero(Slope) || !IsZero(Slope_Angle_End)) ? Length_Extension_on_Slope : Length_Extension : (((Butt_Connection) ? ((IsZero(Slope_Angle_End)) ? -End_Cut_Offset : 0) : ((IsZero(Slope_Angle_End)) ? End__Extension : 0)) - GetEndGap(false)) / ((IsZero(A)) ? 1 : sin(abs(A))) - ((IsZero(A)) ? 0 : cwn / 2 / tan(abs(A))))) + Ee_End;
			return _return;
		}

		public virtual double Sh_Start()
		{
			double Add_Sh_Start1 = CalculateAdd_Sh_Start();
			double fm = FM();
			double Add_Sloped_Start1 = Add_Sloped_Start();
			// A Left start whose angle equals Slope uses (cwn/2 + Side_Offset)·tan|angle|.
			// Otherwise it uses Add_Sloped_Start plus Side_Offset·tan|angle|, signed by FM and by
			// the angle's sign. CalculateAdd_Sh_Start is added in both cases.
			double _return = ((Left && IsEqual(Slope, Slope_Angle_Start)) ? (cwn / 2 + ((Slope > 0) ? 1 : 1) * Side_Offset) * tan(abs(Slope_Angle_Start)) : Add_Sloped_Start1 + fm * ((Slope_Angle_Start > 0) ? 1 : -1) * Side_Offset * tan(abs(Slope_Angle_Start))) + (1 * Add_Sh_Start1);
			return _return;
		}

		public virtual double Sh_End()
		{
			double Add_Sh_End1 = CalculateAdd_Sh_End();
			double fm = FM();
			double Add_Sloped_End1 = Add_Sloped_End();
			// End counterpart keyed on Right, with the angle sign reversed in the side offset
			// term.
			double _return = ((Right && IsEqual(Slope, Slope_Angle_End)) ? (cwn / 2 + ((Slope > 0) ? 1 : 1) * Side_Offset) * tan(abs(Slope_Angle_End)) : Add_Sloped_End1 + fm * ((Slope_Angle_End > 0) ? -1 : 1) * Side_Offset * tan(abs(Slope_Angle_End))) + (1 * Add_Sh_End1);
			return _return;
		}

		internal void CalculatePlate(Element beam, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both)
		{
			try
			{
				// Any exception from here on is swallowed by the catch below. Parameters already
				// written stay in place and the rest are left unwritten.
				FillPlate(beam);
				if (calculateEnds.IsStartCalculatable())
				{
					SetParameterValue(beam, ("B_Start"), B_Start());
					SetParameterValue(beam, ("Sh_Start"), Sh_Start());
					SetParameterValue(beam, ("Lengthen_Start"), Lengthen_Start());
					SetParameterValue(beam, ("LB_Start"), LB_Start());
				}
				if (calculateEnds.IsEndCalculatable())
				{
					SetParameterValue(beam, ("B_End"), B_End());
					SetParameterValue(beam, ("Sh_End"), Sh_End());
					SetParameterValue(beam, ("Lengthen_End"), Lengthen_End());
					SetParameterValue(beam, ("LB_End"), LB_End());
				}
				// With the parameter cache on, an element lacking LB_Start or LB_End receives the
				// value through a built-in parameter id instead.
				if (GLOBAL_SETTINGS.ENABLE_PARAMETER_CACHE)
				{
					if (calculateEnds.IsStartCalculatable() && (!beam.HasParameter("LB_Start")))
					{
						SetParameterValue(beam, (BuiltInParameter)(-1152357), LB_Start());
					}
					if (calculateEnds.IsEndCalculatable() && (!beam.HasParameter("LB_End")))
					{
						SetParameterValue(beam, (BuiltInParameter)(-1152358), LB_End());
					}
				}
			}
			catch { }
		}

		internal void CalculateStud(Element beam, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both)
		{
			try
			{
				// Same flow as CalculatePlate with the Stud_ formulas. The Even Number flag is
				// written whatever the end selector is.
				FillPlate(beam);
				if (calculateEnds.IsStartCalculatable())
				{
					SetParameterValue(beam, ("B_Start"), Stud_B_Start());
					SetParameterValue(beam, ("Sh_Start"), Stud_Sh_Start());
					SetParameterValue(beam, ("Lengthen_Start"), Stud_Lengthen_Start());
					SetParameterValue(beam, ("LB_Start"), Stud_LB_Start());
				}
				if (calculateEnds.IsEndCalculatable())
				{
					SetParameterValue(beam, ("B_End"), Stud_B_End());
					SetParameterValue(beam, ("Sh_End"), Stud_Sh_End());
					SetParameterValue(beam, ("Lengthen_End"), Stud_Lengthen_End());
					SetParameterValue(beam, ("LB_End"), Stud_LB_End());
				}
				SetParameterValue(beam, "Even Number", Even_Number());
				if (GLOBAL_SETTINGS.ENABLE_PARAMETER_CACHE)
				{
					if (calculateEnds.IsStartCalculatable() && (!beam.HasParameter("LB_Start")))
					{
						SetParameterValue(beam, (BuiltInParameter)(-1152357), Stud_LB_Start());
					}
					if (calculateEnds.IsEndCalculatable() && (!beam.HasParameter("LB_End")))
					{
						SetParameterValue(beam, (BuiltInParameter)(-1152358), Stud_LB_End());
					}
				}
			}
			catch { }
		}

		protected virtual void FillPlate(Element beam)
		{
			try
			{
				// Reads go through a provider combining persisted values with a memory cache, and
				// the finally block clears it even on failure.
				SetCachedParametersProvider(new ElementPersistedParameterPlusMemoryCacheProvider(beam));
				TopAndBottomPlate = GetParameterValueInstaceOrTypeBooleanNotNulable(beam, "Top&Bottom Plate");
				Left = GetParameterValueInstaceOrTypeBooleanNotNulable(beam, "Left");
				Right = GetParameterValueInstaceOrTypeBooleanNotNulable(beam, "Right");
				Butt_Connection = GetParameterValueInstaceOrTypeBooleanNotNulable(beam, "Butt Connection");
				End_Extension = GetParameterValueInstaceOrTypeBooleanNotNulable(beam, "End_Extension");
				Analytical_Start = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Analytical_Start");
				Analytical_End = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Analytical_End");
				Slope = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Slope");
				Start_Flange = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Start Flange");
				End_Flange = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "End Flange");
				Length_Extension_on_Slope = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Length Extension on Slope");
				End_Gap = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "End Gap");
				End_Gap_Start = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "End Gap Start");
				End_Gap_End = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "End Gap End");
				// A per-end gap reading zero falls back to End Gap only when that parameter is
				// absent. An existing parameter set to 0 is kept.
				if (IsDoublesEqual(End_Gap_Start, 0) && !beam.HasParameterInstanceOrType("End Gap Start"))
				{
					End_Gap_Start = End_Gap;
				}
				if (IsDoublesEqual(End_Gap_End, 0) && !beam.HasParameterInstanceOrType("End Gap End"))
				{
					End_Gap_End = End_Gap;
				}
				Slope_Angle_Start = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Slope_Angle_Start");
				Slope_Angle_End = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Slope_Angle_End");
				Length_Extension = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Length Extension");
				cwn = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "b_True");
				if (cwn.IsZero())
				{
					cwn = beam.GetB();
				}

				// Rotated members use the height instead, with the same zero fallback.
				if (beam.GetParameterValueAsBooleanNotNullable("Rotated"))
				{
					cwn = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "h_True");
					if (cwn.IsZero())
					{
						cwn = beam.GetH();
					}
				}
				Side_Offset = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Side Offset");
				tf = beam.GetTF();
				H_D = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "H_D");
				Start_Slope = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Start Slope");
				End_Slope = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "End Slope");
				Start_Offset = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Start Offset");
				End_Offset = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "End Offset");
				FM_End = GetParameterValueInstaceOrTypeBooleanNotNulable(beam, GLOBAL_PARAMETERS.FM_END);
				FM_Start = GetParameterValueInstaceOrTypeBooleanNotNulable(beam, GLOBAL_PARAMETERS.FM_START);
				Start_tf = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Start tf");
				End_tf = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "End tf");
				Fliped = GetParameterValueInstaceOrTypeBooleanNotNulable(beam, "Fliped");
				// Read in its own try, so a failure leaves FM_Number at its prior value and
				// loading continues.
				try
				{
					FM_Number = GetParameterValueInstaceOrTypeIntNotNulable(beam, "FM Number");
				}
				catch { }
				// Only Start_tf is tested. When it is zero both ends take tf, overriding a nonzero
				// End_tf.
				if (DoubleUtilities.IsDoublesEqual(Start_tf, 0))
				{
					Start_tf = tf;
					End_tf = tf;
				}
				End__Extension = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "End Extension");
				Start__Extension = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Start Extension");
				Start_Cut_Offset = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "Start Cut Offset");
				End_Cut_Offset = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "End Cut Offset");
				LengthenStart = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "LengthenStart");
				LengthenEnd = GetParameterValueInstaceOrTypeDoubleNotNulable(beam, "LengthenEnd");
				Header = GetParameterValueInstaceOrTypeBooleanNotNulable(beam, "Header");
				Sill = GetParameterValueInstaceOrTypeBooleanNotNulable(beam, GLOBAL_PARAMETERS.IsSill);
				Top_Header = GetParameterValueInstaceOrTypeBooleanNotNulable(beam, GLOBAL_PARAMETERS.IsTopSupportHeader);
			}
			finally
			{
				SetCachedParametersProvider(null);
			}
		}
	}
}
