/*
 * Holds the parsed state of one frame host: its layers, CNC frame, bounding planes, frame vectors
 * and corner points. Each bounding dimension is derived from BP by projecting one plane's origin
 * onto the opposite plane and measuring the distance. The rotation transform is stored on Frame
 * rather than on this object.
 */
using System;
using System.Collections.Generic;
using ZenveFen.GeometryAnalyzer.GeometryParsers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.DB;
using XYZ = Autodesk.Revit.DB.XYZ;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using FrameVectors = ZenveFen.Revit.FramingExtensions4D.Classes.Profile.FrameVectors;
using ZenveFen.ElementExtentions;

namespace ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed
{
    public class ParsedHost : IParsedHost
    {
        public DocumentContainer DocH { get; set; }
        public List<IParsedLayer> ParsedLayers { get; set; } = new List<IParsedLayer>();
        public CncFrame Frame { get; set; }

        public BoundingPlanes BP { get; set; }

        public double BoundingL
        {
            // Example: with the Left origin at (0,0,0) and a parallel Right plane through x = 6,
            // the projection is (6,0,0), so the length is 6. BP must be set before reading.
            get { return BP.Left.Origin.DistanceTo(ProjectionUtils.PointProjectionOnPlane(BP.Right,BP.Left.Origin)); }
            set
            {
                throw new NotImplementedException();
            }
        }
        public double BoundingH
        {
            get { return BP.Bottom.Origin.DistanceTo(ProjectionUtils.PointProjectionOnPlane(BP.Top,BP.Bottom.Origin)); }
            set
            {
                throw new NotImplementedException();
            }
        }
        public double BoundingThickness
        {
            get { return BP.Back.Origin.DistanceTo(ProjectionUtils.PointProjectionOnPlane(BP.Front,BP.Back.Origin)); }
            set
            {
                throw new NotImplementedException();
            }
        }
        public FrameVectors FrameVectors { get; set; }

        /// <summary>
        /// Frame must be assigned before this is read or written, since both accessors go through
        /// it.
        /// </summary>
        public Transform RotationToXYZTransform
        {
            get { return Frame.RotationToXYZTransform; }
            set { Frame.RotationToXYZTransform = value; }
        }

        public List<XYZ> CornerPoints { get; set; }
    }
}
