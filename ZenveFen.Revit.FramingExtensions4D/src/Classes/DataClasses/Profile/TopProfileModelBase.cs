/*
 * Stores a profile's top-plate segments in two typed groups, one for the left side and one for the
 * right, each behind a plain read-write property that holds no logic of its own.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using System.Windows.Controls;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// Holds the left and right top-plate segment groups. Both groups start out empty, and either
    /// one can be replaced through its setter.
    /// </summary>
    public class TopProfileModelBase
    {
        /// <summary>
        /// Both fields are created by their initializers, so the getters return a group, not null,
        /// until a setter assigns something else.
        /// </summary>
        private LeftProfileSegmentGroup<ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments.TopProfileSegment> _leftSegmentGroup = new LeftProfileSegmentGroup<ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments.TopProfileSegment>();
        private RightProfileSegmentGroup<ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments.TopProfileSegment> _rightSegmentGroup = new RightProfileSegmentGroup<ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments.TopProfileSegment>();

        /// <summary>
        /// Does nothing itself; the field initializers have already built both groups.
        /// </summary>
        public TopProfileModelBase()
        {
        }

        /// <summary>
        /// Returns the stored instance itself, so changes made through it show in this model.
        /// </summary>
        public LeftProfileSegmentGroup<ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments.TopProfileSegment> LeftSegmentGroup
        {
            get { return _leftSegmentGroup; }
            // Stores the given value as is, with no null check, so a null set here comes back from
            // later gets.
            set { _leftSegmentGroup = value; }
        }
        public RightProfileSegmentGroup<ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments.TopProfileSegment> RightSegmentGroup
        {
            get { return _rightSegmentGroup; }
            // Same as the left setter: the value is stored unchecked.
            set { _rightSegmentGroup = value; }
        }
    }
}
