/*
 * Bottom trimmer manager that also stores a custom connection type and measures the width of the
 * block built from it.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class BottomTrimmerStudManagerWithCustomBlock : BottomTrimmerStudManager
    {
        public CustomConnectionBase CustomTrimmerType { get; set; }



        public BottomTrimmerStudManagerWithCustomBlock()
        {

        }

        public BottomTrimmerStudManagerWithCustomBlock(int count, CustomConnectionBase customTrimmerType) : base(count)
        {
            this.CustomTrimmerType = customTrimmerType;
        }

        /// <summary>
        /// The width comes from a BlockAnalyzer built from CustomTrimmerType, the frame and the
        /// document; the true flag is passed unchanged to GetBlockWidth.
        /// </summary>
        public double GetWidth(TotalFrame frame, Document doc)
        {
            var width = new BlockAnalyzer(CustomTrimmerType, frame, doc).GetBlockWidth(true);
            return width;

        }

    }
}
