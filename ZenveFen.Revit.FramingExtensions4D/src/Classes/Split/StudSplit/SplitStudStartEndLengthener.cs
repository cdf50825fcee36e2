/*
 * Computes how far each end of a split stud is lengthened, using framing parameters read from the
 * stud and its type. The constructor can first run the automatic formula fill for both ends, so
 * the values read afterwards are the recalculated ones. Init then copies every value into
 * protected fields once. The two virtual length methods work only from those fields, so a later
 * change to the element's parameters is not seen unless a new instance is created. When the global
 * state reports a wood roof, both methods switch to a formula based on geometry instead of summing
 * lengthen parameters.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Validation;
using ZenveFen.ElementUtils;
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    public class SplitStudStartEndLengthener : AutoFormulaManagerBase
    {
        protected readonly Element _element;
        protected double Lengthen_Start;
        protected double Lengthen_End;
        protected bool Butt_Connection;
        protected bool Butt_Connection_End;
        protected bool Butt_Connection_Start;
        protected double Length;
        protected double Start_Flange;
        protected double End_Flange;
        protected bool End_Extension;
        protected bool End_Extension_Start;
        protected bool End_Extension_End;
        protected double End_Gap;
        protected double Slope_Angle_Start_T;
        protected double Slope_Angle_End_T;
        protected double Minimal_HEB_Width;
        protected double Cutback_S;
        protected double Cutback_E;
        protected double B_End;
        protected double B_Start;
        protected double Sh_Start;
        protected double Sh_End;
        protected double LengthenStartType;
        protected double LengthenEndType;
        protected double HD;
        protected double LineStart;
        protected double SlopeAngleEnd;
        protected double H;
        /// <summary>
        /// Passing calculateFormula as true rewrites the stud's formula parameters through
        /// BeamAutoParameterFiller before Init reads them, so this must come first.
        /// </summary>
        public SplitStudStartEndLengthener(Element stud, bool calculateFormula= false)
        {
            _element = stud;
            if (calculateFormula)
            {
                BeamAutoParameterFiller.AutoCalculateFormulas(stud, null, CalculateFormulasForEnds.Both, true);
            }
            Init(stud);
        }

        private void Init(Element stud)
        {
            // "Lengthen Start" and "Lengthen End" are read through the stud's type element,
            // separately from the instance-or-type "Lengthen_Start" and "Lengthen_End" below; both
            // pairs are added together in the length methods.
            LengthenStartType = stud.GetObjectTypeAsElement().GetParameterValueInstaceOrTypeDoubleNotNulable("Lengthen Start");
            LengthenEndType = stud.GetObjectTypeAsElement().GetParameterValueInstaceOrTypeDoubleNotNulable("Lengthen End");
            HD = stud.GetParameterValueAsDoubleNotNullable("HD");
            LineStart = stud.GetParameterValueAsDoubleNotNullable("Line_Start");
            H = stud.GetH();
            SlopeAngleEnd = stud.GetParameterValueAsDoubleNotNullable("Slope Angle End");
            Lengthen_Start = stud.GetParameterValueInstaceOrTypeDoubleNotNulable("Lengthen_Start");
            Lengthen_End = stud.GetParameterValueInstaceOrTypeDoubleNotNulable("Lengthen_End");
            Butt_Connection = stud.GetParameterValueInstaceOrTypeBooleanNotNulable("Butt Connection");
            Butt_Connection_End = stud.GetParameterValueInstaceOrTypeBooleanNotNulable("Butt Connection End");
            Butt_Connection_Start = stud.GetParameterValueInstaceOrTypeBooleanNotNulable("Butt Connection Start");

            // Taken from the location curve itself, so it is in Revit internal units (feet) like
            // the other lengths.
            Length = stud.GetLocationCurveCurve().Length; // Line length
            Start_Flange = stud.GetParameterValueInstaceOrTypeDoubleNotNulable("Start Flange");
            End_Flange = stud.GetParameterValueInstaceOrTypeDoubleNotNulable("End Flange");
            End_Extension = stud.GetParameterValueInstaceOrTypeBooleanNotNulable("End_Extension");
            End_Extension_Start = stud.GetParameterValueInstaceOrTypeBooleanNotNulable("End_Extension Start");
            End_Extension_End = stud.GetParameterValueInstaceOrTypeBooleanNotNulable("End_Extension End");
            End_Gap = stud.GetParameterValueInstaceOrTypeDoubleNotNulable("End Gap");
            Slope_Angle_Start_T = stud.GetParameterValueInstaceOrTypeDoubleNotNulable("Slope_Angle_Start_T");
            Slope_Angle_End_T = stud.GetParameterValueInstaceOrTypeDoubleNotNulable("Slope_Angle_End_T");
            Minimal_HEB_Width = stud.GetParameterValueInstaceOrTypeDoubleNotNulable("Minimal HEB Width");
            Cutback_S = stud.GetParameterValueInstaceOrTypeDoubleNotNulable("Cutback_S");
            Cutback_E = stud.GetParameterValueInstaceOrTypeDoubleNotNulable("Cutback_E");
            B_Start = stud.GetParameterValueInstaceOrTypeDoubleNotNulable("B_Start");
            B_End = stud.GetParameterValueInstaceOrTypeDoubleNotNulable("B_End");
            Sh_Start = stud.GetParameterValueInstaceOrTypeDoubleNotNulable("Sh_Start");
            Sh_End = stud.GetParameterValueInstaceOrTypeDoubleNotNulable("Sh_End");
        }


        /// <summary>
        /// Outside wood roof mode the result can be negative, for example 0.1 + 0.05 - 0.2 - 0.01 +
        /// 0.03 = -0.03, which shortens the end rather than lengthening it.
        /// </summary>
        public virtual double GetEndLengthen()
        {
            if (GLOBAL_STATE.IsWoodRoof())
            {
                // Half the section height times the tangent of the end slope; with H = 0.5 and a
                // slope of 45 degrees this gives 0.25 * 1 = 0.25.
                return H/2*SlopeAngleEnd.SafeTan();
            }

            // Instance and type lengthen values are added, the end B and Sh values are subtracted,
            // and the gap is added; for example 0.1 + 0.05 - 0.02 - 0.01 + 0.03 = 0.15.
            double length = this.Lengthen_End + this.LengthenEndType - this.B_End - this.Sh_End + this.End_Gap;
           
            return length;
        }

        public virtual double GetStartLengthen()
        {
            if (GLOBAL_STATE.IsWoodRoof())
            {
                // A zero Line_Start means no start lengthening, so HD is not subtracted in that
                // case.
                if (LineStart.IsZero())
                {
                    return 0;
                }
                // For example Line_Start 0.3 and HD 0.1 give 0.2.
                return LineStart - HD;
            }
            // The same End_Gap value is used here as for the end side, so both ends receive it.
            double length = this.Lengthen_Start + this.LengthenStartType - this.B_Start - this.Sh_Start + this.End_Gap;

            return length;
        }


    }
}
