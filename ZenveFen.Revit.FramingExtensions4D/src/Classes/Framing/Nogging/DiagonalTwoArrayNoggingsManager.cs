using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.WorkshopDrawings.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    /// <summary>
    /// The noggings of a row laid at the plates' side (diagonally, along sloped plates): placed as
    /// the rows of the straight manager are, but a nogging's end is moved to a stud only where that
    /// stud stands between the bottom and the top of the frame (between the planes across the
    /// array's direction through its lowest and highest points).
    /// </summary>
    public class DiagonalTwoArrayNoggingsManager : TwoArrayNoggingsManager
    {
        public DiagonalTwoArrayNoggingsManager(NoggingsManager nm, FramingHost frameHost, FramePolygon framePolygon, TotalFrame frame, ConfigurationType ct)
            : base(nm, frameHost, framePolygon, frame, ct)
        {
        }

        protected override TwoBoundingPlanes GetBoundingPlanesOfPlateIfDiagonal()
        {
            if (_lowestP == null || _highestP == null || _arrayBottomToTopDirection == null)
            {
                return null;
            }
            return new TwoBoundingPlanes(_arrayBottomToTopDirection.NewPlane(_lowestP), _arrayBottomToTopDirection.NewPlane(_highestP));
        }
    }
}
