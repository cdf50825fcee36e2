#pragma warning disable 1591

namespace ZenveFen.Revit.FramingExtensions4D.Resources.ZenveFen.Revit.FramingExtensions4D {
    
    
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource {
        
        internal static string globalMessageValueGreatherThan {
            get {
                return ResourceManager.GetString("globalMessageValueGreatherThan", resourceCulture);
            }
        }
        
        internal static string globalMessageValueLesserThan {
            get {
                return ResourceManager.GetString("globalMessageValueLesserThan", resourceCulture);
            }
        }
        
        internal static string globalMessageVerticalNoggingIntersectsBoxResolveType {
            get {
                return ResourceManager.GetString("globalMessageVerticalNoggingIntersectsBoxResolveType", resourceCulture);
            }
        }
        
        internal static string globalMessageVerticalNoggingIntersectsBoxResolveTypeFloor {
            get {
                return ResourceManager.GetString("globalMessageVerticalNoggingIntersectsBoxResolveTypeFloor", resourceCulture);
            }
        }
        
        internal static string globalMessageWallMark {
            get {
                return ResourceManager.GetString("globalMessageWallMark", resourceCulture);
            }
        }
        
        internal static string globalMessageWallMarkFloor {
            get {
                return ResourceManager.GetString("globalMessageWallMarkFloor", resourceCulture);
            }
        }
        
        internal static string globalMessageWallMarkRoof {
            get {
                return ResourceManager.GetString("globalMessageWallMarkRoof", resourceCulture);
            }
        }
        
        internal static string globalMessageXViewsDeleted {
            get {
                return ResourceManager.GetString("globalMessageXViewsDeleted", resourceCulture);
            }
        }
        
        internal static string globalMessageXViewsPurged {
            get {
                return ResourceManager.GetString("globalMessageXViewsPurged", resourceCulture);
            }
        }
        
        internal static string globalNoggingPlacementLimits {
            get {
                return ResourceManager.GetString("globalNoggingPlacementLimits", resourceCulture);
            }
        }
        
        internal static string globalNumeringElementsWithFrameCommand {
            get {
                return ResourceManager.GetString("globalNumeringElementsWithFrameCommand", resourceCulture);
            }
        }
        
        internal static string globalNumeringElementsWithFrameCommandFloor {
            get {
                return ResourceManager.GetString("globalNumeringElementsWithFrameCommandFloor", resourceCulture);
            }
        }
        
        internal static string globalNumeringElementsWithFrameCommandRoof {
            get {
                return ResourceManager.GetString("globalNumeringElementsWithFrameCommandRoof", resourceCulture);
            }
        }
        
        internal static string globalPointBasedElements {
            get {
                return ResourceManager.GetString("globalPointBasedElements", resourceCulture);
            }
        }
        
        internal static string globalSDConfigurationNamePoint {
            get {
                return ResourceManager.GetString("globalSDConfigurationNamePoint", resourceCulture);
            }
        }
        
        internal static string globalSelectCategoryInModel {
            get {
                return ResourceManager.GetString("globalSelectCategoryInModel", resourceCulture);
            }
        }
        
        internal static string globalSelectElementInModel {
            get {
                return ResourceManager.GetString("globalSelectElementInModel", resourceCulture);
            }
        }
        
        internal static string globalSplitPartsWithFrameCommand {
            get {
                return ResourceManager.GetString("globalSplitPartsWithFrameCommand", resourceCulture);
            }
        }
        
        internal static string globalSplitPartsWithFrameCommandFloor {
            get {
                return ResourceManager.GetString("globalSplitPartsWithFrameCommandFloor", resourceCulture);
            }
        }
        
        internal static string globalSplitPartsWithFrameCommandRoof {
            get {
                return ResourceManager.GetString("globalSplitPartsWithFrameCommandRoof", resourceCulture);
            }
        }
        
        internal static string globalSplitTopBottomPlatesWithFrameCommand {
            get {
                return ResourceManager.GetString("globalSplitTopBottomPlatesWithFrameCommand", resourceCulture);
            }
        }
        
        internal static string globalSplitTopBottomPlatesWithFrameCommandFloor {
            get {
                return ResourceManager.GetString("globalSplitTopBottomPlatesWithFrameCommandFloor", resourceCulture);
            }
        }
        
        internal static string globalSplitTopBottomPlatesWithFrameCommandRoof {
            get {
                return ResourceManager.GetString("globalSplitTopBottomPlatesWithFrameCommandRoof", resourceCulture);
            }
        }
        
        internal static string globalStructuralColumns {
            get {
                return ResourceManager.GetString("globalStructuralColumns", resourceCulture);
            }
        }
        
        internal static string globalStructuralFramings {
            get {
                return ResourceManager.GetString("globalStructuralFramings", resourceCulture);
            }
        }
        
        internal static string globalTopLeft {
            get {
                return ResourceManager.GetString("globalTopLeft", resourceCulture);
            }
        }
        
        internal static string globalTopLeftRule {
            get {
                return ResourceManager.GetString("globalTopLeftRule", resourceCulture);
            }
        }
        
        internal static string globalUseAlternatingOffset {
            get {
                return ResourceManager.GetString("globalUseAlternatingOffset", resourceCulture);
            }
        }
        
        internal static string globalUseForAllFramingElements {
            get {
                return ResourceManager.GetString("globalUseForAllFramingElements", resourceCulture);
            }
        }
        
        internal static string glocalCaptionLongitudinalFlooring {
            get {
                return ResourceManager.GetString("glocalCaptionLongitudinalFlooring", resourceCulture);
            }
        }
        
        internal static string glocalCaptionLongitudinalFlooringRoof {
            get {
                return ResourceManager.GetString("glocalCaptionLongitudinalFlooringRoof", resourceCulture);
            }
        }
        
        internal static string glocalCaptionTransverseFlooring {
            get {
                return ResourceManager.GetString("glocalCaptionTransverseFlooring", resourceCulture);
            }
        }
        
        internal static string glocalCaptionTransverseFlooringRoof {
            get {
                return ResourceManager.GetString("glocalCaptionTransverseFlooringRoof", resourceCulture);
            }
        }
        
        internal static string groupBoxCncExportSettings {
            get {
                return ResourceManager.GetString("groupBoxCncExportSettings", resourceCulture);
            }
        }
        
        internal static string groupBoxExportCNCFiles {
            get {
                return ResourceManager.GetString("groupBoxExportCNCFiles", resourceCulture);
            }
        }
        
        internal static string groupBoxParameters {
            get {
                return ResourceManager.GetString("groupBoxParameters", resourceCulture);
            }
        }
        
        internal static string groupBoxPreview {
            get {
                return ResourceManager.GetString("groupBoxPreview", resourceCulture);
            }
        }
        
        internal static string groupBoxSortBy {
            get {
                return ResourceManager.GetString("groupBoxSortBy", resourceCulture);
            }
        }
        
        internal static string labelActivateTypesFilter {
            get {
                return ResourceManager.GetString("labelActivateTypesFilter", resourceCulture);
            }
        }
        
        internal static string labelAddWindowsDoorsIntoAssembly {
            get {
                return ResourceManager.GetString("labelAddWindowsDoorsIntoAssembly", resourceCulture);
            }
        }
        
        internal static string labelAllignPartSplitsWithStuds {
            get {
                return ResourceManager.GetString("labelAllignPartSplitsWithStuds", resourceCulture);
            }
        }
        
        internal static string labelAllowBraceAnOpeningIntersection {
            get {
                return ResourceManager.GetString("labelAllowBraceAnOpeningIntersection", resourceCulture);
            }
        }
        
        internal static string labelAllwaysTryToMergeParts {
            get {
                return ResourceManager.GetString("labelAllwaysTryToMergeParts", resourceCulture);
            }
        }
        
        internal static string labelAnnotation {
            get {
                return ResourceManager.GetString("labelAnnotation", resourceCulture);
            }
        }
        
        internal static string labelArrayAxis {
            get {
                return ResourceManager.GetString("labelArrayAxis", resourceCulture);
            }
        }
        
        internal static string labelAssembliesCanBeCreatedFor {
            get {
                return ResourceManager.GetString("labelAssembliesCanBeCreatedFor", resourceCulture);
            }
        }
        
        internal static string labelAssembliesCreatedUpdated {
            get {
                return ResourceManager.GetString("labelAssembliesCreatedUpdated", resourceCulture);
            }
        }
        
        internal static string labelAssembliesWithoutWarnings {
            get {
                return ResourceManager.GetString("labelAssembliesWithoutWarnings", resourceCulture);
            }
        }
        
        internal static string labelAssembliesWithWarnings {
            get {
                return ResourceManager.GetString("labelAssembliesWithWarnings", resourceCulture);
            }
        }
        
        internal static string labelAssemblyCreatedUpdated {
            get {
                return ResourceManager.GetString("labelAssemblyCreatedUpdated", resourceCulture);
            }
        }
        
        internal static string labelAvailabParameters {
            get {
                return ResourceManager.GetString("labelAvailabParameters", resourceCulture);
            }
        }
        
        internal static string labelBackElementsInView {
            get {
                return ResourceManager.GetString("labelBackElementsInView", resourceCulture);
            }
        }
        
        internal static string labelBarsParallelToViewPlane {
            get {
                return ResourceManager.GetString("labelBarsParallelToViewPlane", resourceCulture);
            }
        }
        
        internal static string labelBarsPerpendicularToViewPlane {
            get {
                return ResourceManager.GetString("labelBarsPerpendicularToViewPlane", resourceCulture);
            }
        }
        
        internal static string labelBeamLeftSideLayoutMarkTo {
            get {
                return ResourceManager.GetString("labelBeamLeftSideLayoutMarkTo", resourceCulture);
            }
        }
        
        internal static string labelBeamPositionLinesOnConnectedElementsSettings {
            get {
                return ResourceManager.GetString("labelBeamPositionLinesOnConnectedElementsSettings", resourceCulture);
            }
        }
        
        internal static string labelBeamPositionSideLayoutMark {
            get {
                return ResourceManager.GetString("labelBeamPositionSideLayoutMark", resourceCulture);
            }
        }
        
        internal static string labelBeamPositionSideLayoutMarkTo {
            get {
                return ResourceManager.GetString("labelBeamPositionSideLayoutMarkTo", resourceCulture);
            }
        }
        
        internal static string labelBeamRightSideLayoutMarkTo {
            get {
                return ResourceManager.GetString("labelBeamRightSideLayoutMarkTo", resourceCulture);
            }
        }
        
        internal static string labelBeamsWhichCutConnectedElementsAreEvaluated {
            get {
                return ResourceManager.GetString("labelBeamsWhichCutConnectedElementsAreEvaluated", resourceCulture);
            }
        }
        
        internal static string labelBottomChord {
            get {
                return ResourceManager.GetString("labelBottomChord", resourceCulture);
            }
        }
        
        internal static string labelBuildInPlace {
            get {
                return ResourceManager.GetString("labelBuildInPlace", resourceCulture);
            }
        }
        
        internal static string labelBuildInPlaceAndLinkToConnected {
            get {
                return ResourceManager.GetString("labelBuildInPlaceAndLinkToConnected", resourceCulture);
            }
        }
        
        internal static string labelBuildInPlaceAndLinkToConnectedFloor {
            get {
                return ResourceManager.GetString("labelBuildInPlaceAndLinkToConnectedFloor", resourceCulture);
            }
        }
        
        internal static string labelBuildTypes {
            get {
                return ResourceManager.GetString("labelBuildTypes", resourceCulture);
            }
        }
        
        internal static string labelBundleName {
            get {
                return ResourceManager.GetString("labelBundleName", resourceCulture);
            }
        }
        
        internal static string labelCategory {
            get {
                return ResourceManager.GetString("labelCategory", resourceCulture);
            }
        }
        
        internal static string labelCenterLayoutRotate {
            get {
                return ResourceManager.GetString("labelCenterLayoutRotate", resourceCulture);
            }
        }
        
        internal static string labelChamferedEnds {
            get {
                return ResourceManager.GetString("labelChamferedEnds", resourceCulture);
            }
        }
        
        internal static string labelCheckForWallSweepsAndReveals {
            get {
                return ResourceManager.GetString("labelCheckForWallSweepsAndReveals", resourceCulture);
            }
        }
        
        internal static string labelCncConfiguration {
            get {
                return ResourceManager.GetString("labelCncConfiguration", resourceCulture);
            }
        }
        
        internal static string labelCoefficient {
            get {
                return ResourceManager.GetString("labelCoefficient", resourceCulture);
            }
        }
        
        internal static string labelColumnAndFramingJoins {
            get {
                return ResourceManager.GetString("labelColumnAndFramingJoins", resourceCulture);
            }
        }
        
        internal static string labelCompleateSheetsInFirstRow {
            get {
                return ResourceManager.GetString("labelCompleateSheetsInFirstRow", resourceCulture);
            }
        }
        
        internal static string labelComponentName {
            get {
                return ResourceManager.GetString("labelComponentName", resourceCulture);
            }
        }
        
        internal static string labelConfiguration {
            get {
                return ResourceManager.GetString("labelConfiguration", resourceCulture);
            }
        }
        
        internal static string labelConfigurationType {
            get {
                return ResourceManager.GetString("labelConfigurationType", resourceCulture);
            }
        }
        
        internal static string labelConfigurationVisibility {
            get {
                return ResourceManager.GetString("labelConfigurationVisibility", resourceCulture);
            }
        }
        
        internal static string labelConnection {
            get {
                return ResourceManager.GetString("labelConnection", resourceCulture);
            }
        }
        
        internal static string labelConnectRule {
            get {
                return ResourceManager.GetString("labelConnectRule", resourceCulture);
            }
        }
        
        internal static string labelCountOfDeletedModelGroupFrames {
            get {
                return ResourceManager.GetString("labelCountOfDeletedModelGroupFrames", resourceCulture);
            }
        }
        
        internal static string labelCountOfDeletedModelGroupInstances {
            get {
                return ResourceManager.GetString("labelCountOfDeletedModelGroupInstances", resourceCulture);
            }
        }
        
        internal static string labelCountOfModelGroupInstances {
            get {
                return ResourceManager.GetString("labelCountOfModelGroupInstances", resourceCulture);
            }
        }
        
        internal static string labelCountOfSkipedModelGroupInstances {
            get {
                return ResourceManager.GetString("labelCountOfSkipedModelGroupInstances", resourceCulture);
            }
        }
        
        internal static string labelCountOfUpdatedModelGroupFrames {
            get {
                return ResourceManager.GetString("labelCountOfUpdatedModelGroupFrames", resourceCulture);
            }
        }
        
        internal static string labelCountOfUpdatedModelGroupInstances {
            get {
                return ResourceManager.GetString("labelCountOfUpdatedModelGroupInstances", resourceCulture);
            }
        }
        
        internal static string labelCurrentProject {
            get {
                return ResourceManager.GetString("labelCurrentProject", resourceCulture);
            }
        }
        
        internal static string labelCutConnectedElementWithDetailType {
            get {
                return ResourceManager.GetString("labelCutConnectedElementWithDetailType", resourceCulture);
            }
        }
        
        internal static string labelCutGeometry {
            get {
                return ResourceManager.GetString("labelCutGeometry", resourceCulture);
            }
        }
        
        internal static string labelCutPartsWithHorizontalFrameElements {
            get {
                return ResourceManager.GetString("labelCutPartsWithHorizontalFrameElements", resourceCulture);
            }
        }
        
        internal static string labelCutPartsWithVerticalFrameElements {
            get {
                return ResourceManager.GetString("labelCutPartsWithVerticalFrameElements", resourceCulture);
            }
        }
        
        internal static string labelDcWarnings {
            get {
                return ResourceManager.GetString("labelDcWarnings", resourceCulture);
            }
        }
        
        internal static string labelDeleteCantMakeTypeErrors {
            get {
                return ResourceManager.GetString("labelDeleteCantMakeTypeErrors", resourceCulture);
            }
        }
        
        internal static string labelDetail {
            get {
                return ResourceManager.GetString("labelDetail", resourceCulture);
            }
        }
        
        internal static string labelDetailHostFilter {
            get {
                return ResourceManager.GetString("labelDetailHostFilter", resourceCulture);
            }
        }
        
        internal static string labelDetailImage {
            get {
                return ResourceManager.GetString("labelDetailImage", resourceCulture);
            }
        }
        
        internal static string labelDetailPriority {
            get {
                return ResourceManager.GetString("labelDetailPriority", resourceCulture);
            }
        }
        
        internal static string labelDiagonalWeb {
            get {
                return ResourceManager.GetString("labelDiagonalWeb", resourceCulture);
            }
        }
        
        internal static string labelDimension {
            get {
                return ResourceManager.GetString("labelDimension", resourceCulture);
            }
        }
        
        internal static string labelDimensionTextNoteFormula {
            get {
                return ResourceManager.GetString("labelDimensionTextNoteFormula", resourceCulture);
            }
        }
        
        internal static string labelDimensionTextNoteSettings {
            get {
                return ResourceManager.GetString("labelDimensionTextNoteSettings", resourceCulture);
            }
        }
        
        internal static string labelDoNotCheckForAdditionalIntersectionOnSide {
            get {
                return ResourceManager.GetString("labelDoNotCheckForAdditionalIntersectionOnSide", resourceCulture);
            }
        }
        
        internal static string labelDoNotPlaceDetailInPointIfAnotherDetailExists {
            get {
                return ResourceManager.GetString("labelDoNotPlaceDetailInPointIfAnotherDetailExists", resourceCulture);
            }
        }
        
        internal static string labelDontAddReferencesFromTotalMeasurements {
            get {
                return ResourceManager.GetString("labelDontAddReferencesFromTotalMeasurements", resourceCulture);
            }
        }
        
        internal static string labelDoorSide {
            get {
                return ResourceManager.GetString("labelDoorSide", resourceCulture);
            }
        }
        
        internal static string labelDrawNailingLines {
            get {
                return ResourceManager.GetString("labelDrawNailingLines", resourceCulture);
            }
        }
        
        internal static string labelDynamicUpdate {
            get {
                return ResourceManager.GetString("labelDynamicUpdate", resourceCulture);
            }
        }
        
        internal static string labelDynamicUpdateParagraph1 {
            get {
                return ResourceManager.GetString("labelDynamicUpdateParagraph1", resourceCulture);
            }
        }
        
        internal static string labelDynamicUpdateParagraph2 {
            get {
                return ResourceManager.GetString("labelDynamicUpdateParagraph2", resourceCulture);
            }
        }
        
        internal static string labelDynamicUpdateParagraph3 {
            get {
                return ResourceManager.GetString("labelDynamicUpdateParagraph3", resourceCulture);
            }
        }
        
        internal static string labelDynamicUpdateParagraph4 {
            get {
                return ResourceManager.GetString("labelDynamicUpdateParagraph4", resourceCulture);
            }
        }
        
        internal static string labelDynamicUpdateParagraph5 {
            get {
                return ResourceManager.GetString("labelDynamicUpdateParagraph5", resourceCulture);
            }
        }
        
        internal static string labelElement {
            get {
                return ResourceManager.GetString("labelElement", resourceCulture);
            }
        }
        
        internal static string labelElementsInserted {
            get {
                return ResourceManager.GetString("labelElementsInserted", resourceCulture);
            }
        }
        
        internal static string labelElevation {
            get {
                return ResourceManager.GetString("labelElevation", resourceCulture);
            }
        }
        
        internal static string labelEmpty {
            get {
                return ResourceManager.GetString("labelEmpty", resourceCulture);
            }
        }
        
        internal static string labelEnablePartialOpeningAnalysis {
            get {
                return ResourceManager.GetString("labelEnablePartialOpeningAnalysis", resourceCulture);
            }
        }
        
        internal static string labelEnableSmartDimensionsInSA {
            get {
                return ResourceManager.GetString("labelEnableSmartDimensionsInSA", resourceCulture);
            }
        }
        
        internal static string labelEndFixedNumber {
            get {
                return ResourceManager.GetString("labelEndFixedNumber", resourceCulture);
            }
        }
        
        internal static string labelEndOffset {
            get {
                return ResourceManager.GetString("labelEndOffset", resourceCulture);
            }
        }
        
        internal static string labelEndRotate {
            get {
                return ResourceManager.GetString("labelEndRotate", resourceCulture);
            }
        }
        
        internal static string labelExcludeBuildInPlaceElementsForCncMarking {
            get {
                return ResourceManager.GetString("labelExcludeBuildInPlaceElementsForCncMarking", resourceCulture);
            }
        }
        
        internal static string labelExcluded {
            get {
                return ResourceManager.GetString("labelExcluded", resourceCulture);
            }
        }
        
        internal static string labelFamilyAndType {
            get {
                return ResourceManager.GetString("labelFamilyAndType", resourceCulture);
            }
        }
        
        internal static string labelFamilyAndTypeBrowser {
            get {
                return ResourceManager.GetString("labelFamilyAndTypeBrowser", resourceCulture);
            }
        }
        
        internal static string labelFindConnectedElementsInDocumentType {
            get {
                return ResourceManager.GetString("labelFindConnectedElementsInDocumentType", resourceCulture);
            }
        }
        
        internal static string labelFirstLayerExtension {
            get {
                return ResourceManager.GetString("labelFirstLayerExtension", resourceCulture);
            }
        }
        
        internal static string labelFixedDistance {
            get {
                return ResourceManager.GetString("labelFixedDistance", resourceCulture);
            }
        }
        
        internal static string labelFixedMaximalSpacing {
            get {
                return ResourceManager.GetString("labelFixedMaximalSpacing", resourceCulture);
            }
        }
        
        internal static string labelFixedNumber {
            get {
                return ResourceManager.GetString("labelFixedNumber", resourceCulture);
            }
        }
        
        internal static string labelFixedNumberAndRelativeToLength {
            get {
                return ResourceManager.GetString("labelFixedNumberAndRelativeToLength", resourceCulture);
            }
        }
        
        internal static string labelFixedSpacing {
            get {
                return ResourceManager.GetString("labelFixedSpacing", resourceCulture);
            }
        }
        
        internal static string labelFlipByProject {
            get {
                return ResourceManager.GetString("labelFlipByProject", resourceCulture);
            }
        }
        
        internal static string labelFlipFacing {
            get {
                return ResourceManager.GetString("labelFlipFacing", resourceCulture);
            }
        }
        
        internal static string LabelFlipHand {
            get {
                return ResourceManager.GetString("LabelFlipHand", resourceCulture);
            }
        }
        
        internal static string labelFlipWorkPlane {
            get {
                return ResourceManager.GetString("labelFlipWorkPlane", resourceCulture);
            }
        }
        
        internal static string labelFloorPerimeter {
            get {
                return ResourceManager.GetString("labelFloorPerimeter", resourceCulture);
            }
        }
        
        internal static string labelFMWoodGrade {
            get {
                return ResourceManager.GetString("labelFMWoodGrade", resourceCulture);
            }
        }
        
        internal static string labelFrameLayersByCurrentLayerProfileFloor {
            get {
                return ResourceManager.GetString("labelFrameLayersByCurrentLayerProfileFloor", resourceCulture);
            }
        }
        
        internal static string labelFrameLayersByCurrentLayerProfileRoof {
            get {
                return ResourceManager.GetString("labelFrameLayersByCurrentLayerProfileRoof", resourceCulture);
            }
        }
        
        internal static string labelFrameOpeningsMinimalSizesGroupbox {
            get {
                return ResourceManager.GetString("labelFrameOpeningsMinimalSizesGroupbox", resourceCulture);
            }
        }
        
        internal static string labelFramesFrom {
            get {
                return ResourceManager.GetString("labelFramesFrom", resourceCulture);
            }
        }
        
        internal static string labelFramingConfiguration {
            get {
                return ResourceManager.GetString("labelFramingConfiguration", resourceCulture);
            }
        }
        
        internal static string labelFramingMember {
            get {
                return ResourceManager.GetString("labelFramingMember", resourceCulture);
            }
        }
        
        internal static string labelFramingMemberDescription {
            get {
                return ResourceManager.GetString("labelFramingMemberDescription", resourceCulture);
            }
        }
        
        internal static string labelFramingMemberMark {
            get {
                return ResourceManager.GetString("labelFramingMemberMark", resourceCulture);
            }
        }
        
        internal static string labelFramingMemberType {
            get {
                return ResourceManager.GetString("labelFramingMemberType", resourceCulture);
            }
        }
        
        internal static string labelFreeEndOffset {
            get {
                return ResourceManager.GetString("labelFreeEndOffset", resourceCulture);
            }
        }
        
        internal static string labelFrontAndLeftElevation {
            get {
                return ResourceManager.GetString("labelFrontAndLeftElevation", resourceCulture);
            }
        }
        
        internal static string labelFrontBackElements {
            get {
                return ResourceManager.GetString("labelFrontBackElements", resourceCulture);
            }
        }
        
        internal static string labelFrontElementsInView {
            get {
                return ResourceManager.GetString("labelFrontElementsInView", resourceCulture);
            }
        }
        
        internal static string labelFrontElevation {
            get {
                return ResourceManager.GetString("labelFrontElevation", resourceCulture);
            }
        }
        
        internal static string labelGap {
            get {
                return ResourceManager.GetString("labelGap", resourceCulture);
            }
        }
        
        internal static string labelGrainDirection {
            get {
                return ResourceManager.GetString("labelGrainDirection", resourceCulture);
            }
        }
        
        internal static string labelHeight {
            get {
                return ResourceManager.GetString("labelHeight", resourceCulture);
            }
        }
        
        internal static string labelHeightOfText {
            get {
                return ResourceManager.GetString("labelHeightOfText", resourceCulture);
            }
        }
        
        internal static string labelHideLineBasedSmartDetailsTreeItems {
            get {
                return ResourceManager.GetString("labelHideLineBasedSmartDetailsTreeItems", resourceCulture);
            }
        }
        
        internal static string labelHorizontal {
            get {
                return ResourceManager.GetString("labelHorizontal", resourceCulture);
            }
        }
        
        internal static string labelHorizontalDistanceFrom {
            get {
                return ResourceManager.GetString("labelHorizontalDistanceFrom", resourceCulture);
            }
        }
        
        internal static string labelHorizontalDivisionOffset {
            get {
                return ResourceManager.GetString("labelHorizontalDivisionOffset", resourceCulture);
            }
        }
        
        internal static string labelHorizontalDivisionProfileAlongFlip {
            get {
                return ResourceManager.GetString("labelHorizontalDivisionProfileAlongFlip", resourceCulture);
            }
        }
        
        internal static string labelHorizontalDivisionProfileMirror {
            get {
                return ResourceManager.GetString("labelHorizontalDivisionProfileMirror", resourceCulture);
            }
        }
        
        internal static string labelHorizontalSplitByElementSplitParameter {
            get {
                return ResourceManager.GetString("labelHorizontalSplitByElementSplitParameter", resourceCulture);
            }
        }
        
        internal static string labelHorizontalSplitOnOpeningSide {
            get {
                return ResourceManager.GetString("labelHorizontalSplitOnOpeningSide", resourceCulture);
            }
        }
        
        internal static string labelInclucdeInsideKings {
            get {
                return ResourceManager.GetString("labelInclucdeInsideKings", resourceCulture);
            }
        }
        
        internal static string labelInclude {
            get {
                return ResourceManager.GetString("labelInclude", resourceCulture);
            }
        }
        
        internal static string labelIncludeGrids {
            get {
                return ResourceManager.GetString("labelIncludeGrids", resourceCulture);
            }
        }
        
        internal static string labelIncludeInTotalMeasure {
            get {
                return ResourceManager.GetString("labelIncludeInTotalMeasure", resourceCulture);
            }
        }
        
        internal static string labelIncludeLevels {
            get {
                return ResourceManager.GetString("labelIncludeLevels", resourceCulture);
            }
        }
        
        internal static string labelIncludeSecondaryStudSystemToPartSplitAsBlockCenter {
            get {
                return ResourceManager.GetString("labelIncludeSecondaryStudSystemToPartSplitAsBlockCenter", resourceCulture);
            }
        }
        
        internal static string labelInfo {
            get {
                return ResourceManager.GetString("labelInfo", resourceCulture);
            }
        }
        
        internal static string labelInsertAtStartEnd {
            get {
                return ResourceManager.GetString("labelInsertAtStartEnd", resourceCulture);
            }
        }
        
        internal static string labelInsertDetails {
            get {
                return ResourceManager.GetString("labelInsertDetails", resourceCulture);
            }
        }
        
        internal static string labelInteriorOffset {
            get {
                return ResourceManager.GetString("labelInteriorOffset", resourceCulture);
            }
        }
        
        internal static string labelIntersectionCategory {
            get {
                return ResourceManager.GetString("labelIntersectionCategory", resourceCulture);
            }
        }
        
        internal static string labelIntersectionDetailImage {
            get {
                return ResourceManager.GetString("labelIntersectionDetailImage", resourceCulture);
            }
        }
        
        internal static string labelIntersectionFamilyAndType {
            get {
                return ResourceManager.GetString("labelIntersectionFamilyAndType", resourceCulture);
            }
        }
        
        internal static string labelIntersectionFamilyTypeFilter {
            get {
                return ResourceManager.GetString("labelIntersectionFamilyTypeFilter", resourceCulture);
            }
        }
        
        internal static string labelInvalid {
            get {
                return ResourceManager.GetString("labelInvalid", resourceCulture);
            }
        }
        
        internal static string labelItem {
            get {
                return ResourceManager.GetString("labelItem", resourceCulture);
            }
        }
        
        internal static string labelJobName {
            get {
                return ResourceManager.GetString("labelJobName", resourceCulture);
            }
        }
        
        internal static string labelJoinGeometry {
            get {
                return ResourceManager.GetString("labelJoinGeometry", resourceCulture);
            }
        }
        
        internal static string labelJoinOpeningsWhenDistanceLess {
            get {
                return ResourceManager.GetString("labelJoinOpeningsWhenDistanceLess", resourceCulture);
            }
        }
        
        internal static string labelJustification {
            get {
                return ResourceManager.GetString("labelJustification", resourceCulture);
            }
        }
        
        internal static string labelLargerThan {
            get {
                return ResourceManager.GetString("labelLargerThan", resourceCulture);
            }
        }
        
        internal static string labelLayout {
            get {
                return ResourceManager.GetString("labelLayout", resourceCulture);
            }
        }
        
        internal static string labelLayoutAxis {
            get {
                return ResourceManager.GetString("labelLayoutAxis", resourceCulture);
            }
        }
        
        internal static string labelLayoutCorrectionByElements {
            get {
                return ResourceManager.GetString("labelLayoutCorrectionByElements", resourceCulture);
            }
        }
        
        internal static string labelLayoutDirection {
            get {
                return ResourceManager.GetString("labelLayoutDirection", resourceCulture);
            }
        }
        
        internal static string labelLayoutRule {
            get {
                return ResourceManager.GetString("labelLayoutRule", resourceCulture);
            }
        }
        
        internal static string labelLayoutValue {
            get {
                return ResourceManager.GetString("labelLayoutValue", resourceCulture);
            }
        }
        
        internal static string labelLeftRight {
            get {
                return ResourceManager.GetString("labelLeftRight", resourceCulture);
            }
        }
        
        internal static string labelLeftRightConnections {
            get {
                return ResourceManager.GetString("labelLeftRightConnections", resourceCulture);
            }
        }
        
        internal static string labelLeftRightOwnNestedConnections {
            get {
                return ResourceManager.GetString("labelLeftRightOwnNestedConnections", resourceCulture);
            }
        }
        
        internal static string labelLeftRightVirtualIntersection {
            get {
                return ResourceManager.GetString("labelLeftRightVirtualIntersection", resourceCulture);
            }
        }
        
        internal static string labelLinkToConnectedWall {
            get {
                return ResourceManager.GetString("labelLinkToConnectedWall", resourceCulture);
            }
        }
        
        internal static string labelLoadMissingTypesFromLibraries {
            get {
                return ResourceManager.GetString("labelLoadMissingTypesFromLibraries", resourceCulture);
            }
        }
        
        internal static string labelLocation {
            get {
                return ResourceManager.GetString("labelLocation", resourceCulture);
            }
        }
        
        internal static string labelLocation1 {
            get {
                return ResourceManager.GetString("labelLocation1", resourceCulture);
            }
        }
        
        internal static string labelMarkParameterEmptyFor {
            get {
                return ResourceManager.GetString("labelMarkParameterEmptyFor", resourceCulture);
            }
        }
        
        internal static string labelMassCalculating {
            get {
                return ResourceManager.GetString("labelMassCalculating", resourceCulture);
            }
        }
        
        internal static string labelMaterial {
            get {
                return ResourceManager.GetString("labelMaterial", resourceCulture);
            }
        }
        
        internal static string labelMaximalSearchingDistance {
            get {
                return ResourceManager.GetString("labelMaximalSearchingDistance", resourceCulture);
            }
        }
        
        internal static string labelMaximalSearchingDistance2 {
            get {
                return ResourceManager.GetString("labelMaximalSearchingDistance2", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
