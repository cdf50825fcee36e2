/*
 * Computes end shifts, length corrections and cut-end extents for truss framing members by
 * overriding the formula methods of AutoFormulaManager. FillPlate first reads the truss-specific
 * beam parameters into the protected fields and derives the extension and cut offsets from the
 * flange widths. The overrides then read those fields, so FillPlate must run before any formula.
 * Each formula is one nested Iif expression built from the AutoFormulaManagerBase helpers, whose
 * sin, cos and tan return 0 for a value that fails IsValid.
 */
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing
{
    public class AutoFormulaManagerTruss : AutoFormulaManager
    {
        /// <summary>
        /// Filled by FillPlate from the element's instance or type parameters; the cut flags and
        /// cut angles select and shape the B_Start/B_End and Lengthen results.
        /// </summary>
        protected bool Cut_Start;
        protected bool Cut_End;
        protected bool End_Connection;
        protected double d_True;
        protected double b_True;
        protected double Cut_Angle_ST;
        protected double Cut_Angle_ET;

        #region Constructors

        public AutoFormulaManagerTruss()
        { }

        #endregion // Constructors

        #region Override Methods

        // Sh_Start - Start Shift
        public override double Sh_Start()
        {
            // Returns 0 when Start_Flange equals 0, and CalculateAdd_Sh_Start is added only when
            // it is nonzero. In the Left case with Slope equal to Slope_Angle_Start, the factor is
            // b_True/2 + Side_Offset, since both Iif branches give 1. Otherwise the factor is
            // ±b_True/2 plus an FM()-signed Side_Offset. The factor is multiplied by
            // tan|Slope_Angle_Start|. Example: not Left, no butt, b_True=0.2, Side_Offset=0, angle
            // 45° gives -0.1 plus the added shift.
            double calculatedAddShStart = CalculateAdd_Sh_Start();
            double item = AutoFormulaManagerBase.Iif(Start_Flange.IsDoublesEqual(0), 0, AutoFormulaManagerBase.Iif(AutoFormulaManagerBase.and(Left, Slope.IsDoublesEqual(Slope_Angle_Start)), 1 * (b_True / 2 + AutoFormulaManagerBase.Iif(Slope > 0, 1, 1) * Side_Offset), AutoFormulaManagerBase.Iif(AutoFormulaManagerBase.not(Butt_Connection), -1, 1) * b_True / 2 + AutoFormulaManagerBase.Iif(Slope_Angle_Start > 0, FM() * 1, FM() * -1) * Side_Offset) * AutoFormulaManagerBase.tan(AutoFormulaManagerBase.abs(Slope_Angle_Start)) + 1 * calculatedAddShStart);
            return item;
        }


        // Sh_End - End Shift
        public override double Sh_End()
        {
            double calculatedAddShEnd = CalculateAdd_Sh_End();
            // Mirrors Sh_Start using End_Flange, Right and Slope_Angle_End, with the FM() sign on
            // Side_Offset reversed for positive angles.
            double item = AutoFormulaManagerBase.Iif(End_Flange.IsDoublesEqual(0), 0, AutoFormulaManagerBase.Iif(AutoFormulaManagerBase.and(Right, Slope.IsDoublesEqual(Slope_Angle_End)), 1 * (b_True / 2 + AutoFormulaManagerBase.Iif(Slope > 0, 1, 1) * Side_Offset), AutoFormulaManagerBase.Iif(AutoFormulaManagerBase.not(Butt_Connection), -1, 1) * b_True / 2 + AutoFormulaManagerBase.Iif(Slope_Angle_End > 0, FM() * -1, FM() * 1) * Side_Offset) * AutoFormulaManagerBase.tan(AutoFormulaManagerBase.abs(Slope_Angle_End)) + 1 * calculatedAddShEnd);
            return item;
        }


        // Lengthen_Start - Корректировка начальной длины элемента
        public override double Lengthen_Start()
        {
            double calculatedAddEeStart = CalculateEe_Start();
            // Gives 0, without CalculateEe_Start, when Cut_Start, Left and no End_Connection all
            // hold. Top and bottom plates get Start_Flange/2/cos(Slope) only when Left. Other
            // members get Length_Extension_on_Slope when sloped, or ±Start_Flange/2 when flat;
            // End_Gap is then subtracted for butt connections. Example: flat, butt, flange 0.3,
            // gap 0.01 gives -0.16 plus the addition.
            double item = AutoFormulaManagerBase.Iif(AutoFormulaManagerBase.and(Cut_Start, Left, AutoFormulaManagerBase.not(End_Connection)), 0, AutoFormulaManagerBase.Iif(TopAndBottomPlate, AutoFormulaManagerBase.Iif(Left, Start_Flange / 2 / AutoFormulaManagerBase.cos(Slope), 0), AutoFormulaManagerBase.Iif(AutoFormulaManagerBase.not(Slope == 0), Length_Extension_on_Slope, AutoFormulaManagerBase.Iif(Butt_Connection, -1, 1) * Start_Flange / 2) - AutoFormulaManagerBase.Iif(Butt_Connection, End_Gap, 0)) + 1 * calculatedAddEeStart);
            return item;
        }


        // Lengthen_End - Корректировка конечной длины элемента
        public override double Lengthen_End()
        {
            double calculatedAddEeEnd = CalculateEe_End();
            // Same as Lengthen_Start using Cut_End, Right and End_Flange.
            double item = AutoFormulaManagerBase.Iif(AutoFormulaManagerBase.and(Cut_End, Right, AutoFormulaManagerBase.not(End_Connection)), 0, AutoFormulaManagerBase.Iif(TopAndBottomPlate, AutoFormulaManagerBase.Iif(Right, End_Flange / 2 / AutoFormulaManagerBase.cos(Slope), 0), AutoFormulaManagerBase.Iif(AutoFormulaManagerBase.not(Slope == 0), Length_Extension_on_Slope, AutoFormulaManagerBase.Iif(Butt_Connection, -1, 1) * End_Flange / 2) - AutoFormulaManagerBase.Iif(Butt_Connection, End_Gap, 0)) + 1 * calculatedAddEeEnd);
            return item;
        }


        public override double B_Start()
        {
            // Nonzero only when Cut_Start and Left. The result sums the section depth projected
            // through the slope and cut angle, the cut-angle tangent offset, and the half width
            // with Side_Offset (subtracted for positive Slope) times |tan Slope|. Example: Slope
            // 0, cut angle 0, d_True 0.4 gives 0.2.
            double item = AutoFormulaManagerBase.Iif(AutoFormulaManagerBase.and(Cut_Start, Left), d_True / 2 / AutoFormulaManagerBase.abs(AutoFormulaManagerBase.cos(Slope)) / AutoFormulaManagerBase.abs(AutoFormulaManagerBase.cos(Cut_Angle_ST)) + d_True / 2 * AutoFormulaManagerBase.tan(Cut_Angle_ST) / AutoFormulaManagerBase.abs(AutoFormulaManagerBase.cos(Slope)) + (b_True / 2 + AutoFormulaManagerBase.Iif(Slope > 0, -1, 1) * Side_Offset) * AutoFormulaManagerBase.abs(AutoFormulaManagerBase.tan(Slope)), 0);
            return item;
        }


        public override double B_End()
        {
            double item = AutoFormulaManagerBase.Iif(AutoFormulaManagerBase.and(Cut_End, Right), d_True / 2 / AutoFormulaManagerBase.abs(AutoFormulaManagerBase.cos(Slope)) / AutoFormulaManagerBase.abs(AutoFormulaManagerBase.cos(Cut_Angle_ET)) + d_True / 2 * AutoFormulaManagerBase.tan(Cut_Angle_ET) / AutoFormulaManagerBase.abs(AutoFormulaManagerBase.cos(Slope)) + (b_True / 2 + AutoFormulaManagerBase.Iif(Slope > 0, -1, 1) * Side_Offset) * AutoFormulaManagerBase.abs(AutoFormulaManagerBase.tan(Slope)), 0);
            return item;
        }
        #region OverrideManager

        protected override void FillPlate(Element beam)
        {
            // Runs first, because Start_Flange, End_Flange and tf used below are read after the
            // base fill.
            base.FillPlate(beam);

            
            Cut_Start = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Cut Start");
            Cut_End = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("Cut End");
            End_Connection = beam.GetParameterValueInstaceOrTypeBooleanNotNulable("End Connection");
            d_True = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("d_True");
            b_True = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("b_True");

            // A zero true width or depth falls back to the beam's own GetB/GetH value.
            if (b_True.IsZero())
            {
                b_True = beam.GetB();
            }

            if (d_True.IsZero())
            {
                d_True = beam.GetH();
            }

            Cut_Angle_ST = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Cut Angle_ST");
            Cut_Angle_ET = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Cut Angle_ET");

            // Extension is half the flange minus tf, and the cut offset is half the flange; both
            // ends share one tf. Example: flange 0.3, tf 0.02 gives extension 0.13 and cut offset
            // 0.15.
            Start__Extension = Start_Flange / 2 - tf;
            Start_Cut_Offset = Start_Flange / 2;
            End__Extension = End_Flange / 2 - tf;
            End_Cut_Offset = End_Flange / 2;
            Start_tf = tf;
            End_tf = tf;
        }

        #endregion // OverrideManager
        #endregion // Override Methods
    }
}
