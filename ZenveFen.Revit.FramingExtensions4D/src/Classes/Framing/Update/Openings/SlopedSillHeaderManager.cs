using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// Whether an opening's plain header and sill give way, while the opening is updated, to the
    /// header and sill frames that follow a profile of more than one line at its top and bottom:
    /// where such a frame is there, the plain member's beams are taken away instead of framed.
    /// </summary>
    public class SlopedSillHeaderManager
    {
        private readonly bool _hasBottomSegment;
        private readonly bool _hasTopSegment;
        private readonly FrameOpening _fOpening;
        private bool _headerChangesAllowed;
        private bool _sillChangesAllowed;

        public SlopedSillHeaderManager(bool hasBottomSegment, bool hasTopSegment, FrameOpening fOpening)
        {
            _hasBottomSegment = hasBottomSegment;
            _hasTopSegment = hasTopSegment;
            _fOpening = fOpening;
        }

        /// <summary>Before the update: the header (sill) gives way where the opening has a header (sill) frame.</summary>
        public void PreUpdate()
        {
            _headerChangesAllowed = _hasTopSegment && _fOpening?.OpeningHeader != null;
            _sillChangesAllowed = _hasBottomSegment && _fOpening?.OpeningSill != null;
        }

        /// <summary>After the update nothing gives way until the next one.</summary>
        public void PostUpdate()
        {
            _headerChangesAllowed = false;
            _sillChangesAllowed = false;
        }

        public bool IsHeaderChagesAllowed() => _headerChangesAllowed;

        public bool IsSillChagesAllowed() => _sillChangesAllowed;
    }
}
