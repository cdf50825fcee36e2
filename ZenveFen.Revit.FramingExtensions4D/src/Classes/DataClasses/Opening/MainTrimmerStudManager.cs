using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The trimmers on one side of an opening (or of joined openings), placed from the custom
    /// trimmer type.
    /// </summary>
    public class MainTrimmerStudManager : SingleTrimmerStudManager
    {
        /// <summary>
        /// How many rows of trimmer types an opening's settings keep.
        /// </summary>
        public static int CountOfTrimmerManagers = 3;

        /// <summary>Trimmer managers that hang on this one; their beams go when it is rebuilt.</summary>
        public List<SingleTrimmerStudManager> Children { get; set; }

        public MainTrimmerStudManager()
        {
        }

        public MainTrimmerStudManager(int count) : base(count)
        {
        }
    }
}
