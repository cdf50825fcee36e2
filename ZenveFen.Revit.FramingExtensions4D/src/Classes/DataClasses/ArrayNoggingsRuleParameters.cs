/*
 * Builds and reads the settings-window rows of one nogging array. CreateRuleParameters returns a
 * group in which every row name carries the index. When the array's direction is None, every row
 * except the type and array-in-rows rows is read-only. The stud type, the direction and the two
 * flags decide which rows are shown. UpdateFromRuleParameters reads the rows back by the same
 * names, and each call gets the field's current value to fall back on.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The rows of an array of noggings in the settings window; each row's name ends with the
    /// array's index ("1" or "2"), as the nogging settings view looks them up.
    /// </summary>
    public partial class ArrayNoggings
    {
        /// <summary>Offsets of vertical noggings are measured along the frame alone.</summary>
        public static bool IsOffsetCalculationTypeAlwaysReadOnly(StudType studType)
        {
            return StudTypeUtilities.IsVerticalNogging(studType);
        }

        /// <summary>
        /// Uses the same test as the offset calculation type, so vertical noggings lock the
        /// measurement level as well.
        /// </summary>
        public static bool IsOffsetMeasurementLevelAlwaysReadOnly(StudType studType)
        {
            return StudTypeUtilities.IsVerticalNogging(studType);
        }

        /// <summary>
        /// The group of rows of this array; with forAdditionalElement the rows that an added
        /// element does not use start hidden, and showMeasureOffsetsTo shows the edge the offset is
        /// measured to.
        /// </summary>
        public RuleParameterGroup CreateRuleParameters(StudType studType, bool rotateBySlope, Document doc, string lengthFormat,
            ConfigurationType ct, string index, bool forAdditionalElement = false, bool showMeasureOffsetsTo = false)
        {
            // The group caption is the localized array caption plus the index, for example the
            // caption followed by " 2".
            var group = new RuleParameterGroup("ruleArrayGroup" + index, Localization.GetString("globalCaptionArray") + " " + index);
            // An array with direction None keeps its rows visible but read-only, and the type row
            // is left editable so the array can be turned back on.
            bool readOnly = ArrayDirection == ArrayFromTopBottom.None;

            group.Add(RuleParameterExtended.CreateEnumParameter("ruleArrayType" + index, Localization.GetString("globalCaptionArrayType"), ArrayDirection));
            // !forAdditionalElement is passed here as the fourth argument, and it is this value
            // that hides the count for added elements.
            RuleParameterExtended number = RuleParameterExtended.CreateIntParameter("ruleArrayNumber" + index, Localization.GetString("globalCaptionNumber"), Number, !forAdditionalElement);
            number.ReadOnly = readOnly;
            group.Add(number);
            RuleParameterExtended spacing = RuleParameterExtended.CreateDoubleLengthParameter("ruleArraySpacing" + index, Localization.GetString("globalCaptionSpacing"), Spacing, doc);
            spacing.ReadOnly = readOnly;
            group.Add(spacing);
            RuleParameterExtended offset = RuleParameterExtended.CreateDoubleLengthParameter("ruleArrayOffset" + index, Localization.GetString("globalCaptonOffset"), Offset, doc);
            // The offset is also read-only while the array is attached to a plate side.
            offset.ReadOnly = readOnly || AttachToTopBottomPlateSide;
            group.Add(offset);
            // Hidden only when the rows are for an added element and showMeasureOffsetsTo is
            // false; with forAdditionalElement true and showMeasureOffsetsTo true the row is
            // shown.
            group.Add(RuleParameterExtended.CreateEnumParameter("ruleMeasureOffsetsTo" + index, Localization.GetString("globalCaptionMeasureOffsetsTo"), MeasureOffsetsTo,
                showMeasureOffsetsTo || !forAdditionalElement, readOnly));
            // Read-only for vertical noggings and for None arrays; the measurement-level row below
            // follows the same rule.
            group.Add(RuleParameterExtended.CreateEnumParameter("OffsetCalculationType" + index, Localization.GetString("globalCaptionOffsetCalculationType"), OffsetCalculationType,
                true, readOnly || IsOffsetCalculationTypeAlwaysReadOnly(studType)));
            group.Add(RuleParameterExtended.CreateEnumParameter("OffsetMeasurementLevel" + index, Localization.GetString("globalCaptionOffsetMeasurementLevel"), OffsetMeasurementLevel,
                true, readOnly || IsOffsetMeasurementLevelAlwaysReadOnly(studType)));
            group.Add(RuleParameterExtended.CreateEnumParameter("AdditionalSlopedOffsetType" + index, Localization.GetString("globalCaptionAdditionalSlopedOffsetType"), AdditionalSlopedOffsetType,
                true, readOnly));
            // fromEnd is true only when the array runs from the top or from the bottom.
            bool fromEnd = ArrayDirection.IsFromTop() || ArrayDirection.IsFromBottom();
            // The caption names the top plate when the array runs from the top, and the bottom
            // plate otherwise. The row is shown only for arrays from an end that are not vertical
            // noggings.
            group.Add(RuleParameterExtended.CreateBooleanParameter("rpAttachToTopBottomPlate" + index,
                Localization.GetString(ArrayDirection.IsFromTop() ? "globalCaptionAttachToTopPlate" : "globalCaptionAttachToBottomPlate"),
                AttachToTopBottomPlateSide, fromEnd && !StudTypeUtilities.IsVerticalNogging(studType), null, readOnly));
            // singleVertical is true for a single vertical nogging array from an end; it shows
            // both the stud-spacing switch and the side-offset row.
            bool singleVertical = fromEnd && StudTypeUtilities.IsVerticalNoggingSingle(studType);
            group.Add(RuleParameterExtended.CreateBooleanParameter("AsStudSpacingAndOffset" + index, Localization.GetString("globalCaptionAsStudSpacingAndOffset"),
                AsStudSpacingAndOffset, singleVertical, null, readOnly));
            RuleParameterExtended sideOffset = RuleParameterExtended.CreateDoubleLengthParameter("AttachToSideAdditionalOffset" + index,
                Localization.GetString("globalCaptionAdditionalOffset"), AttachToSideAdditionalOffset, doc, singleVertical);
            sideOffset.ReadOnly = readOnly;
            group.Add(sideOffset);
            // Hidden for added elements, and never set read-only by the None direction.
            group.Add(RuleParameterExtended.CreateBooleanParameter("ruleArrayInRows" + index, Localization.GetString("globalCaptionArrayInRows"), ArrayInRows, !forAdditionalElement));
            return group;
        }

        /// <summary>Takes the values of the rows of this array (the names ending with index).</summary>
        public void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc, string index)
        {
            // Each name has to match the one CreateRuleParameters built with the same index.
            ArrayDirection = ruleParameters.UpdateEnum("ruleArrayType" + index, ArrayDirection);
            Number = ruleParameters.UpdateInt("ruleArrayNumber" + index, Number);
            Spacing = ruleParameters.UpdateDoubleLength("ruleArraySpacing" + index, doc, Spacing);
            Offset = ruleParameters.UpdateDoubleLength("ruleArrayOffset" + index, doc, Offset);
            MeasureOffsetsTo = ruleParameters.UpdateEnum("ruleMeasureOffsetsTo" + index, MeasureOffsetsTo);
            OffsetCalculationType = ruleParameters.UpdateEnum("OffsetCalculationType" + index, OffsetCalculationType);
            OffsetMeasurementLevel = ruleParameters.UpdateEnum("OffsetMeasurementLevel" + index, OffsetMeasurementLevel);
            AdditionalSlopedOffsetType = ruleParameters.UpdateEnum("AdditionalSlopedOffsetType" + index, AdditionalSlopedOffsetType);
            AttachToTopBottomPlateSide = ruleParameters.UpdateBoolean("rpAttachToTopBottomPlate" + index, AttachToTopBottomPlateSide);
            AsStudSpacingAndOffset = ruleParameters.UpdateBoolean("AsStudSpacingAndOffset" + index, AsStudSpacingAndOffset);
            AttachToSideAdditionalOffset = ruleParameters.UpdateDoubleLength("AttachToSideAdditionalOffset" + index, doc, AttachToSideAdditionalOffset);
            ArrayInRows = ruleParameters.UpdateBoolean("ruleArrayInRows" + index, ArrayInRows);
        }
    }
}
