using System;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement
{
    /// <summary>
    /// Opening beams
    /// </summary>
    public class FetchOpeningVerticalLinesAndBeamsSettings
	{
        /// <summary>
        /// No beams from opening
        /// </summary>
        public bool None = false;

        /// <summary>
        /// Fetch only most inside king stud. This setting works only if None is false
        /// </summary>
        public bool GetOnlyMostInsideKingStud = false;

        /// <summary>
		/// Taking only this sides, default - both sides
		/// </summary>		
		public FrameSide Side
        {
            get { return _side; }
            set { _side = value; }
        }

        /// <summary>
        /// King stud vertical line
        /// </summary>
        public bool King = true;

        /// <summary>
        /// Trimmers vertical line
        /// </summary>
        public bool Trimmer = true;

        /// <summary>
        /// Top trimmer stud
        /// </summary>
        public bool TopTrimmer = true;

        /// <summary>
        /// Bottom trimmer stud
        /// </summary>
        public bool BottomTrimmer = true;

        /// <summary>
        /// Top cripple stud
        /// </summary>
        public bool TopCripple = true;

        /// <summary>
        /// Bottom cripple stud
        /// </summary>
        public bool BottomCripple = true;

        /// <summary>
        /// Header studs
        /// </summary>
        public bool HeaderFrameStud = true;

        /// <summary>
        /// Sill studs
        /// </summary>
        public bool SillFrameStud = true;


        /// <summary>
        /// The default takes both sides, so a new settings object fetches from left and right.
        /// </summary>
        private FrameSide _side = FrameSide.LeftAndRight;

       /// <summary>
       /// Skip build in place additional supports in opening
       /// </summary>
        public bool DontTakeBuildInPlace = true;

        /// <summary>
        /// Filter for fetching beams for any element
        /// </summary>
        [XmlIgnore]
        public FetchTrimersFilter TrimmersFilter = new FetchTrimersFilter();

        /// <summary>
        /// Only the innermost king studs. None stays false, and every other group is switched off.
        /// </summary>
        public static FetchOpeningVerticalLinesAndBeamsSettings GetOnlyMostInsideKingsSettings()
        {
            FetchOpeningVerticalLinesAndBeamsSettings output = new FetchOpeningVerticalLinesAndBeamsSettings();
            output.GetOnlyMostInsideKingStud = true;

            output.King = true;
            output.Trimmer = false;
            output.TopTrimmer = false;
            output.BottomTrimmer = false;
            output.TopCripple = false;
            output.BottomCripple = false;
            output.HeaderFrameStud = false;
            output.SillFrameStud = false;

            return output;
        }

        /// <summary>
        /// Every group is switched on. Only the build-in-place choice comes from the caller,
        /// because the field default of true would otherwise always apply.
        /// </summary>
        public static FetchOpeningVerticalLinesAndBeamsSettings GetAllSettings(bool doNotTakeBuildInPlace)
        {
            FetchOpeningVerticalLinesAndBeamsSettings output = new FetchOpeningVerticalLinesAndBeamsSettings();
            output.None = false;
            output.GetOnlyMostInsideKingStud = false;

            output.King = true;
            output.Trimmer = true;
            output.TopTrimmer = true;
            output.BottomTrimmer = true;
            output.TopCripple = true;
            output.BottomCripple = true;
            output.HeaderFrameStud = true;
            output.SillFrameStud = true;

            output.DontTakeBuildInPlace= doNotTakeBuildInPlace;

            return output;
        }

        /// <summary>
        /// Every flag is cleared as well as None being set, so code that reads the flags without
        /// checking None still gets nothing.
        /// </summary>
        public static FetchOpeningVerticalLinesAndBeamsSettings GetNoneSettings()
        {
            FetchOpeningVerticalLinesAndBeamsSettings output = new FetchOpeningVerticalLinesAndBeamsSettings();
            output.None = true;
            output.GetOnlyMostInsideKingStud = false;

            output.King = false;
            output.Trimmer = false;
            output.TopTrimmer = false;
            output.BottomTrimmer = false;
            output.TopCripple = false;
            output.BottomCripple = false;
            output.HeaderFrameStud = false;
            output.SillFrameStud = false;

       

            return output;
        }

        /// <summary>
        /// Starts from the none settings so every group except kings and trimmers stays off. None
        /// must then be cleared, or the enabled flags would be ignored.
        /// </summary>
        public static FetchOpeningVerticalLinesAndBeamsSettings GetKingsAndTrimmers()
        {
            FetchOpeningVerticalLinesAndBeamsSettings output = GetNoneSettings();
            output.None = false;

            output.King = true;
            output.Trimmer = true;
           
            return output;
        }


    }


    /// <summary>
    /// Filter for fetching beams
    /// </summary>
    public class FetchTrimersFilter
    {
        /// <summary>
        /// Filter for StudManager
        /// </summary>
        public Predicate<TrimmerStudManager> SingleStudManagerFilter = (manager) => { return true; };

        /// <summary>
        /// Filter for fetching singles elements from studs managers
        /// </summary>
        public Func<Element, bool> SingleElementFilter = (element) => { return true; };
    }
}
