/*
 * Computes the end extensions of a wood stud or beam element from its parameters and writes them
 * back onto it. Calculate has FillParameters copy every input into fields, then the B_* and
 * extension methods combine only those fields, so they must run after FillParameters for the same
 * element. Each requested end gets the full extension on the built-in end extension parameter and
 * the base value on a named parameter, and "Even Number" is written every time. A layer width
 * passed to the constructor replaces the element's "#d" value.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

// ReSharper disable InconsistentNaming

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FormulaManager;

public class WoodStudAutoFormulaManager : AutoFormulaManagerBase, IBeamFormulaCalculator
{
    #region Fields
    #region private and protected members
    protected double Start_Flange;
    protected double End_Flange;
    protected double Length;
    protected double Lengthen_End;
    protected double Lengthen_Start;
    private bool Rotated;
    protected double End_Gap;
    protected double Roof_Slope;
    protected double d;
    protected double d_True;
    /// <summary>
    /// Layer width, taken from the constructor value when one is given, else from the "#d"
    /// parameter; d is the height from GetH.
    /// </summary>
    protected double _d;
    private bool Extended_Ends;
    private bool Butt_Connection_Start;
    private bool Butt_Connection_End;
    private int FM_Start_Number;
    private int FM_End_Number;
    private int FM_Number;
    private bool Staggered_Stud;
    private double Start_Slope;
    private double End_Slope;
    private double LengthenStartType;
    private double LengthenEndType;
    private double User_End_Formula;
    private double User_Start_Formula;
    private double Cutback_S;
    private double Cutback_E;
    private bool Extend_End_Configuration;
    private bool Extend_Start_Configuration;
    private double ExtendStartDistance;
    private double ExtendEndDistance;
    private double Slope_Angle_Start;
    private double Slope_Angle_End;
    private double Start_Slope_SF;
    private double End_Slope_SF;
    private double Slope_Angle;
    #endregion
    /// <summary>
    /// Null means the "#d" parameter of each element is used instead.
    /// </summary>
    private double? _currentLayerWidth;
    private TotalFrame _frame;
    #endregion Fields

    #region Constructor
    public WoodStudAutoFormulaManager(TotalFrame frame, double? currentLayerWidth)
    {
        _frame = frame;
        _currentLayerWidth = currentLayerWidth;
    }

    #endregion Constructor
        
    /// <summary>
    /// Any exception is swallowed: a failure in FillParameters writes nothing, while a failure
    /// mid-way leaves the earlier writes in place. The built-in extension gets the roof-adjusted
    /// value, the named parameter the base value.
    /// </summary>
    public void Calculate(
        Element beam,
        CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both)
    {
        try
        {
            FillParameters(beam);
            if (calculateEnds.IsStartCalculatable())
            {
                // PR_START CALCULATED EXTENSION
                FramingParameterUtils.SetParameterValue(beam, BuiltInParameter.STRUCTURAL_BEAM_END0_EXTENSION,
                    Caclulated_Start_Extension());
                FramingParameterUtils.SetParameterValue(beam, "Calculated_Start_Extension",
                    Calculated_Start_Extension_Base());
            }

            if (calculateEnds.IsEndCalculatable())
            {
                // PR_END CALCULATED EXTENSION
                FramingParameterUtils.SetParameterValue(beam, BuiltInParameter.STRUCTURAL_BEAM_END1_EXTENSION,
                    Caclulated_End_Extension());
                FramingParameterUtils.SetParameterValue(beam, "Calculated_End_Extension",
                    Calculated_End_Extension_Base());
            }

            // *EVEN NUMBER
            FramingParameterUtils.SetParameterValue(beam, "Even Number", Even_Number());
        }
        catch
        {
        }
    }

    /// <summary>
    /// Reads through a cached provider installed for this element only; the finally block removes
    /// it, even when a read throws, so no later lookup hits this element's cache.
    /// </summary>
    private void FillParameters(Element beam)
    {
        try
        {
            FramingParameterUtils.SetCachedParametersProvider(
                new ElementPersistedParameterPlusMemoryCacheProvider(beam));
            
            Start_Flange = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(
                "Start Flange");

            End_Flange = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(
                "End Flange");

            Length = beam.GetParameterValueAsDoubleNotNullable(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);

            Lengthen_End = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(
                "Lengthen_End");

            Lengthen_Start = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(
                "Lengthen_Start");

            Rotated = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(
                "Rotated");

            End_Gap = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(
                "End Gap");

            Roof_Slope = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(
                "Roof Slope");

            if (_currentLayerWidth.HasValue)
            {
                _d = _currentLayerWidth.Value;
            }
            else
            {
                _d = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(
                    "#d");
            }

            d = beam.GetH();

            // Must follow the assignments of _d and d, since d_True is derived from both.
            d_True = Get_d_True();

            Extended_Ends = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(
                "Extended Ends");

            Butt_Connection_Start = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(
                "Butt Connection Start");

            Butt_Connection_End = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(
                "Butt Connection End");

            // A failure here is ignored. Fields not yet read in this block stay at zero.
            FM_Start_Number = 0;
            FM_End_Number = 0;
            FM_Number = 0;
            ExtendStartDistance = 0;
            ExtendEndDistance = 0;
            try
            {
                FM_Start_Number = beam.GetParameterValueInstaceOrTypeIntNotNulable(
                    "FM Start Number");

                FM_End_Number = beam.GetParameterValueInstaceOrTypeIntNotNulable(
                    "FM End Number");

                FM_Number = beam.GetParameterValueInstaceOrTypeIntNotNulable(
                    "FM Number");

                //PRv2
                ExtendStartDistance = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(
                    GLOBAL_PARAMETERS.ExtendStartDistance);
                ExtendEndDistance = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(
                    GLOBAL_PARAMETERS.ExtendEndDistance);
            }
            catch
            {
            }

            Staggered_Stud = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(
                "Staggered Stud");

            Start_Slope = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(
                "Start Slope");

            End_Slope = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(
                "End Slope");

            // The type element supplies LengthenStartType and LengthenEndType, read under names
            // with spaces, unlike the instance values Lengthen_Start and Lengthen_End.
            var grandParent = beam.GetObjectTypeAsElement();

            LengthenStartType = grandParent.GetParameterValueInstaceOrTypeDoubleNotNulable(
                "Lengthen Start");

            LengthenEndType = grandParent.GetParameterValueInstaceOrTypeDoubleNotNulable(
                "Lengthen End");

            User_End_Formula = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(
                "User_End_Formula");

            User_Start_Formula = beam.GetParameterValueInstaceOrTypeDoubleNotNulable(
                "User_Start_Formula");

            Cutback_S = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Cutback_S");

            Cutback_E = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Cutback_E");

            Extend_End_Configuration = beam.GetParameterValueInstaceOrTypeBooleanNotNulable(
                GLOBAL_PARAMETERS.ExtendEnd);

            Extend_Start_Configuration =
                beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.ExtendStart);

            Slope_Angle_Start =
                beam.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.SLOPE_ANGLE_START);

            Slope_Angle_End =
                beam.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.SLOPE_ANGLE_END);

            Start_Slope_SF =
                beam.GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.SLOPE_START_ON_Z_PLANE);

            End_Slope_SF = beam.
                GetParameterValueInstaceOrTypeDoubleNotNulable(GLOBAL_PARAMETERS.SLOPE_END_ON_Z_PLANE);

            Slope_Angle = beam.GetParameterValueInstaceOrTypeDoubleNotNulable("Slope_Angle");
        }
        finally
        {
            FramingParameterUtils.SetCachedParametersProvider(null);
        }
    }

    #region Beam Specific

    // *B_START
    protected double B_Start()
    {
        // Yields 0 when Length does not exceed Start_Flange. Otherwise, without extension it is
        // Cutback_S if positive, else half the flange, plus End_Gap; with extension it is minus
        // half the flange, or minus ExtendStartDistance if that is set, plus End_Gap. Example:
        // flange 0.2, no cutback, gap 0.01, angle 0 gives 0.11.
        double result =
            (Length > Start_Flange
                ? Iif(not(Extend_Start_Configuration),
                    Iif(Cutback_S > 0, Cutback_S, Start_Flange / 2) + End_Gap,
                    Iif(ExtendStartDistance.IsZero(), -Start_Flange / 2, -ExtendStartDistance) +
                    End_Gap)
                : 0) / cos(Slope_Angle_Start_T());

        return result;
    }

    // *B_END
    protected double B_End()
    {
        // Same cases as B_Start with the end values, but also divided by cos(Roof_Slope).
        double result =
            (Length > End_Flange
                ? Iif(not(Extend_End_Configuration),
                    Iif(Cutback_E > 0, Cutback_E, End_Flange / 2) + End_Gap,
                    Iif(ExtendEndDistance.IsZero(), -End_Flange / 2, -ExtendEndDistance) +
                    End_Gap)
                : 0) / cos(Slope_Angle_End_T()) / cos(Roof_Slope);

        return result;
    }

    // *B_SLOPE_START
    protected double B_Start_Slope()
    {
        // Zero when Slope_Angle_Start is zero. Otherwise, with k = Start_Flange/2 -
        // LengthenStartType + End_Gap, it is k/cos(Slope_Angle)/cos(Start_Slope_SF) -
        // k/cos(Slope_Angle_Start_T()).
        double result =
            IsZero(Slope_Angle_Start)
                ? 0
                : (Start_Flange / 2 - LengthenStartType + End_Gap) /
                  cos(Slope_Angle) / cos(Start_Slope_SF) -
                  (Start_Flange / 2 - LengthenStartType + End_Gap) /
                  cos(Slope_Angle_Start_T());

        return result;
    }

    protected double B_End_Slope()
    {
        // *B_SLOPE_END
        var result =
            IsZero(Slope_Angle_End)
                ? 0
                : (End_Flange / 2 - LengthenEndType + End_Gap) / cos(Slope_Angle) /
                  cos(End_Slope_SF) -
                  (End_Flange / 2 - LengthenEndType + End_Gap) /
                  cos(Slope_Angle_End_T());
        return result;
    }

    // *B_H_END
    protected double B_H_End()
    {
        // Non-zero only when Slope_Angle is zero and Slope_Angle_End is not. The value is then
        // (LengthenEndType - End_Gap) times (1/cos(_90 - |Slope_Angle_End|) - 1); with a divisor
        // of 1 the terms cancel to 0.
        var result =
            (IsZero(Slope_Angle)
                ? (LengthenEndType - End_Gap) /
                  (IsZero(Slope_Angle_End)
                      ? 1
                      : cos(_90 - abs(Slope_Angle_End))) -
                  LengthenEndType + End_Gap
                : 0);

        return result;
    }

    // *H_START
    protected double B_H_Start()
    {
        var result =
            (IsZero(Slope_Angle)
                ? (LengthenStartType - End_Gap) /
                  (IsZero(Slope_Angle_Start)
                      ? 1
                      : cos(_90 - abs(Slope_Angle_Start))) -
                  LengthenStartType + End_Gap
                : 0);

        return result;
    }

    // *PROFILE_OFFSET*ROOFSLOPE
    private double B_End_Add()
    {
        var result =
            Iif(
                and(not(IsZero(Roof_Slope)), not(Rotated))
                , Profile_Offset() * tan(abs(Roof_Slope)), 0);

        return result;
    }

    // EVEN_NUMBER
    private bool Even_Number()
    {
        // Use int part to determine even number
        return rounddown(FM_Number / 2) - rounddown((FM_Number - 1) / 2) > 0;
    }

    private double Profile_Offset()
    {
        // Non-zero only for staggered studs with FM_Number above 0. The width is _d if positive,
        // else d, and the shift is half of width minus d: positive for even numbers, negative for
        // odd. Example: _d 0.5 and d 0.3 give 0.1 or -0.1.
        double result = Iif(Staggered_Stud,
            Iif(
                (FM_Number > 0)

                , Iif(Even_Number(), ((Iif(_d > 0, _d, d) - d) / 2), -((Iif(_d > 0, _d, d) - d) / 2)), 0), 0);

        return result;
    }

    private double Profile_Offset_True() => d_True / 2 + d / 2 + Profile_Offset();

    private double Roof_Slope_T()
    {
        double result = Iif(Rotated, 0 * (-Slope_Angle_End_T()), Iif(not(IsZero(Roof_Slope)), Roof_Slope, 0));

        return result;
    }

    private double Slope_Angle_Start_T()
    {
        // An angle for which Is90 holds becomes 0, which keeps cos at 1 in the divisions; a
        // rotated member uses the negated start slope.
        double result = Iif(Is90(abs(Start_Slope)), 0, Iif(Rotated, -1, 1) * Start_Slope);

        return result;
    }

    // PR ROTATION SWAP END SIGN
    private double Slope_Angle_End_T()
    {
        // When rotated and Roof_Slope is non-zero, Roof_Slope replaces End_Slope.
        double result =
            Iif(Is90(abs(End_Slope)), 0,
                Iif(
                    Rotated, Iif(not(IsZero(Roof_Slope)), Roof_Slope, End_Slope)
                    , End_Slope));

        return result;
    }

    // *CALCULATED_END_EXTENSION
    protected double Caclulated_End_Extension()
    {
        var r = Calculated_End_Extension_Base();

        // The null-conditional chain makes a missing frame or settings count as false, so only the
        // base value is returned.
        if (GLOBAL_STATE.IsRoof() && _frame?.CommonWallFrameInfo?.ToolsSettings?.UseAdditionalFormulasRoof == true)
        {
            r = r + B_H_End() - B_End_Slope();
        }

        return r;
    }

    private double Calculated_End_Extension_Base()
    {
        // The instance and type lengthenings are scaled by the end angle, then the user formula is
        // added and B_End subtracted.
        return Lengthen_End / cos(Slope_Angle_End_T()) + LengthenEndType / cos(Slope_Angle_End_T()) +
               User_End_Formula - B_End();
    }

    // *CALCULATED_START_EXTENSION
    protected double Caclulated_Start_Extension()
    {
        var r = Calculated_Start_Extension_Base();

        if (GLOBAL_STATE.IsRoof() && _frame?.CommonWallFrameInfo?.ToolsSettings?.UseAdditionalFormulasRoof == true)
        {
            r = r + B_H_Start() - B_Start_Slope();
        }

        return r;
    }

    private double Calculated_Start_Extension_Base()
    {
        // Example: LengthenStartType 0.05, no other lengthening, user formula 0, B_Start 0.11 and
        // angle 0 give -0.06.
        return Lengthen_Start / cos(Slope_Angle_Start_T()) +
               LengthenStartType / cos(Slope_Angle_Start_T()) +
               User_Start_Formula - B_Start();
    }

    #endregion Beam Specific
        
    #region Universal
    // PR_d_True
    protected double Get_d_True()
    {
        // A layer width of zero or less falls back to the height d.
        double result = Iif(_d > 0, _d, d);

        return result;
    }
    #endregion
}
