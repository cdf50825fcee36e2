/*
 * Trimmer stud manager for the top of an opening, with a preassembled flag. The XmlInclude lets
 * XmlSerializer write and read the subclass that carries a custom block, and that subclass works
 * out each side's block width through BlockAnalyzer.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    [System.Xml.Serialization.XmlInclude(typeof(TopTrimmerStudManagerWithCustomBlock))]
    public class TopTrimmerStudManager : TrimmerStudManager
    {
        public TopTrimmerStudManager()
        {
        }

        public TopTrimmerStudManager( int count) : base(count)
        {
        }

        public bool IsPreassembled { get; set; }
    }

    public class TopTrimmerStudManagerWithCustomBlock : TopTrimmerStudManager
    {
        public CustomTopBottomTrimmerType CustomTopTrimmerType { get; set; }
        public TopTrimmerStudManagerWithCustomBlock()
        {
        }

        public TopTrimmerStudManagerWithCustomBlock(int count, CustomTopBottomTrimmerType customTopTrimmerType) : base(count)
        {
            CustomTopTrimmerType = customTopTrimmerType;
        }

        /// <summary>
        /// Left uses the Left definition and any other side uses Right; the width includes the
        /// first-item spacing. When no custom type is set, null is passed on to BlockAnalyzer.
        /// </summary>
        public double GetWidth(TotalFrame frame, Document doc, ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide side)
        {
            if (side == ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left)
            {
                return new BlockAnalyzer(CustomTopTrimmerType?.Left, frame, doc).GetBlockWidth();
            }
            return new BlockAnalyzer(CustomTopTrimmerType?.Right, frame, doc).GetBlockWidth();
        }
    }
}
