using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using SerializableXYZ = ZenveFen.Revit.Extentions.Serialization.XYZ;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// What a frame keeps about its host and its studs: the host and its directions, the stud
    /// spacing with the distances to the first and last stud, the tool settings it was framed
    /// with, and where its offsets lie.
    /// </summary>
    public class CommonFrameInfo
    {
        /// <summary>
        /// How much longer than the stud spacing the distance to the first or last stud may be.
        /// </summary>
        public const double AllowedSpacingCoef = 1.5;

        /// <summary>
        /// The UniqueId of the frame's host.
        /// </summary>
        public string WallUID { get; set; }

        [XmlIgnore]
        public FrameVectors FrameV { get; set; }

        public ToolSettings ToolsSettings { get; set; }

        public SerializableXYZ StartToEndDirection { get; set; }

        public SerializableXYZ EndToStartDirection { get; set; }

        public SpacingType StudSpacingType { get; set; }

        /// <summary>
        /// The spacing that the first or last stud keeps, as StudSpacingType says.
        /// </summary>
        public double Spacing { get; set; }

        /// <summary>
        /// The spacing of the studs.
        /// </summary>
        public double SPLM { get; set; }

        /// <summary>
        /// The distance from the start of the frame to its first stud.
        /// </summary>
        public double DGL1 { get; set; }

        /// <summary>
        /// The distance from the end of the frame to its last stud.
        /// </summary>
        public double DGR1 { get; set; }

        public double DOffsetLeft { get; set; }

        public double DOffsetRight { get; set; }

        public bool SameStartEndOffset { get; set; }

        public bool StudOnCenterIsRequiredByAllign { get; set; }

        public TypesFilter Filter { get; set; }

        public double FrameHostSlope { get; set; }

        public FrameHostType FrameHostType { get; set; } = FrameHostType.WallFrame;

        public WallFunction WallTypeFunction { get; set; }

        /// <summary>
        /// The name of the settings the frame was first framed with.
        /// </summary>
        public string InitialConfigurationName { get; set; }

        public SerializableXYZ TopProfileCenterPoint { get; set; }

        public double TopProfileCenterPointDistanceFromStart { get; set; }

        public bool TopOffsetIsNotOnFramePlane { get; set; }

        public bool TopSlopedOffsetIsNotOnFramePlane { get; set; }

        public bool BottomOffsetIsNotOnFramePlane { get; set; }

        public bool BottomSlopedOffsetIsNotOnFramePlane { get; set; }

        /// <summary>
        /// The frame's host; null when the document no longer holds it.
        /// </summary>
        public FramingHost GetFrameHost(Document doc)
        {
            Element host = string.IsNullOrWhiteSpace(WallUID) ? null : doc.GetElement(WallUID);
            return host == null ? null : new FramingHost(host);
        }

        /// <summary>
        /// Sets the distance to the first stud (left) or to the last one (right).
        /// </summary>
        public void SetDGLR(FrameSide side, double value)
        {
            if (side == FrameSide.Right)
            {
                DGR1 = value;
            }
            else
            {
                DGL1 = value;
            }
        }

        /// <summary>
        /// The distance from a frame end to its nearest stud: what is left of the length that the
        /// studs at splm fill from the other end. When nothing is left, 0 for a spacing (isSpacing:
        /// the callers then fall back to splm themselves) longer than splm, and a whole splm otherwise
        /// (a spacing of one splm is itself, as the align jobs measure a stud one spacing from the end); where the first
        /// and last spacing may be bigger, a short rest (under splm × (AllowedSpacingCoef - 1))
        /// joins the spacing next to it.
        /// </summary>
        public static double RecalculateDglrFromSpacing(double distance, double splm, bool isSpacing, bool allowFirstLastSpacingBiggerThenStudSpacing)
        {
            if (splm <= 0)
            {
                return distance;
            }

            double rest = distance % splm;
            if (rest < 1e-9 || splm - rest < 1e-9)
            {
                return isSpacing && distance > splm + 1e-9 ? 0 : splm;
            }

            if (allowFirstLastSpacingBiggerThenStudSpacing && rest < splm * (AllowedSpacingCoef - 1) && distance > splm)
            {
                rest += splm;
            }

            return rest;
        }
    }
}
