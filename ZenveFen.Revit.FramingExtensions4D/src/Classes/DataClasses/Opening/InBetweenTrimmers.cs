using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Groups the trimmer managers placed between two openings. Each instance has its own Uid.
    /// </summary>
    public class InBetweenTrimmers
    {
        private string _uid = null;
        /// <summary>
        /// The getter creates a GUID the first time it is read. A null value that was set is
        /// replaced on the next read.
        /// </summary>
        public string Uid
        {
            get
            {
                if(_uid ==null)
                {
                    _uid = System.Guid.NewGuid().ToString();
                }
                return _uid;
            }
            set
            {
                _uid = value;
            }
        }
        public SingleTrimmerStudManager Left { get; set; }
        public SingleTrimmerStudManager Middle { get; set; }
        public SingleTrimmerStudManager Right { get; set; }
        //Trimmer that goes from below the window sill to the header then is rotated 90 to the oppose direction from bottom
        //to top and connected on the left side of the opening to the adjacent left full length trimmer (so in reality
        //there are two left full length trimmers, but since the two are identical it only needs to be drawn once.
        public SingleTrimmerStudManager RotatedCenter { get; set; }
        public InBetweenTrimmers()
        {
        }

        /// <summary>
        /// Collects beams from Left, Middle, Right and RotatedCenter, in that order. If one manager
        /// is null or throws, the beams already added are returned and the rest are skipped.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            List<FamilyInstance> result = new List<FamilyInstance>();
            try
            {
                result.AddRange(Left.GetAllBeams(doc, null));
                result.AddRange(Middle.GetAllBeams(doc, null));
                result.AddRange(Right.GetAllBeams(doc, null));
                result.AddRange(RotatedCenter.GetAllBeams(doc, null));
            }
            catch
            {
                // ignored
            }

            return result;
        }


        /// <summary>
        /// Returns true when any segment that has framing beams contains a beam with the given uid.
        /// A null manager or any exception gives false, even if the beam is present in a manager
        /// that was not checked.
        /// </summary>
        public bool HasTrimmer(string trimmerUid)
        {
            try
            {
                List<VerticalFrameSegment>  segments =new List<VerticalFrameSegment>();
                segments.AddRange(Left.GetAllSegments());
                segments.AddRange(Middle.GetAllSegments());
                segments.AddRange(Right.GetAllSegments());
                segments.AddRange(RotatedCenter.GetAllSegments());
                // The HasFramingBeams filter runs before ProfileCurve.FramingBeamsMngr is
                // accessed.
                return segments.Where(x=>VerticalFrameSegment.HasFramingBeams(x)).FirstOrDefault(x => x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(trimmerUid))!=null;
            }
            catch
            {

            }
            return false;
        }
    }
}
