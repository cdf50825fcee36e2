/*
 * Holds the between-openings stud options and moves them to and from a rule parameter collection
 * used by the settings form. CreateRuleParameters adds three parameters. UpdateFromRuleParameters
 * reads them back under the same keys, so the key strings in CreateRuleParameters,
 * UpdateFromRuleParameters and AlignTypePropertyChanged must stay identical.
 * AlignTypePropertyChanged makes the two boolean parameters read-only while the alignment is None.
 * IsAlignByOpenings decides from a frame's tool settings whether opening-based alignment applies.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using System.Linq;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings
{
    public class StudsBetweenOpeningOptions
    {
        public bool IncludeZeroVolumeElements = false;
        public BetweenOpeningsStudAlignmentType AlignmentType = BetweenOpeningsStudAlignmentType.None;
        public bool UseFirstLastOffsetForOpenings = true;

        public static bool IsAlignByOpenings(TotalFrame frame)
        {
            // With a null frame the left operand is null, which is not equal to None, so the
            // decision rests on the openings test. That test gives null, not true, so the method
            // returns false. A frame with an alignment other than None but no openings also
            // returns false.
            if (frame?.CommonWallFrameInfo.ToolsSettings.StudsBetweenOpeningOptions.AlignmentType !=
                BetweenOpeningsStudAlignmentType.None &&
                frame?.FrameOpenings?.Any() == true)
            {
                return true;
            }

            return false;
        }

        public void CreateRuleParameters(ObservableCollectionEx<RuleParameterExtended> typeParameters)
        {
            var pAlignType = new RuleParameterExtended
            {
                Name = $"{nameof(StudsBetweenOpeningOptions)}.{nameof(AlignmentType)}",
                Caption = FramingLocalizationUtils.GetString("globalCaptionStudsBetweenOpeningsAlignWith"),
            };
            // Adds one choice per enum value. The key is the enum name and the shown text is its
            // localized description, so ValueString below must also be an enum name.
            foreach (BetweenOpeningsStudAlignmentType e in System.Enum.GetValues(typeof(BetweenOpeningsStudAlignmentType)))
            {
                pAlignType.AddKeyValue(System.Enum.GetName(typeof(BetweenOpeningsStudAlignmentType), e), EnumHellper.GetDescription(e));
            }

            pAlignType.SetDataType(typeof(string));
            pAlignType.ValueString = System.Enum.GetName(typeof(BetweenOpeningsStudAlignmentType), AlignmentType);

            var pUseFirstLast = RuleParameterExtended.CreateBooleanParameter(
                "rpUseFirstLastSpacingBetweenOpenings",
                FramingLocalizationUtils.GetString("globalCaptionUseFirstLastOffsetForOpenings"), UseFirstLastOffsetForOpenings);

            var pInclZeroVolume = RuleParameterExtended.CreateBooleanParameter(
                "rpIncludeZeroVolumeElements",
                FramingLocalizationUtils.GetString("globalCaptionStudsBetweenOpeningsIncludeZeroVolumeElements"), IncludeZeroVolumeElements);

            typeParameters.Add(pAlignType);
            typeParameters.Add(pUseFirstLast);
            typeParameters.Add(pInclZeroVolume);

            // Called after the parameters are added so their initial read-only state matches the
            // current alignment value.
            AlignTypePropertyChanged(typeParameters);
        }

        public void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> allParameters)
        {
            UseFirstLastOffsetForOpenings =
                allParameters.UpdateBoolean("rpUseFirstLastSpacingBetweenOpenings", UseFirstLastOffsetForOpenings);
            IncludeZeroVolumeElements =
                allParameters.UpdateBoolean("rpIncludeZeroVolumeElements", IncludeZeroVolumeElements);
            AlignmentType =
                allParameters.UpdateEnum(
                    $"{nameof(StudsBetweenOpeningOptions)}.{nameof(AlignmentType)}",
                    AlignmentType);
        }

        /// <summary>
        /// Reads the current alignment from the collection, falling back to None. Any exception is
        /// swallowed and leaves the read-only flags as they were.
        /// </summary>
        public static void AlignTypePropertyChanged(ObservableCollectionEx<RuleParameterExtended> parameters)
        {
            try
            {
                var theType =
                    parameters.UpdateEnum($"{nameof(StudsBetweenOpeningOptions)}.{nameof(AlignmentType)}",
                        BetweenOpeningsStudAlignmentType.None);

                parameters.SetReadOnlyForParameter("rpUseFirstLastSpacingBetweenOpenings",
                    theType == BetweenOpeningsStudAlignmentType.None);

                parameters.SetReadOnlyForParameter("rpIncludeZeroVolumeElements",
                    theType == BetweenOpeningsStudAlignmentType.None);
            }
            catch
            {
                // ignored
            }
        }
    }
}
