/*
 * Sets up trimmer stud managers and the trimmer positions a rule parameter may offer.
 * UpdateTrimmerManager assigns the type and preassembly flag through SetCustomTrimmerManager,
 * optionally mirrors the right type onto the left, then initializes the manager's analyzer.
 * FillSecondRowTrimmePossitionValidOptions replaces a parameter's option list and its selected
 * value.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using System;
using System.Collections.Generic;
using ZenveFen.ElementExtentions.StorageClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig {
    public class TrimmerVM {
        public static readonly string GroupNameConst = "Trimmer Studs";
        public static void UpdateTrimmerManager(SingleTrimmerStudManager trimmerManager, CustomTrimmerType customTrimmerType,
            Autodesk.Revit.DB.Document doc, TotalFrame frame, bool isPreassembled = false, bool isMainRight = false) {
            SetCustomTrimmerManager(trimmerManager, customTrimmerType, isPreassembled);
            // When isMainRight is true, the left side takes the right side's custom type, so both
            // sides use the same type.
            if (isMainRight) {
                trimmerManager.CustomTrimmerType.CustomTypeLeft = trimmerManager.CustomTrimmerType.CustomTypeRight;
            }
            // The analyzer is initialized last, after the type, the preassembly flag and any
            // mirroring are set, using the frame's current layer width and FrameV.
            trimmerManager.InitCustomTypeAnalyzer(frame.GetCurrentLayerWidth(), doc, frame.CommonWallFrameInfo.FrameV);
        }

        public static void SetCustomTrimmerManager(SingleTrimmerStudManager trimmerManager, CustomTrimmerType customTrimmerType,
            bool isPreassembled = false) {
            trimmerManager.CustomTrimmerType = customTrimmerType;
            trimmerManager.IsPreassembled = isPreassembled;
        }

        public static void FillSecondRowTrimmePossitionValidOptions(RuleParameterExtended openingTrimmerType, TrimmerType selectedrimmerPossition, bool excludeBottomFrameToTopFrame = false,
            bool excludeBottomFrameToHeader = false) {
            // Options keep a fixed order. Each key is the enum member name and each value is its
            // description. For example, excluding only the header option gives
            // BottomFrameToTopFrame, then BottomFrameToSill.
            List<KeyValue> details = new List<KeyValue>();
            if (!excludeBottomFrameToTopFrame) {
                details.Add(new KeyValue(Enum.GetName(typeof(TrimmerType), TrimmerType.BottomFrameToTopFrame), TrimmerType.BottomFrameToTopFrame.GetDescription()));
            }

            if (!excludeBottomFrameToHeader) {
                details.Add(new KeyValue(Enum.GetName(typeof(TrimmerType), TrimmerType.BottomFrameToHeader), TrimmerType.BottomFrameToHeader.GetDescription()));
            }

            // BottomFrameToSill is added whatever the exclusion flags are, so the list always has
            // at least one option.
            details.Add(new KeyValue(Enum.GetName(typeof(TrimmerType), TrimmerType.BottomFrameToSill), TrimmerType.BottomFrameToSill.GetDescription()));
            openingTrimmerType.KeyValues = null;
            openingTrimmerType.KeyValues = details;
            // The selection is stored as the enum member name, the same form as the option keys.
            openingTrimmerType.ValueString = Enum.GetName(typeof(TrimmerType), selectedrimmerPossition);
        }
    }
}
