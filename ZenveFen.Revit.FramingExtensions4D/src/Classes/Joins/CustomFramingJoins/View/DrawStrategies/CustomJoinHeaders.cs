using System.Windows.Controls;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    /// <summary>
    /// Draws the preview of headers and sills: members across an opening, laid out as plates are.
    /// </summary>
    public class CustomJoinHeaders : CustomJoinPlates
    {
        public CustomJoinHeaders(Canvas canvas) : base(canvas)
        {
        }
    }
}
