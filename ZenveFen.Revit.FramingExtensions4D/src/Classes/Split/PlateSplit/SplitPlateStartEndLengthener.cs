/*
 * Gives how far a plate's start and end reach past its location curve; the splitter adds these
 * distances to the curve ends before it measures pieces. Each override picks its formula from the
 * active tool mode in GLOBAL_STATE and uses named values such as Lengthen_End and End_Flange. The
 * mode checks are separate ifs, so a later matching mode overrides an earlier one, and if no mode
 * matches the result is 0.
 */
using Autodesk.Revit.DB;
using static ZenveFen.Revit.FramingExtensions4D.Classes.Framing.AutoFormulaManagerBase;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    public class SplitPlateStartEndLengthener : SplitStudStartEndLengthener
    {
        public SplitPlateStartEndLengthener(Element plate) : base(plate, false)
        { }

        //overridden, because wood auto plates use other formula then stud
        public override double GetEndLengthen()
        {
            var endLengthen = 0d;

            if (GLOBAL_STATE.IsWoodWall())
            {
                // Wood wall: half the flange is added for a butt connection when the plate is
                // longer than the flange, subtracted for an extension, and otherwise ignored. That
                // term plus the gap is divided by the cosine of the end slope. Example:
                // Lengthen_End 0, butt connection, flange 0.2, gap 0.01 and slope 0 give -0.11.
                endLengthen = Lengthen_End -
                        ((Iif(@and(@or(Butt_Connection, Butt_Connection_End), Length > End_Flange), 1, Iif(@or(End_Extension,
                                    End_Extension_End),
                                    -1, 0)) * End_Flange / 2 + End_Gap) / cos(Slope_Angle_End_T));

            }

            if (GLOBAL_STATE.IsWoodFloor())
            {
                // Wood floor: when Minimal_HEB_Width is positive and the flange is not narrower
                // than it, Cutback_E replaces the flange-and-gap term. The division by the slope
                // cosine applies to whichever term is picked.
                endLengthen = Lengthen_End - Iif(@and(@not(End_Flange < Minimal_HEB_Width),
                                    Minimal_HEB_Width > 0), Cutback_E,
                                Iif(Butt_Connection, 1, Iif(End_Extension, -1, 0)) * End_Flange / 2 + End_Gap) /
                              cos(Slope_Angle_End_T);

            }

            if (GLOBAL_STATE.IsWoodRoof())
            {
                // Wood roof applies no slope correction.
                endLengthen = Lengthen_End - (Iif(End_Extension, -1, Iif(Butt_Connection, 1, 0)) * End_Flange / 2 + End_Gap);
            }

            if(GLOBAL_STATE.IsSteelTool())
            {
                endLengthen = Lengthen_End - B_End - Sh_End + End_Gap;

                // If the element has no Lengthen_End parameter, the result is Revit's built-in end
                // extension value instead.
                if (!ParameterUtils.HasParameterInstanceOrType(_element, "Lengthen_End"))
                {
                    endLengthen = ParameterUtils.GetParameterValueAsDoubleNotNullable(_element, BuiltInParameter.END_EXTENSION);
                }
            }

            return endLengthen;
        }

        //overridden, because wood auto plates use other formula then stud
        public override double GetStartLengthen()
        {
            // Mirrors GetEndLengthen, using the start values: flange, slope, cutback and
            // Lengthen_Start. The steel fallback reads the built-in start extension.
            var startLengthen = 0d;
            
            if (GLOBAL_STATE.IsWoodWall())
            {
                startLengthen = Lengthen_Start - (Iif(@and(@or(Butt_Connection, Butt_Connection_Start), Length > Start_Flange), 1, Iif(@or(End_Extension, End_Extension_Start), -1, 0)) * Start_Flange / 2 + End_Gap) / cos(Slope_Angle_Start_T);

            }

            if (GLOBAL_STATE.IsWoodFloor())
            {
                startLengthen = Lengthen_Start - Iif(@and(@not(Start_Flange < Minimal_HEB_Width), Minimal_HEB_Width > 0), Cutback_S, Iif(Butt_Connection, 1, Iif(End_Extension, -1, 0)) * Start_Flange / 2 + End_Gap) / cos(Slope_Angle_Start_T);

            }

            if (GLOBAL_STATE.IsWoodRoof())
            {
                startLengthen = Lengthen_Start - (Iif(End_Extension, -1, Iif(Butt_Connection, 1, 0)) * Start_Flange / 2 + End_Gap);
            }

            if (GLOBAL_STATE.IsSteelTool())
            {
                startLengthen = Lengthen_Start - B_Start - Sh_Start + End_Gap;

                if (!ParameterUtils.HasParameterInstanceOrType(_element, "Lengthen_Start"))
                {
                    startLengthen = ParameterUtils.GetParameterValueAsDoubleNotNullable(_element, BuiltInParameter.START_EXTENSION);
                }
            }

            return startLengthen;
        }
    }
}
