using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A segment of a frame that an added element (a block, a hole's stud) is built on: its curve
    /// and the beams placed along it.
    /// </summary>
    public class FrameSegment : IProfileCurve
    {
        public FrameSegment()
        {
            UID = Guid.NewGuid().ToString();
        }

        public FrameSegment(Curve curve) : this()
        {
            ProfileCurve = new ProfileCurve(curve);
        }

        public string UID { get; set; }

        public ProfileCurve ProfileCurve { get; set; } = new ProfileCurve();

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return ProfileCurve?.GetAllBeams(doc, true) ?? new List<FamilyInstance>();
        }

        /// <summary>
        /// Makes the segment hold neededCount beams: beams past that count are deleted from the
        /// document, missing ones are added as places for beams not placed yet.
        /// </summary>
        public void RemoveAddSegmentFramingBeams(int neededCount, Document doc)
        {
            if (ProfileCurve.FramingBeamsMngr == null)
            {
                ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(true);
            }

            UtilsWallPlus.RemoveAddSegmentFramingBeams(ProfileCurve, neededCount, doc);
        }
    }
}
