namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The keys under which a frame host keeps the parts of the frame of one of its layers: each
    /// key is the part's name followed by the layer's key, so that the frames of several layers
    /// stand side by side in one map.
    /// </summary>
    public class NamesInDictionary
    {
        public NamesInDictionary() : this("")
        {
        }

        public NamesInDictionary(string layerKey)
        {
            LayerKey = layerKey ?? "";
        }

        public string LayerKey { get; set; }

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
    }
}
