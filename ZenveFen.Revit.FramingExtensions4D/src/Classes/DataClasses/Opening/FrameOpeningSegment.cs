/*
 * Serializable data for one straight segment of an opening frame: its UID, frame side, ordinal
 * number and the ProfileCurve that carries its geometry and beams. ApplyEndOffsets stretches the
 * segment's line at both ends by distances given along the frame's left-to-right axis. The
 * GetAllBeams overloads pass the beam lookup on to the curve.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class FrameOpeningSegment : IProfileCurve
    {
        private string _uid;
        private FrameSide _side;

        [XmlIgnore]
        private ProfileCurve _curve;

        private int _number;

        public FrameOpeningSegment()
        {
        }


        public string UID
        {
            get => _uid;
            set => _uid = value;
        }

        public FrameSide Side
        {
            get => _side;
            set => _side = value;
        }
        public ProfileCurve ProfileCurve
        {
            get => _curve;
            set => _curve = value;
        }

        public int Number
        {
            get => _number;
            set => _number = value;
        }



        /// <summary>
        /// The line's direction is first turned so that it points to the left-to-right side. The
        /// two offsets, measured along LeftToRight, are then converted into distances along that
        /// direction before the line is lengthened. Any failure, such as a curve that is not a
        /// line, is swallowed and the curve is left as it was.
        /// </summary>
        internal void ApplyEndOffsets(double leftOffset, double rightOffset, FrameVectorBase fv)
        {
            try
            {
                var direction = ProfileCurve.GetLine().Direction;

                if (!VectorUtils.IsVectorPointingToSide(direction, fv.LeftToRight, 0))
                {
                    direction = direction.Negate();
                }


                ProfileCurve.SetCurve(LineUtils.LengthenLine(
                ProfileCurve.GetLine(),
                             
                PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(leftOffset,fv.LeftToRight, direction),
                PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(rightOffset,fv.LeftToRight, direction)
                ));
            }
            catch
            {
            }
        }

        /// <summary>
        /// A segment without a curve returns an empty list instead of null, so callers can
        /// enumerate the result directly.
        /// </summary>
        public System.Collections.Generic.List<FamilyInstance> GetAllBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            if (ProfileCurve != null)
            {
                return ProfileCurve.GetAllBeams(doc, getHeaderBraceBeams);
            }

            return new System.Collections.Generic.List<FamilyInstance>();
        }

        /// <summary>
        /// Includes header brace beams, the same as calling the other overload with its default.
        /// </summary>
        public System.Collections.Generic.List<FamilyInstance> GetAllBeams(Document doc)
        {
            return GetAllBeams(doc, true);
        }
    }
}
