/*
 * Describes an opening's sill: its type, skylight and slope-rotation flags, the host slope, and
 * the bottom segment whose profile curve carries the beams. Listing beams, deleting them and
 * finding the sill direction all go through BottomSegment.ProfileCurve and tolerate a missing
 * segment.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class OpeningSill
    {
        private OpeningSillType _sillType;
        private bool _isSkylightLike;
        /// <summary>
        /// Not serialized, so it reads 0 after deserialization until it is set again.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double FrameHostSlope { get; set; }
        public OpeningSillType SillType
        {
            get { return _sillType; }
            set { _sillType = value; }
        }
        public BottomFrameOpeningSegment BottomSegment { get; set; }

        public bool IsSkylightLike
        {
            get { return _isSkylightLike; }
            set { _isSkylightLike = value; }
        }

        public bool RotateBySlope
        {
            get { return _rotateBySlope; }
            set { _rotateBySlope = value; }
        }
        /// <summary>
        /// Defaults to true, so a new sill rotates by slope unless told otherwise.
        /// </summary>
        private bool _rotateBySlope = true;


        public OpeningSill()
        {
        }

        public OpeningSill(Curve curve)
        {
            BottomSegment = new BottomFrameOpeningSegment(curve);
        }

        /// <summary>
        /// Returns an empty list when there is no segment or profile curve, or when collecting
        /// fails; getHeaderBraceBeams is passed through to the segment.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            var res = new List<FamilyInstance>();
            try
            {
                if (BottomSegment != null && BottomSegment.ProfileCurve != null)
                {
                    res.AddRange(BottomSegment.GetAllBeams(doc, getHeaderBraceBeams));
                }
            }
            catch
            {
                // ignored
            }
            return res;
        }


        /// <summary>Deletes the sill's beams from the document and forgets them.</summary>
        public void Delete(Document doc)
        {
            // Does nothing when the segment or its curve is null.
            BottomSegment?.ProfileCurve?.RemoveAllBeams(doc);
        }

        /// <summary>
        /// The cross product of the curve direction and the frame normal gives a vector at right
        /// angles to both; for a curve along X and a normal along Z it is -Y. Returns null when
        /// there is no segment or curve.
        /// </summary>
        public XYZ GetVectorOfSingleSillSegment(XYZ frameNormal)
        {
            try
            {
                var vector = BottomSegment.ProfileCurve.GetVector();

                return vector.CrossProduct(frameNormal);
            }
            catch 
            {
            }

            return null;
        }
    }
}
