/*
 * Holds two end values for an automatically split plate and copies them onto a beam's
 * SPLIT_LENGTHEN_START and SPLIT_LENGTHEN_END parameters. LengthenEnds decides which of the two
 * values SetToElement writes. GetReversed builds the matching data for the same beam read in the
 * opposite direction.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    public class AutoSplitPlateData
    {
        public double LengthenStart { get; set; }

        public double LengthenEnd { get; set; }

        /// <summary>
        /// Selects which of LengthenStart and LengthenEnd are used; a value that is not selected is
        /// never written to the beam.
        /// </summary>
        public LengthenEndType LengthenEnds { get; set; }

        public AutoSplitPlateData()
        {
        }

        /// <summary>
        /// Start writes only the start parameter, End only the end parameter, Both writes both, and
        /// any other value writes nothing. A parameter that is not written keeps whatever value the
        /// beam already had. Any exception from the writes is caught and ignored, so a failed write
        /// reaches no caller.
        /// </summary>
        public void SetToElement(Element beam)
        {
            try
            {
                switch (LengthenEnds)
                {
                    case LengthenEndType.Start:
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, LengthenStart);
                        break;
                    case LengthenEndType.End:
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, LengthenEnd);
                        break;
                    case LengthenEndType.Both:
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, LengthenStart);
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, LengthenEnd);
                        break;
                    default:
                        break;
                }
            }
            catch { }

        }

        /// <summary>
        /// Swaps the ends and negates the values, so start 10 and end 20 become start -20 and end
        /// -10. Start and End swap too; Both stays Both.
        /// </summary>
        internal AutoSplitPlateData GetReversed()
        {
            // A new instance is returned, so the object this is called on is left unchanged.
            AutoSplitPlateData data = new AutoSplitPlateData();
            data.LengthenStart = -this.LengthenEnd;
            data.LengthenEnd = -this.LengthenStart;
            
            if (LengthenEnds == LengthenEndType.Start)
            {
                data.LengthenEnds = LengthenEndType.End;
            }
            else if(LengthenEnds == LengthenEndType.End)
            {
                data.LengthenEnds = LengthenEndType.Start;
            }
            else
            {
                // Both, and any value other than Start or End, is copied across unchanged.
                data.LengthenEnds = LengthenEnds;
            }

            return data;
        }
    }
}
