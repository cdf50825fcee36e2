namespace ZenveFen.Revit.FramingExtensions4D.Resources.ZenveFen.Revit.FramingExtensions4D {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource {
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Distance Between Structural and Architectural Wall.
        /// </summary>
        internal static string labelMaximumDistanceBetweenStructuralAndArchitecturalWall {
            get {
                return ResourceManager.GetString("labelMaximumDistanceBetweenStructuralAndArchitecturalWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Length Constrain.
        /// </summary>
        internal static string labelMaxLengthConstrain {
            get {
                return ResourceManager.GetString("labelMaxLengthConstrain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure Only First/Last Element.
        /// </summary>
        internal static string labelMeasureOnlyFirstLastElement {
            get {
                return ResourceManager.GetString("labelMeasureOnlyFirstLastElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge/Split By Priority With Smart Walls Split.
        /// </summary>
        internal static string labelMergeSplitByPriorityWithSmartWallsSplit {
            get {
                return ResourceManager.GetString("labelMergeSplitByPriorityWithSmartWallsSplit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimal Opening Header Height.
        /// </summary>
        internal static string labelMinimalOpeningHeaderHeight {
            get {
                return ResourceManager.GetString("labelMinimalOpeningHeaderHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimal Searching Distance.
        /// </summary>
        internal static string labelMinimalSearchingDistance {
            get {
                return ResourceManager.GetString("labelMinimalSearchingDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimal Width For Opening Split.
        /// </summary>
        internal static string labelMinimalWidthForOpeningSplit {
            get {
                return ResourceManager.GetString("labelMinimalWidthForOpeningSplit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Door Size.
        /// </summary>
        internal static string labelMinimumDoorSize {
            get {
                return ResourceManager.GetString("labelMinimumDoorSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Generic Opening Size.
        /// </summary>
        internal static string labelMinimumGenericOpeningSize {
            get {
                return ResourceManager.GetString("labelMinimumGenericOpeningSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum System Opening Size.
        /// </summary>
        internal static string labelMinimumSystemOpeningSize {
            get {
                return ResourceManager.GetString("labelMinimumSystemOpeningSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimum Window Size.
        /// </summary>
        internal static string labelMinimumWindowSize {
            get {
                return ResourceManager.GetString("labelMinimumWindowSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min Length Constrain.
        /// </summary>
        internal static string labelMinLengthConstrain {
            get {
                return ResourceManager.GetString("labelMinLengthConstrain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model.
        /// </summary>
        internal static string labelModel {
            get {
                return ResourceManager.GetString("labelModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group successfully deleted.
        /// </summary>
        internal static string labelModelGroupSuccessfullyDeleted {
            get {
                return ResourceManager.GetString("labelModelGroupSuccessfullyDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group successfully updated.
        /// </summary>
        internal static string labelModelGroupSuccessfullyUpdated {
            get {
                return ResourceManager.GetString("labelModelGroupSuccessfullyUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Distance.
        /// </summary>
        internal static string labelMoveDistance {
            get {
                return ResourceManager.GetString("labelMoveDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Section Views Between Assembly And First Dimension.
        /// </summary>
        internal static string labelMoveSectionViewsBetweenAssemblyAndFirstDimension {
            get {
                return ResourceManager.GetString("labelMoveSectionViewsBetweenAssemblyAndFirstDimension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Stud.
        /// </summary>
        internal static string labelMoveStud {
            get {
                return ResourceManager.GetString("labelMoveStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Stud Floor.
        /// </summary>
        internal static string labelMoveStudFloor {
            get {
                return ResourceManager.GetString("labelMoveStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nailers Filter.
        /// </summary>
        internal static string labelNailersFilter {
            get {
                return ResourceManager.GetString("labelNailersFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nails layout.
        /// </summary>
        internal static string labelNailsLayout {
            get {
                return ResourceManager.GetString("labelNailsLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nails Spacing/Rounding.
        /// </summary>
        internal static string labelNailsSpacingRounding {
            get {
                return ResourceManager.GetString("labelNailsSpacingRounding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not Assigned.
        /// </summary>
        internal static string labelNotAssigned {
            get {
                return ResourceManager.GetString("labelNotAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Note.
        /// </summary>
        internal static string labelNote {
            get {
                return ResourceManager.GetString("labelNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notes.
        /// </summary>
        internal static string labelNotes {
            get {
                return ResourceManager.GetString("labelNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notes with dimension connection lines.
        /// </summary>
        internal static string labelNotesWithDimensionConnectionLines {
            get {
                return ResourceManager.GetString("labelNotesWithDimensionConnectionLines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notes with / without underlines.
        /// </summary>
        internal static string labelNotesWithWithoutUnderlines {
            get {
                return ResourceManager.GetString("labelNotesWithWithoutUnderlines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not found.
        /// </summary>
        internal static string labelNotFound {
            get {
                return ResourceManager.GetString("labelNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numbering Options.
        /// </summary>
        internal static string labelNumeringOptions {
            get {
                return ResourceManager.GetString("labelNumeringOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Of connected elements on beam.
        /// </summary>
        internal static string labelOfConnectedElementsonBeam {
            get {
                return ResourceManager.GetString("labelOfConnectedElementsonBeam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to on.
        /// </summary>
        internal static string labelon {
            get {
                return ResourceManager.GetString("labelon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On of connected elements.
        /// </summary>
        internal static string labelonConnectedElement {
            get {
                return ResourceManager.GetString("labelonConnectedElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optimize exported file.
        /// </summary>
        internal static string labelOptimizeExportedFile {
            get {
                return ResourceManager.GetString("labelOptimizeExportedFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other elements split this element by nogging.
        /// </summary>
        internal static string labelOtherElementsSplitsThisNogging {
            get {
                return ResourceManager.GetString("labelOtherElementsSplitsThisNogging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paper Space.
        /// </summary>
        internal static string labelPaperSpace {
            get {
                return ResourceManager.GetString("labelPaperSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parallel.
        /// </summary>
        internal static string labelParallelToStud {
            get {
                return ResourceManager.GetString("labelParallelToStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter For Marking.
        /// </summary>
        internal static string labelParameterForMarking {
            get {
                return ResourceManager.GetString("labelParameterForMarking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Part Joins.
        /// </summary>
        internal static string labelPartJoins {
            get {
                return ResourceManager.GetString("labelPartJoins", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parts Filter.
        /// </summary>
        internal static string labelPartsFilter {
            get {
                return ResourceManager.GetString("labelPartsFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perpendicular.
        /// </summary>
        internal static string labelPerpendicularToStud {
            get {
                return ResourceManager.GetString("labelPerpendicularToStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Place On Opposite Side.
        /// </summary>
        internal static string labelPlaceOnOppositeSide {
            get {
                return ResourceManager.GetString("labelPlaceOnOppositeSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Place Spot Dimensions In Front View.
        /// </summary>
        internal static string labelPlaceSpotDimensionsInFrontView {
            get {
                return ResourceManager.GetString("labelPlaceSpotDimensionsInFrontView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plate.
        /// </summary>
        internal static string labelPlate {
            get {
                return ResourceManager.GetString("labelPlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plates.
        /// </summary>
        internal static string labelPlates {
            get {
                return ResourceManager.GetString("labelPlates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please choose a category  and try again.
        /// </summary>
        internal static string labelPleaseChooseCategory {
            get {
                return ResourceManager.GetString("labelPleaseChooseCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a Shop Drawing Configuration.
        /// </summary>
        internal static string labelPleaseSelectShopDrawingConfiguration {
            get {
                return ResourceManager.GetString("labelPleaseSelectShopDrawingConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a Smart Details Configuration.
        /// </summary>
        internal static string labelPleaseSelectSmartDetailsConfiguration {
            get {
                return ResourceManager.GetString("labelPleaseSelectSmartDetailsConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a Smart Details Configuration Group.
        /// </summary>
        internal static string labelPleaseSelectSmartDetailsConfigurationGroup {
            get {
                return ResourceManager.GetString("labelPleaseSelectSmartDetailsConfigurationGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Predefined Layout&apos;s Name.
        /// </summary>
        internal static string labelPredefinedLayoutName {
            get {
                return ResourceManager.GetString("labelPredefinedLayoutName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        internal static string labelPrint {
            get {
                return ResourceManager.GetString("labelPrint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print Beam Mark.
        /// </summary>
        internal static string labelPrintBeamMark {
            get {
                return ResourceManager.GetString("labelPrintBeamMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print Beam Position Lines.
        /// </summary>
        internal static string labelPrintBeamPositionLines {
            get {
                return ResourceManager.GetString("labelPrintBeamPositionLines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print Beam Position Mark.
        /// </summary>
        internal static string labelPrintBeamPositionMark {
            get {
                return ResourceManager.GetString("labelPrintBeamPositionMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print Position Marks.
        /// </summary>
        internal static string labelPrintPositionMarks {
            get {
                return ResourceManager.GetString("labelPrintPositionMarks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project.
        /// </summary>
        internal static string labelProject {
            get {
                return ResourceManager.GetString("labelProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Put Dimensions on rebar bar plane.
        /// </summary>
        internal static string labelPutDimensionsOnRebarBarPlane {
            get {
                return ResourceManager.GetString("labelPutDimensionsOnRebarBarPlane", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity.
        /// </summary>
        internal static string labelQuantity {
            get {
                return ResourceManager.GetString("labelQuantity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read layout from database.
        /// </summary>
        internal static string labelReadLayoutFromDatabase {
            get {
                return ResourceManager.GetString("labelReadLayoutFromDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reinforcement Categories And Types.
        /// </summary>
        internal static string labelReinforcementCategoriesAndTypes {
            get {
                return ResourceManager.GetString("labelReinforcementCategoriesAndTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relative to length.
        /// </summary>
        internal static string labelRelativeToLength {
            get {
                return ResourceManager.GetString("labelRelativeToLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report Summary.
        /// </summary>
        internal static string labelReportSummary {
            get {
                return ResourceManager.GetString("labelReportSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Review Warnings.
        /// </summary>
        internal static string labelReviewWarnings {
            get {
                return ResourceManager.GetString("labelReviewWarnings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ridge elevation.
        /// </summary>
        internal static string labelRidgeElevation {
            get {
                return ResourceManager.GetString("labelRidgeElevation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotated beams for connected elements are evaluated according to width.
        /// </summary>
        internal static string labelRotatedBeamsForConnectedElementsAreEvaluated {
            get {
                return ResourceManager.GetString("labelRotatedBeamsForConnectedElementsAreEvaluated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate Plate By Host Face.
        /// </summary>
        internal static string labelRotatePlateByHostFace {
            get {
                return ResourceManager.GetString("labelRotatePlateByHostFace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join into System.
        /// </summary>
        internal static string labelSDJoinIntoSystem {
            get {
                return ResourceManager.GetString("labelSDJoinIntoSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching Category.
        /// </summary>
        internal static string labelSearchingCategory {
            get {
                return ResourceManager.GetString("labelSearchingCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching Distance.
        /// </summary>
        internal static string labelSearchingDistance {
            get {
                return ResourceManager.GetString("labelSearchingDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Second Row Overlap Distance.
        /// </summary>
        internal static string labelSecondRowOverlapDistance {
            get {
                return ResourceManager.GetString("labelSecondRowOverlapDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Category.
        /// </summary>
        internal static string labelSelectCategory {
            get {
                return ResourceManager.GetString("labelSelectCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Category.
        /// </summary>
        internal static string labelSelectCategory1 {
            get {
                return ResourceManager.GetString("labelSelectCategory1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected Elements.
        /// </summary>
        internal static string labelSelectedElements {
            get {
                return ResourceManager.GetString("labelSelectedElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string labelSelectSmartAssembliesConfigurationFilesLocation {
            get {
                return ResourceManager.GetString("labelSelectSmartAssembliesConfigurationFilesLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string labelSelectWhereToStoreFramingConfigFiles {
            get {
                return ResourceManager.GetString("labelSelectWhereToStoreFramingConfigFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string labelSeparateJoinedOpeningPreassemblies {
            get {
                return ResourceManager.GetString("labelSeparateJoinedOpeningPreassemblies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Shared Parameters file.
        /// </summary>
        internal static string labelSharedParametersFile {
            get {
                return ResourceManager.GetString("labelSharedParametersFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sheathing - Bottom Offset.
        /// </summary>
        internal static string labelSheathingBottomOffset {
            get {
                return ResourceManager.GetString("labelSheathingBottomOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sheathing - Bottom Sloped Offset.
        /// </summary>
        internal static string labelSheathingBottomSlopedOffset {
            get {
                return ResourceManager.GetString("labelSheathingBottomSlopedOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sheathing - Top Offset.
        /// </summary>
        internal static string labelSheathingTopOffset {
            get {
                return ResourceManager.GetString("labelSheathingTopOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sheathing - Top Sloped Offset.
        /// </summary>
        internal static string labelSheathingTopSlopedOffset {
            get {
                return ResourceManager.GetString("labelSheathingTopSlopedOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sheet Number.
        /// </summary>
        internal static string labelSheetNumber {
            get {
                return ResourceManager.GetString("labelSheetNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Short Dimension.
        /// </summary>
        internal static string labelShortDimension {
            get {
                return ResourceManager.GetString("labelShortDimension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shorten at stud.
        /// </summary>
        internal static string labelShortenAtStud {
            get {
                return ResourceManager.GetString("labelShortenAtStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shorten at studfloor.
        /// </summary>
        internal static string labelShortenAtStudFloor {
            get {
                return ResourceManager.GetString("labelShortenAtStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show only nodes with &apos;Insert Details&apos; Smart Details Tree Items.
        /// </summary>
        internal static string labelShowOnlyNodesWithInsertDetailsSmartDetailsTreeItems {
            get {
                return ResourceManager.GetString("labelShowOnlyNodesWithInsertDetailsSmartDetailsTreeItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Side Elements.
        /// </summary>
        internal static string labelSideElements {
            get {
                return ResourceManager.GetString("labelSideElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Side Elements In View.
        /// </summary>
        internal static string labelSideElementsInView {
            get {
                return ResourceManager.GetString("labelSideElementsInView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Side Of The Frame.
        /// </summary>
        internal static string labelSideOfFrame {
            get {
                return ResourceManager.GetString("labelSideOfFrame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Side Offset.
        /// </summary>
        internal static string labelSideOffset {
            get {
                return ResourceManager.GetString("labelSideOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sleeper Number.
        /// </summary>
        internal static string labelSleeperNumber {
            get {
                return ResourceManager.GetString("labelSleeperNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smart Assemblies.
        /// </summary>
        internal static string labelSmartAssemblies {
            get {
                return ResourceManager.GetString("labelSmartAssemblies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smart Detail Configuration.
        /// </summary>
        internal static string labelSmartDetailConfiguration {
            get {
                return ResourceManager.GetString("labelSmartDetailConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smart Details are able to be inserted on selected elements.
        /// </summary>
        internal static string labelSmartDetailsCanBeInserted {
            get {
                return ResourceManager.GetString("labelSmartDetailsCanBeInserted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smart Details Possible Categories.
        /// </summary>
        internal static string labelSmartDetailsPossibleCategories {
            get {
                return ResourceManager.GetString("labelSmartDetailsPossibleCategories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some of these elements already has details on them. Delete them please and start over.
        /// </summary>
        internal static string labelSomeDetailsHasDetailsOnThem {
            get {
                return ResourceManager.GetString("labelSomeDetailsHasDetailsOnThem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some Details Predefined.
        /// </summary>
        internal static string labelSomeDetailsPredefined {
            get {
                return ResourceManager.GetString("labelSomeDetailsPredefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link to folder with config files, that you refer on your mark, could not be found.
        /// </summary>
        internal static string labelSortMarkConfigLinkNotFound {
            get {
                return ResourceManager.GetString("labelSortMarkConfigLinkNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The link refers to {0}.
        /// </summary>
        internal static string labelSortMarkConfigsPath {
            get {
                return ResourceManager.GetString("labelSortMarkConfigsPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort / Mark Structural Connections Options.
        /// </summary>
        internal static string labelSortMarkStructuralConnectionsOptions {
            get {
                return ResourceManager.GetString("labelSortMarkStructuralConnectionsOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort / Mark Structural Framings Options.
        /// </summary>
        internal static string labelSortMarkStructuralFramingsOptions {
            get {
                return ResourceManager.GetString("labelSortMarkStructuralFramingsOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort Structural Connections by Mark.
        /// </summary>
        internal static string labelSortStrConnectionsByMark {
            get {
                return ResourceManager.GetString("labelSortStrConnectionsByMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort Structural Framing By Assembly Name.
        /// </summary>
        internal static string labelSortStrFramingByAssemblyName {
            get {
                return ResourceManager.GetString("labelSortStrFramingByAssemblyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort Structural Framing By Id.
        /// </summary>
        internal static string labelSortStrFramingById {
            get {
                return ResourceManager.GetString("labelSortStrFramingById", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort Structural Framing By Wall Mark.
        /// </summary>
        internal static string labelSortStrFramingByWallMark {
            get {
                return ResourceManager.GetString("labelSortStrFramingByWallMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort Structural Framing From Start To End.
        /// </summary>
        internal static string labelSortStructuralFramingFromStartToEnd {
            get {
                return ResourceManager.GetString("labelSortStructuralFramingFromStartToEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Special Start/End Split Lines.
        /// </summary>
        internal static string labelSpecialStartEndSplitLines {
            get {
                return ResourceManager.GetString("labelSpecialStartEndSplitLines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Special Start/End Split Lines End.
        /// </summary>
        internal static string labelSpecialStartEndSplitLinesEnd {
            get {
                return ResourceManager.GetString("labelSpecialStartEndSplitLinesEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split at stud.
        /// </summary>
        internal static string labelSplitAtStud {
            get {
                return ResourceManager.GetString("labelSplitAtStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split at studfloor.
        /// </summary>
        internal static string labelSplitAtStudFloor {
            get {
                return ResourceManager.GetString("labelSplitAtStudFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split by element split parameter only if crosses bounds of element.
        /// </summary>
        internal static string labelSplitByElementSplitParameterOnlyIfCrossesBounds {
            get {
                return ResourceManager.GetString("labelSplitByElementSplitParameterOnlyIfCrossesBounds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split By Parameter By Priority.
        /// </summary>
        internal static string labelSplitByParameterByPriority {
            get {
                return ResourceManager.GetString("labelSplitByParameterByPriority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split By Smart Walls Logic After Frame Finished Splitting.
        /// </summary>
        internal static string labelSplitBySmartWallsLogicAfterFrameFinishedSplitting {
            get {
                return ResourceManager.GetString("labelSplitBySmartWallsLogicAfterFrameFinishedSplitting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split By Steeped Bottom Ridge.
        /// </summary>
        internal static string labelSplitBySteepedBottomRidge {
            get {
                return ResourceManager.GetString("labelSplitBySteepedBottomRidge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split By Steeped Top Ridge.
        /// </summary>
        internal static string labelSplitBySteepedTopRidge {
            get {
                return ResourceManager.GetString("labelSplitBySteepedTopRidge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Splitel Crop Region.
        /// </summary>
        internal static string labelSplitCropRegion {
            get {
                return ResourceManager.GetString("labelSplitCropRegion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split End Offset.
        /// </summary>
        internal static string labelSplitEndOffset {
            get {
                return ResourceManager.GetString("labelSplitEndOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split on opening side.
        /// </summary>
        internal static string labelSplitOnOpeningSide {
            get {
                return ResourceManager.GetString("labelSplitOnOpeningSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split Part By Custom Division Profile.
        /// </summary>
        internal static string labelSplitPartByCustomDivisionProfile {
            get {
                return ResourceManager.GetString("labelSplitPartByCustomDivisionProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split Part Priority.
        /// </summary>
        internal static string labelSplitPartPriority {
            get {
                return ResourceManager.GetString("labelSplitPartPriority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split Priority.
        /// </summary>
        internal static string labelSplitPriority {
            get {
                return ResourceManager.GetString("labelSplitPriority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split with offset from end.
        /// </summary>
        internal static string labelSplitWithOffsetFromEnd {
            get {
                return ResourceManager.GetString("labelSplitWithOffsetFromEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start And End Connections.
        /// </summary>
        internal static string labelStartAndEndConnections {
            get {
                return ResourceManager.GetString("labelStartAndEndConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start And End Fixed Numbers.
        /// </summary>
        internal static string labelStartAndEndFixedNumbers {
            get {
                return ResourceManager.GetString("labelStartAndEndFixedNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Fixed Number.
        /// </summary>
        internal static string labelStartFixedNumber {
            get {
                return ResourceManager.GetString("labelStartFixedNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Offset.
        /// </summary>
        internal static string labelStartOffset {
            get {
                return ResourceManager.GetString("labelStartOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Rotate.
        /// </summary>
        internal static string labelStartRotate {
            get {
                return ResourceManager.GetString("labelStartRotate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Structural Framing Joins.
        /// </summary>
        internal static string labelStructuralFramingJoins {
            get {
                return ResourceManager.GetString("labelStructuralFramingJoins", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stud.
        /// </summary>
        internal static string labelStud {
            get {
                return ResourceManager.GetString("labelStud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Studs.
        /// </summary>
        internal static string labelStuds {
            get {
                return ResourceManager.GetString("labelStuds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbolic rule preview.
        /// </summary>
        internal static string labelSymbolicRulePreview {
            get {
                return ResourceManager.GetString("labelSymbolicRulePreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tag Symbol.
        /// </summary>
        internal static string labelTagSymbol {
            get {
                return ResourceManager.GetString("labelTagSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        internal static string labelText {
            get {
                return ResourceManager.GetString("labelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Cross Meas Offset.
        /// </summary>
        internal static string labelTextCrossMeasOffset {
            get {
                return ResourceManager.GetString("labelTextCrossMeasOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Note Parameter.
        /// </summary>
        internal static string labelTextNoteParameter {
            get {
                return ResourceManager.GetString("labelTextNoteParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Note Text.
        /// </summary>
        internal static string labelTextNoteText {
            get {
                return ResourceManager.GetString("labelTextNoteText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Position.
        /// </summary>
        internal static string labelTextPosition {
            get {
                return ResourceManager.GetString("labelTextPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Position Offset.
        /// </summary>
        internal static string labelTextPositionOffset {
            get {
                return ResourceManager.GetString("labelTextPositionOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Size.
        /// </summary>
        internal static string labelTextSize {
            get {
                return ResourceManager.GetString("labelTextSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This element splits other noggings.
        /// </summary>
        internal static string labelThisElementsSplitsOtherNoggings {
            get {
                return ResourceManager.GetString("labelThisElementsSplitsOtherNoggings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top And Bottom Element&apos;s Faces.
        /// </summary>
        internal static string labelTopAndBottomElementFaces {
            get {
                return ResourceManager.GetString("labelTopAndBottomElementFaces", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top - Bottom.
        /// </summary>
        internal static string labelTopBottom {
            get {
                return ResourceManager.GetString("labelTopBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top/Bottom Connections.
        /// </summary>
        internal static string labelTopBottomConnections {
            get {
                return ResourceManager.GetString("labelTopBottomConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top/Bottom Own Nested Connections.
        /// </summary>
        internal static string labelTopBottomOwnNestedConnections {
            get {
                return ResourceManager.GetString("labelTopBottomOwnNestedConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top/Bottom Virtual Intersection.
        /// </summary>
        internal static string labelTopBottomVirtualIntersection {
            get {
                return ResourceManager.GetString("labelTopBottomVirtualIntersection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top/By project.
        /// </summary>
        internal static string labelTopByProject {
            get {
                return ResourceManager.GetString("labelTopByProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top chord.
        /// </summary>
        internal static string labelTopChord {
            get {
                return ResourceManager.GetString("labelTopChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total of checked frame host surface elements is: {0}.
        /// </summary>
        internal static string labelTotalOfCheckedFrameHosts {
            get {
                return ResourceManager.GetString("labelTotalOfCheckedFrameHosts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total of checked floor frame hosts is: {0}.
        /// </summary>
        internal static string labelTotalOfCheckedFrameHostsFloor {
            get {
                return ResourceManager.GetString("labelTotalOfCheckedFrameHostsFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total of checked roof frame hosts is: {0}.
        /// </summary>
        internal static string labelTotalOfCheckedFrameHostsRoof {
            get {
                return ResourceManager.GetString("labelTotalOfCheckedFrameHostsRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total of checked frame host surface without warnings is: {0}.
        /// </summary>
        internal static string labelTotalWithoutWarningsOfCheckedFrameHosts {
            get {
                return ResourceManager.GetString("labelTotalWithoutWarningsOfCheckedFrameHosts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total of checked floor frame hosts without warnings is: {0}.
        /// </summary>
        internal static string labelTotalWithoutWarningsOfCheckedFrameHostsFloor {
            get {
                return ResourceManager.GetString("labelTotalWithoutWarningsOfCheckedFrameHostsFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total of checked roof frame hosts without warnings is: {0}.
        /// </summary>
        internal static string labelTotalWithoutWarningsOfCheckedFrameHostsRoof {
            get {
                return ResourceManager.GetString("labelTotalWithoutWarningsOfCheckedFrameHostsRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total of checked frame host surface with warnings is: {0}.
        /// </summary>
        internal static string labelTotalWithWarningsOfCheckedFrameHosts {
            get {
                return ResourceManager.GetString("labelTotalWithWarningsOfCheckedFrameHosts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total of checked floor frame hosts with warnings is: {0}.
        /// </summary>
        internal static string labelTotalWithWarningsOfCheckedFrameHostsFloor {
            get {
                return ResourceManager.GetString("labelTotalWithWarningsOfCheckedFrameHostsFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total of checked roof frame hosts with warnings is: {0}.
        /// </summary>
        internal static string labelTotalWithWarningsOfCheckedFrameHostsRoof {
            get {
                return ResourceManager.GetString("labelTotalWithWarningsOfCheckedFrameHostsRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Treat Overlaping Round Holes As Inner.
        /// </summary>
        internal static string labelTreatOverlapingRoundHolesAsInner {
            get {
                return ResourceManager.GetString("labelTreatOverlapingRoundHolesAsInner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Treat Round Edge Holes As Inner.
        /// </summary>
        internal static string labelTreatRoundEdgeHolesAsInner {
            get {
                return ResourceManager.GetString("labelTreatRoundEdgeHolesAsInner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type ID.
        /// </summary>
        internal static string labelTypeID {
            get {
                return ResourceManager.GetString("labelTypeID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type Name.
        /// </summary>
        internal static string labelTypeName {
            get {
                return ResourceManager.GetString("labelTypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Only Intersection Family.
        /// </summary>
        internal static string labelUseOnlyIntersectionFamily {
            get {
                return ResourceManager.GetString("labelUseOnlyIntersectionFamily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Sort Mark tool Configurations.
        /// </summary>
        internal static string labelUseSortMarkToolConfigurations {
            get {
                return ResourceManager.GetString("labelUseSortMarkToolConfigurations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use User&apos;s Sort Mark Configurations.
        /// </summary>
        internal static string labelUseUserSortMarkConfigurations {
            get {
                return ResourceManager.GetString("labelUseUserSortMarkConfigurations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation - Layers must have a material assigned.
        /// </summary>
        internal static string labelValidationLayersMustHaveMaterialAssigned {
            get {
                return ResourceManager.GetString("labelValidationLayersMustHaveMaterialAssigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation - Layers must have a material assigned.
        /// </summary>
        internal static string labelValidationLayersMustHaveMaterialAssignedFloor {
            get {
                return ResourceManager.GetString("labelValidationLayersMustHaveMaterialAssignedFloor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation - Layers must have a material assigned.
        /// </summary>
        internal static string labelValidationLayersMustHaveMaterialAssignedRoof {
            get {
                return ResourceManager.GetString("labelValidationLayersMustHaveMaterialAssignedRoof", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation - Maximal Opening Height.
        /// </summary>
        internal static string labelValidationMaximalOpeningHeight {
            get {
                return ResourceManager.GetString("labelValidationMaximalOpeningHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation - Maximal Opening Width.
        /// </summary>
        internal static string labelValidationMaximalOpeningWidth {
            get {
                return ResourceManager.GetString("labelValidationMaximalOpeningWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation - Max Profile Height.
        /// </summary>
        internal static string labelValidationMaxProfileHeight {
            get {
                return ResourceManager.GetString("labelValidationMaxProfileHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation - Minimal Gap Between Openings.
        /// </summary>
        internal static string labelValidationMinimalGapBetweenOpenings {
            get {
                return ResourceManager.GetString("labelValidationMinimalGapBetweenOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation - Minimal Opening Gap At Inner Corner.
        /// </summary>
        internal static string labelValidationMinimalOpeningGapAtInnerCorner {
            get {
                return ResourceManager.GetString("labelValidationMinimalOpeningGapAtInnerCorner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation - Opening profile is not a rectangle.
        /// </summary>
        internal static string labelValidationProfileIsNotRectangle {
            get {
                return ResourceManager.GetString("labelValidationProfileIsNotRectangle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        internal static string labelValue {
            get {
                return ResourceManager.GetString("labelValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical.
        /// </summary>
        internal static string labelVertical {
            get {
                return ResourceManager.GetString("labelVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical Distance From.
        /// </summary>
        internal static string labelVerticalDistanceFrom {
            get {
                return ResourceManager.GetString("labelVerticalDistanceFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical Division Offset.
        /// </summary>
        internal static string labelVerticalDivisionOffset {
            get {
                return ResourceManager.GetString("labelVerticalDivisionOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical Split Through Along Flip.
        /// </summary>
        internal static string labelVerticalDivisionProfileAlongFlip {
            get {
                return ResourceManager.GetString("labelVerticalDivisionProfileAlongFlip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical Split Through Mirror.
        /// </summary>
        internal static string labelVerticalDivisionProfileMirror {
            get {
                return ResourceManager.GetString("labelVerticalDivisionProfileMirror", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical Gap.
        /// </summary>
        internal static string labelVerticalGap {
            get {
                return ResourceManager.GetString("labelVerticalGap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical Split By Element Split Parameter .
        /// </summary>
        internal static string labelVerticalSplitByElementSplitParameter {
            get {
                return ResourceManager.GetString("labelVerticalSplitByElementSplitParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical Split On Opening Side.
        /// </summary>
        internal static string labelVerticalSplitOnOpeningSide {
            get {
                return ResourceManager.GetString("labelVerticalSplitOnOpeningSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical Split Through Opening Limits.
        /// </summary>
        internal static string labelVerticalSplitThrougOpeningLimits {
            get {
                return ResourceManager.GetString("labelVerticalSplitThrougOpeningLimits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical (Web).
        /// </summary>
        internal static string labelVerticalWeb {
            get {
                return ResourceManager.GetString("labelVerticalWeb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visible.
        /// </summary>
        internal static string labelVisible {
            get {
                return ResourceManager.GetString("labelVisible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visual External Quality.
        /// </summary>
        internal static string labelVisualExternalQuality {
            get {
                return ResourceManager.GetString("labelVisualExternalQuality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visual Internal Quality.
        /// </summary>
        internal static string labelVisualInternalQuality {
            get {
                return ResourceManager.GetString("labelVisualInternalQuality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wall Joins.
        /// </summary>
        internal static string labelWallJoins {
            get {
                return ResourceManager.GetString("labelWallJoins", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wall Joins Sub Type.
        /// </summary>
        internal static string labelWallJoinsSubType {
            get {
                return ResourceManager.GetString("labelWallJoinsSubType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warnings.
        /// </summary>
        internal static string labelWarnings {
            get {
                return ResourceManager.GetString("labelWarnings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width.
        /// </summary>
        internal static string labelWidth {
            get {
                return ResourceManager.GetString("labelWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width bFb.
        /// </summary>
        internal static string labelWidthbBf {
            get {
                return ResourceManager.GetString("labelWidthbBf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to will be removed.
        /// </summary>
        internal static string labelWillBeRemoved {
            get {
                return ResourceManager.GetString("labelWillBeRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Window Side.
        /// </summary>
        internal static string labelWindowSide {
            get {
                return ResourceManager.GetString("labelWindowSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write Possition (For CNC mark).
        /// </summary>
        internal static string labelWritePossitionForCncMark {
            get {
                return ResourceManager.GetString("labelWritePossitionForCncMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The command type is set to &quot;Not set&quot;. Please select correct command type and start over again.
        /// </summary>
        internal static string lableOvelrapingRoundHolesCommandType {
            get {
                return ResourceManager.GetString("lableOvelrapingRoundHolesCommandType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The command type is set to &quot;Not set&quot;. Please select correct command type and start over again.
        /// </summary>
        internal static string lableRoundHolesCommandType {
            get {
                return ResourceManager.GetString("lableRoundHolesCommandType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select.
        /// </summary>
        internal static string listItemSelect {
            get {
                return ResourceManager.GetString("listItemSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure to cut {0} elements in the model?.
        /// </summary>
        internal static string messagCuttingMultipleElements {
            get {
                return ResourceManager.GetString("messagCuttingMultipleElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional element is intersecting opening..
        /// </summary>
        internal static string messageAdditionalelementIntersectOpening {
            get {
                return ResourceManager.GetString("messageAdditionalelementIntersectOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enable &quot;Create HTML file of assemblies&quot; option..
        /// </summary>
        internal static string messageAllHtmlElementsMissing {
            get {
                return ResourceManager.GetString("messageAllHtmlElementsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Applying assembly sheet template.
        /// </summary>
        internal static string messageApplyingAssemblySheetTemplate {
            get {
                return ResourceManager.GetString("messageApplyingAssemblySheetTemplate", resourceCulture);
            }
        }
    }
}
