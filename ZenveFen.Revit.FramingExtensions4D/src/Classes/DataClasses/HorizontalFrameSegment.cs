using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A horizontal member between two verticals (a nogging or blocking piece): its line, the
    /// members it runs between, the cut angles and heights at its ends, and its row in the array.
    /// </summary>
    public class HorizontalFrameSegment : AdditionalSerializableSettingsBase, IProfileCurve
    {
        // Fields, not properties: the nogging calculation fills them through ref arguments.
        public double CutStartHeight;
        public double cutEndHeight;
        public double StartAngleBottom;
        public double EndAngleBottom;
        public double spacing;
        public bool last;

        public HorizontalFrameSegment()
        {
        }

        public HorizontalFrameSegment(Curve curve, int number, FrameSide side)
        {
            ProfileCurve = new ProfileCurve(curve);
            Number = number;
            Side = side;
            UID = Guid.NewGuid().ToString();
        }

        public string UID { get; set; }

        public int Number { get; set; }

        public FrameSide Side { get; set; }

        public ProfileCurve ProfileCurve { get; set; }

        /// <summary>Number of the row of the array that the piece lies in.</summary>
        public int RowNumber { get; set; }

        /// <summary>Uids of the members at the piece's start and end.</summary>
        public string LeftUID { get; set; }

        public string RightUID { get; set; }

        public double StartAngleTop;

        public double EndAngleTop;

        public double StartRimAngleWithGround { get; set; }

        public double EndRimAngleWithGround { get; set; }

        public double StartTAngle { get; set; }

        public double EndTAngle { get; set; }

        /// <summary>Width of the members at the start and end that the piece butts against.</summary>
        public double StartFlange { get; set; }

        public double endFlange { get; set; }

        public double StartOffset { get; set; }

        public double EndOffset { get; set; }

        public double StartExtension { get; set; }

        public double EndExtension { get; set; }

        public EndAngles Angles { get; set; } = new EndAngles();

        [XmlIgnore]
        public EndLengthen LeftLengthen { get; set; }

        [XmlIgnore]
        public EndLengthen RightLengthen { get; set; }

        [XmlIgnore]
        public FamilyInstance JoinsToOnStart { get; set; }

        [XmlIgnore]
        public FamilyInstance JoinsToOnEnd { get; set; }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return ProfileCurve?.GetAllBeams(doc, true) ?? new List<FamilyInstance>();
        }

        /// <summary>The angles of the piece's ends against the members it meets, and on the Z plane.</summary>
        public class EndAngles
        {
            public double StartAngle;
            public double EndAngle;
            public double StartAngleOnZPlane;
            public double EndAngleOnZPlane;
        }
    }
}
