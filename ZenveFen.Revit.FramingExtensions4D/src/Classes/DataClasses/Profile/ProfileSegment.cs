using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VJoin;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// A straight piece of a frame's top or bottom profile, along which the plates are laid: its
    /// line, its pitch against the frame's horizontal, how its ends are cut and lengthened, and
    /// the plates placed on it.
    /// </summary>
    [XmlInclude(typeof(TopProfileSegment))]
    [XmlInclude(typeof(BottomProfileSegment))]
    public class ProfileSegment : AdditionalSerializableSettingsBase, IProfileCurve
    {
        /// <summary>The flange value of an end that no element set.</summary>
        public const double NO_FLANGE = -99;

        public ProfileSegment()
        {
        }

        public string UID { get; set; }

        public int Number { get; set; }

        public FrameSide Side { get; set; }

        /// <summary>The profile node at the segment's start (its left end).</summary>
        public string LeftNodeUID { get; set; }

        /// <summary>The profile node at the segment's end (its right end).</summary>
        public string RightNodeUID { get; set; }

        public ProfileCurve ProfileCurve { get; set; }

        /// <summary>Angle (radians) of the segment against the frame's horizontal, in the frame's plane.</summary>
        public double Pitch { get; set; }

        /// <summary>The pitch measured on the horizontal plane, for plates that are not rotated by the slope.</summary>
        public double PitchOnZPlane { get; set; }

        /// <summary>The angle between the frame's start-to-end direction and the segment's run.</summary>
        public double StartEndAngle { get; set; }

        /// <summary>Slope (radians) of the roof that the segment carries; zero under a flat top.</summary>
        public double RoofSlope { get; set; }

        public double Length { get; set; }

        /// <summary>Cut angles of the plates at the segment's start and end.</summary>
        public double SlopeP0 { get; set; }

        public double SlopeP1 { get; set; }

        public double SlopeP0onZPlane { get; set; }

        public double SlopeP1onZPlane { get; set; }

        public double StartFlange { get; set; } = NO_FLANGE;

        public double EndFlange { get; set; } = NO_FLANGE;

        public StartFlangeType StartFlangeType { get; set; }

        public StartFlangeType EndFlangeType { get; set; }

        public bool StartIsCuttedByOpening { get; set; }

        public bool EndIsCuttedByOpening { get; set; }

        /// <summary>Flange of the opening member that cuts the start or end; NO_FLANGE when none.</summary>
        public double StartIsCuttedFlange { get; set; } = NO_FLANGE;

        public double EndIsCuttedByFlange { get; set; } = NO_FLANGE;

        /// <summary>How far the analytical lines of the plates run past the segment's ends.</summary>
        public double LengthenAnalyticalLines0 { get; set; }

        public double LengthenAnalyticalLines1 { get; set; }

        public bool IsEndLeft { get; set; }

        public bool IsEndRight { get; set; }

        public bool IsTConnectionStart { get; set; }

        public bool IsTConnectionEnd { get; set; }

        /// <summary>The whole plate that openings cut this segment from.</summary>
        public ProfileSegment UnCutSegment { get; set; }

        /// <summary>This segment is the one that carries the uncut plate.</summary>
        public bool PlaceUncutSegment { get; set; }

        public DoubleVJoinData VJoinData { get; set; } = new DoubleVJoinData();

        [XmlIgnore]
        public EndLengthen CurveFacePlane { get; set; }

        [XmlIgnore]
        public EndLengthen LeftLengthen { get; set; }

        [XmlIgnore]
        public EndLengthen RightLengthen { get; set; }

        [XmlIgnore]
        public EndLengthen LeftHalfPlane { get; set; }

        [XmlIgnore]
        public EndLengthen RightHalfPlane { get; set; }

        [XmlIgnore]
        public Element JoinsToOnStart { get; set; }

        [XmlIgnore]
        public Element JoinsToOnEnd { get; set; }

        /// <summary>True for an angle that stands square to the horizontal (90 or 270 degrees).</summary>
        public static bool CurrentPitchIsPerpendicular(double pitch)
        {
            return Math.Abs(Math.Cos(pitch)) < 1e-6;
        }

        /// <summary>
        /// The pitch that the plates follow: in the frame's plane when they are rotated by the
        /// slope, otherwise on the horizontal plane.
        /// </summary>
        public double GetRealPitch(bool rotateBySlope, XYZ bottomToTopDirection)
        {
            return rotateBySlope ? Pitch : PitchOnZPlane;
        }

        /// <summary>True when the segment runs along direction, either way.</summary>
        public bool IsParallel(XYZ direction)
        {
            XYZ vector = ProfileCurve?.GetVector();
            if (vector == null || direction == null || direction.IsZeroLength())
            {
                return false;
            }
            return vector.CrossProduct(direction.Normalize()).IsZeroLength();
        }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return ProfileCurve?.GetAllBeams(doc, true) ?? new List<FamilyInstance>();
        }

        /// <summary>Deletes the plates of the segment from the document and forgets them.</summary>
        public void RemoveAllBeams(Document doc)
        {
            ProfileCurve?.RemoveAllBeams(doc);
        }

        public PlateSettings GetSegmentPlateSetting(TotalFrame frame, StudType plateType)
        {
            return PlateSegmentSeparateBlock.GetSegmentPlateSetting(this, frame, plateType);
        }

        /// <summary>
        /// Takes the geometry and end data of needed and keeps the plates already placed. With
        /// canChangeProfileNodes the segment takes needed's uid too, so that the needed profile's
        /// nodes, which name needed's segments, point at this one.
        /// </summary>
        public void UpdateInfo(ProfileSegment needed, bool canChangeProfileNodes)
        {
            if (needed == null)
            {
                return;
            }
            var framingBeams = ProfileCurve?.FramingBeamsMngr;
            ProfileCurve = new ProfileCurve(needed.ProfileCurve?.GetCurve());
            if (framingBeams != null)
            {
                ProfileCurve.FramingBeamsMngr = framingBeams;
            }
            if (canChangeProfileNodes)
            {
                UID = needed.UID;
            }
            Number = needed.Number;
            Side = needed.Side;
            Pitch = needed.Pitch;
            PitchOnZPlane = needed.PitchOnZPlane;
            RoofSlope = needed.RoofSlope;
            Length = needed.Length;
            SlopeP0 = needed.SlopeP0;
            SlopeP1 = needed.SlopeP1;
            SlopeP0onZPlane = needed.SlopeP0onZPlane;
            SlopeP1onZPlane = needed.SlopeP1onZPlane;
            StartFlange = needed.StartFlange;
            EndFlange = needed.EndFlange;
            StartFlangeType = needed.StartFlangeType;
            EndFlangeType = needed.EndFlangeType;
            StartIsCuttedByOpening = needed.StartIsCuttedByOpening;
            EndIsCuttedByOpening = needed.EndIsCuttedByOpening;
            StartIsCuttedFlange = needed.StartIsCuttedFlange;
            EndIsCuttedByFlange = needed.EndIsCuttedByFlange;
            LengthenAnalyticalLines0 = needed.LengthenAnalyticalLines0;
            LengthenAnalyticalLines1 = needed.LengthenAnalyticalLines1;
            IsEndLeft = needed.IsEndLeft;
            IsEndRight = needed.IsEndRight;
            IsTConnectionStart = needed.IsTConnectionStart;
            IsTConnectionEnd = needed.IsTConnectionEnd;
            UnCutSegment = needed.UnCutSegment;
            PlaceUncutSegment = needed.PlaceUncutSegment;
            VJoinData = new DoubleVJoinData(needed.VJoinData);
            CurveFacePlane = needed.CurveFacePlane;
            LeftLengthen = needed.LeftLengthen;
            RightLengthen = needed.RightLengthen;
            LeftHalfPlane = needed.LeftHalfPlane;
            RightHalfPlane = needed.RightHalfPlane;
            JoinsToOnStart = needed.JoinsToOnStart;
            JoinsToOnEnd = needed.JoinsToOnEnd;
            Settings = needed.Settings;
            AdditionalSettings = needed.AdditionalSettings;
        }
    }
}
