/*
 * Builds the keys under which one layer's frame parts are stored, one key per part. Each key is
 * the part's property name followed by LayerKey, so changing LayerKey changes every key read after
 * it. With one instance per layer, the same part of two layers gets two different keys.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The keys under which a frame host keeps the parts of the frame of one of its layers: each
    /// key is the part's name followed by the layer's key, so that the frames of several layers
    /// stand side by side in one map.
    /// </summary>
    public class NamesInDictionary
    {
        /// <summary>
        /// With no layer key the keys are the bare part names, such as "SideSegments".
        /// </summary>
        public NamesInDictionary() : this("")
        {
        }

        public NamesInDictionary(string layerKey)
        {
            // A null key becomes empty, so LayerKey starts as a string that is never null; the
            // setter can still store null later, and concatenating null leaves just the part name.
            LayerKey = layerKey ?? "";
        }

        /// <summary>
        /// Every key below is computed on each read, so a key read before LayerKey is set and one
        /// read after it can differ.
        /// </summary>
        public string LayerKey { get; set; }

        /// <summary>
        /// Each key is nameof of its own property plus the layer key: with LayerKey "L1" this gives
        /// "SideSegmentsL1". Because the key comes from the property name, renaming a property here
        /// changes its key, and data stored under the old key is no longer found through it.
        /// </summary>
        public string SideSegments => nameof(SideSegments) + LayerKey;

        public string VerticalFrameSegmentGroups => nameof(VerticalFrameSegmentGroups) + LayerKey;

        public string MiddleStudManager => nameof(MiddleStudManager) + LayerKey;

        public string TopLeftProfileSegmentGroup => nameof(TopLeftProfileSegmentGroup) + LayerKey;

        public string TopRightProfileSegmentGroup => nameof(TopRightProfileSegmentGroup) + LayerKey;

        public string BottomLeftProfileSegmentGroup => nameof(BottomLeftProfileSegmentGroup) + LayerKey;

        public string BottomRightProfileSegmentGroup => nameof(BottomRightProfileSegmentGroup) + LayerKey;

        public string CommonWallFrameInfo => nameof(CommonWallFrameInfo) + LayerKey;

        public string TopProfileNodes => nameof(TopProfileNodes) + LayerKey;

        public string BottomProfileNodes => nameof(BottomProfileNodes) + LayerKey;

        public string FrameOpeningsManager => nameof(FrameOpeningsManager) + LayerKey;

        public string FrameOpenings => nameof(FrameOpenings) + LayerKey;

        public string BottomPad => nameof(BottomPad) + LayerKey;

        public string TopCover => nameof(TopCover) + LayerKey;

        public string TJoinsManger => nameof(TJoinsManger) + LayerKey;

        public string DefaultFrameInfo => nameof(DefaultFrameInfo) + LayerKey;

        public string NoggingManager => nameof(NoggingManager) + LayerKey;

        public string NoggingManagers => nameof(NoggingManagers) + LayerKey;

        public string VerticalNoggingManagers => nameof(VerticalNoggingManagers) + LayerKey;

        public string CutOpeningNoggingManagers => nameof(CutOpeningNoggingManagers) + LayerKey;

        public string BracingManager => nameof(BracingManager) + LayerKey;

        public string BracingGroupManager => nameof(BracingGroupManager) + LayerKey;

        public string SplitsOfFrame => nameof(SplitsOfFrame) + LayerKey;

        public string ExternalAdditionalFrameElements => nameof(ExternalAdditionalFrameElements) + LayerKey;

        /// <summary>
        /// The numbered nogging keys follow the same rule: NoggingManager2 with key "L1" gives
        /// "NoggingManager2L1".
        /// </summary>
        public string NoggingManager2 => nameof(NoggingManager2) + LayerKey;

        public string NoggingManager3 => nameof(NoggingManager3) + LayerKey;

        public string NoggingManager4 => nameof(NoggingManager4) + LayerKey;

        public string NoggingManager5 => nameof(NoggingManager5) + LayerKey;

        public string NoggingManager6 => nameof(NoggingManager6) + LayerKey;

        public string NoggingManager7 => nameof(NoggingManager7) + LayerKey;

        public string NoggingManager8 => nameof(NoggingManager8) + LayerKey;

        public string VerticalNoggingManager => nameof(VerticalNoggingManager) + LayerKey;

        public string VerticalFreeNoggingManager => nameof(VerticalFreeNoggingManager) + LayerKey;

        public string VerticalHoleManager => nameof(VerticalHoleManager) + LayerKey;

        public string CutOpeningsManager => nameof(CutOpeningsManager) + LayerKey;

        public string FrameDetailsId => nameof(FrameDetailsId) + LayerKey;

        public string AdditionalElementsManager => nameof(AdditionalElementsManager) + LayerKey;

        public string AdditionalDetailsManager => nameof(AdditionalDetailsManager) + LayerKey;

        public string DetailsOnStudsJoistsManager => nameof(DetailsOnStudsJoistsManager) + LayerKey;

        public string DetailsOnHorizontalManager => nameof(DetailsOnHorizontalManager) + LayerKey;
    }
}
