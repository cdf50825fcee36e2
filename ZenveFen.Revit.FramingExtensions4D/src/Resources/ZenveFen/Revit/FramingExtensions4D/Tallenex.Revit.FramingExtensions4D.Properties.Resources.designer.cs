namespace ZenveFen.Revit.FramingExtensions4D.Resources.ZenveFen.Revit.FramingExtensions4D {
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource {
        
        internal static string globalCaptionCollectingFrameDetails {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameDetails", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrameElements {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameElements", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrameHosts {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameHosts", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrameHostsFloor {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameHostsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrameHostsRoof {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameHostsRoof", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrames {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrames", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrameStuds {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingFrameStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptionCollectingFrameStudsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCombineLayers {
            get {
                return ResourceManager.GetString("globalCaptionCombineLayers", resourceCulture);
            }
        }
        
        internal static string globalCaptionComlete {
            get {
                return ResourceManager.GetString("globalCaptionComlete", resourceCulture);
            }
        }
        
        internal static string globalCaptionCommonSettings {
            get {
                return ResourceManager.GetString("globalCaptionCommonSettings", resourceCulture);
            }
        }
        
        internal static string globalCaptionCommonSettingsForAllConfigurations {
            get {
                return ResourceManager.GetString("globalCaptionCommonSettingsForAllConfigurations", resourceCulture);
            }
        }
        
        internal static string globalCaptionCompanyCatalogName {
            get {
                return ResourceManager.GetString("globalCaptionCompanyCatalogName", resourceCulture);
            }
        }
        
        internal static string globalCaptionConduitFittings {
            get {
                return ResourceManager.GetString("globalCaptionConduitFittings", resourceCulture);
            }
        }
        
        internal static string globalCaptionConduits {
            get {
                return ResourceManager.GetString("globalCaptionConduits", resourceCulture);
            }
        }
        
        internal static string globalCaptionConfigurationGroup {
            get {
                return ResourceManager.GetString("globalCaptionConfigurationGroup", resourceCulture);
            }
        }
        
        internal static string globalCaptionConfigurationName {
            get {
                return ResourceManager.GetString("globalCaptionConfigurationName", resourceCulture);
            }
        }
        
        internal static string globalCaptionConfigurationOrOtherDataMisingResolveType {
            get {
                return ResourceManager.GetString("globalCaptionConfigurationOrOtherDataMisingResolveType", resourceCulture);
            }
        }
        
        internal static string globalCaptionConfigurationSettings {
            get {
                return ResourceManager.GetString("globalCaptionConfigurationSettings", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectedEnd {
            get {
                return ResourceManager.GetString("globalCaptionConnectedEnd", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectHeadersToInternalKings {
            get {
                return ResourceManager.GetString("globalCaptionConnectHeadersToInternalKings", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectionCenter {
            get {
                return ResourceManager.GetString("globalCaptionConnectionCenter", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectLongNoggingToInternalOpeningElement {
            get {
                return ResourceManager.GetString("globalCaptionConnectLongNoggingToInternalOpeningElement", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectNogingToExternalWallEndStud {
            get {
                return ResourceManager.GetString("globalCaptionConnectNogingToExternalWallEndStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectTopSupportHeadersToInternalKings {
            get {
                return ResourceManager.GetString("globalCaptionConnectTopSupportHeadersToInternalKings", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints {
            get {
                return ResourceManager.GetString("globalCaptionConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectToWebFaces {
            get {
                return ResourceManager.GetString("globalCaptionConnectToWebFaces", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectToWebFacesFloor {
            get {
                return ResourceManager.GetString("globalCaptionConnectToWebFacesFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionConnectToWebFacesFloorStud {
            get {
                return ResourceManager.GetString("globalCaptionConnectToWebFacesFloorStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionContinue {
            get {
                return ResourceManager.GetString("globalCaptionContinue", resourceCulture);
            }
        }
        
        internal static string globalCaptionContour {
            get {
                return ResourceManager.GetString("globalCaptionContour", resourceCulture);
            }
        }
        
        internal static string globalCaptionControlCode {
            get {
                return ResourceManager.GetString("globalCaptionControlCode", resourceCulture);
            }
        }
        
        internal static string globalCaptionCopeBeams {
            get {
                return ResourceManager.GetString("globalCaptionCopeBeams", resourceCulture);
            }
        }
        
        internal static string globalCaptionCopeBeamsDistance {
            get {
                return ResourceManager.GetString("globalCaptionCopeBeamsDistance", resourceCulture);
            }
        }
        
        internal static string globalCaptionCoreInsulation {
            get {
                return ResourceManager.GetString("globalCaptionCoreInsulation", resourceCulture);
            }
        }
        
        internal static string globalCaptionCornerBrace {
            get {
                return ResourceManager.GetString("globalCaptionCornerBrace", resourceCulture);
            }
        }
        
        internal static string globalCaptionCount {
            get {
                return ResourceManager.GetString("globalCaptionCount", resourceCulture);
            }
        }
        
        internal static string globalCaptionCountFieldType {
            get {
                return ResourceManager.GetString("globalCaptionCountFieldType", resourceCulture);
            }
        }
        
        internal static string globalCaptionCountOfUncutPlatesThroughOpeningRule {
            get {
                return ResourceManager.GetString("globalCaptionCountOfUncutPlatesThroughOpeningRule", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateAssemblyViews {
            get {
                return ResourceManager.GetString("globalCaptionCreateAssemblyViews", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateDetailView {
            get {
                return ResourceManager.GetString("globalCaptionCreateDetailView", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateDetailViewsLaterWithOtherCommand {
            get {
                return ResourceManager.GetString("globalCaptionCreateDetailViewsLaterWithOtherCommand", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateDetailViewsOnlyForPrimaryAssembly {
            get {
                return ResourceManager.GetString("globalCaptionCreateDetailViewsOnlyForPrimaryAssembly", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateHorizontalCutDimensions {
            get {
                return ResourceManager.GetString("globalCaptionCreateHorizontalCutDimensions", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateHorizontalOpeningDimensions {
            get {
                return ResourceManager.GetString("globalCaptionCreateHorizontalOpeningDimensions", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateNewType {
            get {
                return ResourceManager.GetString("globalCaptionCreateNewType", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreatePartsWithFrameCommand {
            get {
                return ResourceManager.GetString("globalCaptionCreatePartsWithFrameCommand", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreatePartsWithFrameCommandFloor {
            get {
                return ResourceManager.GetString("globalCaptionCreatePartsWithFrameCommandFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreatePartsWithFrameCommandRoof {
            get {
                return ResourceManager.GetString("globalCaptionCreatePartsWithFrameCommandRoof", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateSameAssemblies {
            get {
                return ResourceManager.GetString("globalCaptionCreateSameAssemblies", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateScheduleViews {
            get {
                return ResourceManager.GetString("globalCaptionCreateScheduleViews", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateVerticalCutDimensions {
            get {
                return ResourceManager.GetString("globalCaptionCreateVerticalCutDimensions", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateVerticalOpeningDimensions {
            get {
                return ResourceManager.GetString("globalCaptionCreateVerticalOpeningDimensions", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateView {
            get {
                return ResourceManager.GetString("globalCaptionCreateView", resourceCulture);
            }
        }
        
        internal static string globalCaptionCripples {
            get {
                return ResourceManager.GetString("globalCaptionCripples", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingCentered {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingCentered", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingCenteredCripple {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingCenteredCripple", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingCenteredMaxSpacing {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingCenteredMaxSpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingFromEnd {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingFromEnd", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingFromStart {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingFromStart", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingMaxSpacing {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingMaxSpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingOffsetFromStart {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingOffsetFromStart", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleSpacingType {
            get {
                return ResourceManager.GetString("globalCaptionCrippleSpacingType", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrippleType {
            get {
                return ResourceManager.GetString("globalCaptionCrippleType", resourceCulture);
            }
        }
        
        internal static string globalCaptionCropregionHorizontalSplit {
            get {
                return ResourceManager.GetString("globalCaptionCropregionHorizontalSplit", resourceCulture);
            }
        }
        
        internal static string globalCaptionCropRegionSplit {
            get {
                return ResourceManager.GetString("globalCaptionCropRegionSplit", resourceCulture);
            }
        }
        
        internal static string globalCaptionCropregionVerticalSplit {
            get {
                return ResourceManager.GetString("globalCaptionCropregionVerticalSplit", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrossDiagonalCripple {
            get {
                return ResourceManager.GetString("globalCaptionCrossDiagonalCripple", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrossDiagonalCrippleFloor {
            get {
                return ResourceManager.GetString("globalCaptionCrossDiagonalCrippleFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrossTopToStud {
            get {
                return ResourceManager.GetString("globalCaptionCrossTopToStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrossTopToStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionCrossTopToStudFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrossVerticalCripple {
            get {
                return ResourceManager.GetString("globalCaptionCrossVerticalCripple", resourceCulture);
            }
        }
        
        internal static string globalCaptionCrossVerticalCrippleFloor {
            get {
                return ResourceManager.GetString("globalCaptionCrossVerticalCrippleFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCurrentConfigurationLocation {
            get {
                return ResourceManager.GetString("globalCaptionCurrentConfigurationLocation", resourceCulture);
            }
        }
        
        internal static string globalCaptionCurrentFrame {
            get {
                return ResourceManager.GetString("globalCaptionCurrentFrame", resourceCulture);
            }
        }
        
        internal static string globalCaptionCurrentTemplateProjectLocation {
            get {
                return ResourceManager.GetString("globalCaptionCurrentTemplateProjectLocation", resourceCulture);
            }
        }
        
        internal static string globalCaptionCurtainPanels {
            get {
                return ResourceManager.GetString("globalCaptionCurtainPanels", resourceCulture);
            }
        }
        
        internal static string globalCaptionCustoJoinsForm {
            get {
                return ResourceManager.GetString("globalCaptionCustoJoinsForm", resourceCulture);
            }
        }
        
        internal static string globalCaptionCustomJoin {
            get {
                return ResourceManager.GetString("globalCaptionCustomJoin", resourceCulture);
            }
        }
        
        internal static string globalCaptionCustomJoinDescription {
            get {
                return ResourceManager.GetString("globalCaptionCustomJoinDescription", resourceCulture);
            }
        }
        
        internal static string globalCaptionCut {
            get {
                return ResourceManager.GetString("globalCaptionCut", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutAdditional {
            get {
                return ResourceManager.GetString("globalCaptionCutAdditional", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutAdditionalHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionCutAdditionalHorizontal", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutAdditionalHorizontalFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutAdditionalHorizontalFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutBeams {
            get {
                return ResourceManager.GetString("globalCaptionCutBeams", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutBottom {
            get {
                return ResourceManager.GetString("globalCaptionCutBottom", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionCutBottomPlates", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutBottomPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutBottomPlatesFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutBracing {
            get {
                return ResourceManager.GetString("globalCaptionCutBracing", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutDiagonalCripple {
            get {
                return ResourceManager.GetString("globalCaptionCutDiagonalCripple", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutDiagonalCrippleFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutDiagonalCrippleFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutEndByConnectionAngle {
            get {
                return ResourceManager.GetString("globalCaptionCutEndByConnectionAngle", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutEndsType {
            get {
                return ResourceManager.GetString("globalCaptionCutEndsType", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutHeader {
            get {
                return ResourceManager.GetString("globalCaptionCutHeader", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutHeaderFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutHeaderFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutHoles {
            get {
                return ResourceManager.GetString("globalCaptionCutHoles", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutHolesIncludeOpenings {
            get {
                return ResourceManager.GetString("globalCaptionCutHolesIncludeOpenings", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutLastRow {
            get {
                return ResourceManager.GetString("globalCaptionCutLastRow", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutLogEnds {
            get {
                return ResourceManager.GetString("globalCaptionCutLogEnds", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutNogging {
            get {
                return ResourceManager.GetString("globalCaptionCutNogging", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutNoggingFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutNoggingFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutNoggingsWithOpenings {
            get {
                return ResourceManager.GetString("globalCaptionCutNoggingsWithOpenings", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutOnlySlopedTopBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionCutOnlySlopedTopBottomPlates", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutOnlySlopedTopBottomPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutOnlySlopedTopBottomPlatesFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutOnlyWithSameFrameBeams {
            get {
                return ResourceManager.GetString("globalCaptionCutOnlyWithSameFrameBeams", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutOtherElements {
            get {
                return ResourceManager.GetString("globalCaptionCutOtherElements", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutPartHostWithFrameElements {
            get {
                return ResourceManager.GetString("globalCaptionCutPartHostWithFrameElements", resourceCulture);
            }
        }
        
        internal static string globalCaptionCuts {
            get {
                return ResourceManager.GetString("globalCaptionCuts", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutSill {
            get {
                return ResourceManager.GetString("globalCaptionCutSill", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutSillFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutSillFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutSlopedTopBottomPlates {
            get {
                return ResourceManager.GetString("globalCaptionCutSlopedTopBottomPlates", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutSlopedTopBottomPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutSlopedTopBottomPlatesFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutStuds {
            get {
                return ResourceManager.GetString("globalCaptionCutStuds", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutStudsFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutStudsFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutThisElement {
            get {
                return ResourceManager.GetString("globalCaptionCutThisElement", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutTopPlates {
            get {
                return ResourceManager.GetString("globalCaptionCutTopPlates", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutTopPlatesFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutTopPlatesFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutTopToStud {
            get {
                return ResourceManager.GetString("globalCaptionCutTopToStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutTopToStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutTopToStudFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutType {
            get {
                return ResourceManager.GetString("globalCaptionCutType", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutUnstepedRidges {
            get {
                return ResourceManager.GetString("globalCaptionCutUnstepedRidges", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutVerticalCripple {
            get {
                return ResourceManager.GetString("globalCaptionCutVerticalCripple", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutVerticalCrippleFloor {
            get {
                return ResourceManager.GetString("globalCaptionCutVerticalCrippleFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionDefault {
            get {
                return ResourceManager.GetString("globalCaptionDefault", resourceCulture);
            }
        }
        
        internal static string globalCaptionDefaultFramingParameters {
            get {
                return ResourceManager.GetString("globalCaptionDefaultFramingParameters", resourceCulture);
            }
        }
        
        internal static string globalCaptionDefaultSmartAssemblies {
            get {
                return ResourceManager.GetString("globalCaptionDefaultSmartAssemblies", resourceCulture);
            }
        }
        
        internal static string globalCaptionDeleteAndReframe {
            get {
                return ResourceManager.GetString("globalCaptionDeleteAndReframe", resourceCulture);
            }
        }
        
        internal static string globalCaptionDepthByCore {
            get {
                return ResourceManager.GetString("globalCaptionDepthByCore", resourceCulture);
            }
        }
        
        internal static string globalCaptionDetails {
            get {
                return ResourceManager.GetString("globalCaptionDetails", resourceCulture);
            }
        }
        
        internal static string globalCaptionDetailsOnStudLeft {
            get {
                return ResourceManager.GetString("globalCaptionDetailsOnStudLeft", resourceCulture);
            }
        }
        
        internal static string globalCaptionDetailsOnStudLeftFloor {
            get {
                return ResourceManager.GetString("globalCaptionDetailsOnStudLeftFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionDetailsOnStudRight {
            get {
                return ResourceManager.GetString("globalCaptionDetailsOnStudRight", resourceCulture);
            }
        }
        
        internal static string globalCaptionDetailsOnStudRightFloor {
            get {
                return ResourceManager.GetString("globalCaptionDetailsOnStudRightFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionDetailView {
            get {
                return ResourceManager.GetString("globalCaptionDetailView", resourceCulture);
            }
        }
        
        internal static string globalCaptionDetailViewNameEqual {
            get {
                return ResourceManager.GetString("globalCaptionDetailViewNameEqual", resourceCulture);
            }
        }
        
        internal static string globalCaptionDetailViewNameFormula {
            get {
                return ResourceManager.GetString("globalCaptionDetailViewNameFormula", resourceCulture);
            }
        }
        
        internal static string globalCaptionDGL1 {
            get {
                return ResourceManager.GetString("globalCaptionDGL1", resourceCulture);
            }
        }
        
        internal static string globalCaptionDGR1 {
            get {
                return ResourceManager.GetString("globalCaptionDGR1", resourceCulture);
            }
        }
        
        internal static string globalCaptionDiagonalBracing {
            get {
                return ResourceManager.GetString("globalCaptionDiagonalBracing", resourceCulture);
            }
        }
        
        internal static string globalCaptionDiagonalNoggingPlacementAll {
            get {
                return ResourceManager.GetString("globalCaptionDiagonalNoggingPlacementAll", resourceCulture);
            }
        }
        
        internal static string globalCaptionDiagonalNoggingPlacementNone {
            get {
                return ResourceManager.GetString("globalCaptionDiagonalNoggingPlacementNone", resourceCulture);
            }
        }
        
        internal static string globalCaptionDiagonalNoggingPlacementOnlyHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionDiagonalNoggingPlacementOnlyHorizontal", resourceCulture);
            }
        }
        
        internal static string globalCaptionDiagonalNoggingPlacementOnlySloped {
            get {
                return ResourceManager.GetString("globalCaptionDiagonalNoggingPlacementOnlySloped", resourceCulture);
            }
        }
        
        internal static string globalCaptionDimensioningConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionDimensioningConfiguration", resourceCulture);
            }
        }
        
        internal static string globalCaptionDimensioningRule {
            get {
                return ResourceManager.GetString("globalCaptionDimensioningRule", resourceCulture);
            }
        }
        
        internal static string globalCaptionDistanceFromLocked {
            get {
                return ResourceManager.GetString("globalCaptionDistanceFromLocked", resourceCulture);
            }
        }
        
        internal static string globalCaptionDistanceFromLockedStart {
            get {
                return ResourceManager.GetString("globalCaptionDistanceFromLockedStart", resourceCulture);
            }
        }
        
        internal static string globalCaptionDistanceSpacing {
            get {
                return ResourceManager.GetString("globalCaptionDistanceSpacing", resourceCulture);
            }
        }
        
        internal static string globalCaptionDivisionProfile {
            get {
                return ResourceManager.GetString("globalCaptionDivisionProfile", resourceCulture);
            }
        }
        
        internal static string globalCaptionDoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow {
            get {
                return ResourceManager.GetString("globalCaptionDoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow", resourceCulture);
            }
        }
        
        internal static string globalCaptionDoNotRotate {
            get {
                return ResourceManager.GetString("globalCaptionDoNotRotate", resourceCulture);
            }
        }
        
        internal static string globalCaptionDontAddCriplesIfLessThenMinimalLength {
            get {
                return ResourceManager.GetString("globalCaptionDontAddCriplesIfLessThenMinimalLength", resourceCulture);
            }
        }
        
        internal static string globalCaptionDontAddCriplesIfLessThenMinimalLengthFloor {
            get {
                return ResourceManager.GetString("globalCaptionDontAddCriplesIfLessThenMinimalLengthFloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionDontAddTrimmersIfLessThenMinimalLength {
            get {
                return ResourceManager.GetString("globalCaptionDontAddTrimmersIfLessThenMinimalLength", resourceCulture);
            }
        }
        
        internal static string globalCaptionDontAddTrimmersIfLessThenMinimalLengthGloor {
            get {
                return ResourceManager.GetString("globalCaptionDontAddTrimmersIfLessThenMinimalLengthGloor", resourceCulture);
            }
        }
        
        internal static string globalCaptionDontCut {
            get {
                return ResourceManager.GetString("globalCaptionDontCut", resourceCulture);
            }
        }
        
        internal static string globalCaptionDoorFraming {
            get {
                return ResourceManager.GetString("globalCaptionDoorFraming", resourceCulture);
            }
        }
        
        internal static string globalCaptionDoorFramingParameters {
            get {
                return ResourceManager.GetString("globalCaptionDoorFramingParameters", resourceCulture);
            }
        }
        
        internal static string globalCaptionDoorWindowJoinFraming {
            get {
                return ResourceManager.GetString("globalCaptionDoorWindowJoinFraming", resourceCulture);
            }
        }
        
        internal static string globalCaptionDoubleHipRafter {
            get {
                return ResourceManager.GetString("globalCaptionDoubleHipRafter", resourceCulture);
            }
        }
        
        internal static string globalCaptionDoubleValleyRafter {
            get {
                return ResourceManager.GetString("globalCaptionDoubleValleyRafter", resourceCulture);
            }
        }
        
        internal static string globalCaptionDuctAccessories {
            get {
                return ResourceManager.GetString("globalCaptionDuctAccessories", resourceCulture);
            }
        }
        
        internal static string globalCaptionDuctFittings {
            get {
                return ResourceManager.GetString("globalCaptionDuctFittings", resourceCulture);
            }
        }
        
        internal static string globalCaptionDucts {
            get {
                return ResourceManager.GetString("globalCaptionDucts", resourceCulture);
            }
        }
        
        internal static string globalCaptionEditDimensioningRules {
            get {
                return ResourceManager.GetString("globalCaptionEditDimensioningRules", resourceCulture);
            }
        }
        
        internal static string globalCaptionElectricalEquipment {
            get {
                return ResourceManager.GetString("globalCaptionElectricalEquipment", resourceCulture);
            }
        }
        
        internal static string globalCaptionElement {
            get {
                return ResourceManager.GetString("globalCaptionElement", resourceCulture);
            }
        }
        
        internal static string globalCaptionElementFiltering {
            get {
                return ResourceManager.GetString("globalCaptionElementFiltering", resourceCulture);
            }
        }
        
        internal static string globalCaptionElements {
            get {
                return ResourceManager.GetString("globalCaptionElements", resourceCulture);
            }
        }
        
        internal static string globalCaptionElementsMarkDefinitions {
            get {
                return ResourceManager.GetString("globalCaptionElementsMarkDefinitions", resourceCulture);
            }
        }
        
        internal static string globalCaptionEnableLinkToConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionEnableLinkToConfiguration", resourceCulture);
            }
        }
        
        internal static string globalCaptionEnableMainAssemblyAndCopiesSystem {
            get {
                return ResourceManager.GetString("globalCaptionEnableMainAssemblyAndCopiesSystem", resourceCulture);
            }
        }
        
        internal static string globalCaptionEnableRidgePlatesGap {
            get {
                return ResourceManager.GetString("globalCaptionEnableRidgePlatesGap", resourceCulture);
            }
        }
        
        internal static string globalCaptionEnableTopSlopedOffset {
            get {
                return ResourceManager.GetString("globalCaptionEnableTopSlopedOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionEnableUnsymetricLeftRightTrimmers {
            get {
                return ResourceManager.GetString("globalCaptionEnableUnsymetricLeftRightTrimmers", resourceCulture);
            }
        }
        
        internal static string globalCaptionEnd {
            get {
                return ResourceManager.GetString("globalCaptionEnd", resourceCulture);
            }
        }
        
        internal static string globalCaptionEndBottomEdge {
            get {
                return ResourceManager.GetString("globalCaptionEndBottomEdge", resourceCulture);
            }
        }
        
        internal static string globalCaptionEndConnection {
            get {
                return ResourceManager.GetString("globalCaptionEndConnection", resourceCulture);
            }
        }
        
        internal static string globalCaptionEndConnectionEnd {
            get {
                return ResourceManager.GetString("globalCaptionEndConnectionEnd", resourceCulture);
            }
        }
        
        internal static string globalCaptionEndConnectionParameters {
            get {
                return ResourceManager.GetString("globalCaptionEndConnectionParameters", resourceCulture);
            }
        }
        
        internal static string globalCaptionEndConnectionStart {
            get {
                return ResourceManager.GetString("globalCaptionEndConnectionStart", resourceCulture);
            }
        }
        
        internal static string globalCaptionEndConnectionStud {
            get {
                return ResourceManager.GetString("globalCaptionEndConnectionStud", resourceCulture);
            }
        }
        
        internal static string globalCaptionEndConnectionStudFloor {
            get {
                return ResourceManager.GetString("globalCaptionEndConnectionStudFloor", resourceCulture);
            }
        }
    }
}
