using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>The insert lines of single top cripples, each up from a point on the opening's top.</summary>
    public class TopCrippleInsertLineProvider
    {
        private readonly TopCrippleSegmentsCalculator _calculator;

        public TopCrippleInsertLineProvider(TopCrippleSegmentsCalculator calculator)
        {
            _calculator = calculator;
        }

        /// <summary>
        /// The cripple's line from over the header's beams up to the frame's top; the point is moved
        /// to where the line starts. No line (and the point as it was) where the frame leaves no
        /// length above.
        /// </summary>
        public CrippleInsertLineData GetTopCrippleInsertLineData(ref XYZ pointOnOpeningTop)
        {
            var line = _calculator.GetCrippleLine(pointOnOpeningTop);
            if (line != null)
            {
                pointOnOpeningTop = line.GetEndPoint(0);
            }
            return new CrippleInsertLineData { InsertLine = line };
        }
    }
}
