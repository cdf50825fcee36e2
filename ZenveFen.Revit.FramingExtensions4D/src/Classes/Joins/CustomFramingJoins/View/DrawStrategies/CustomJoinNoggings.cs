using System.Windows.Controls;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.Controller;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    /// <summary>
    /// Draws the preview of nogging joins (no joining wall; a nogging along a wall).
    /// </summary>
    public class CustomJoinNoggings : CustomJoinWallEndJoins
    {
        public CustomJoinNoggings(Canvas canvas) : base(canvas)
        {
        }

        protected override CustomJoinPreviewData GetPreviewData(CustomJoinTypeIdentity identity)
        {
            return new NoggingCustomJoinPreviewData(identity);
        }
    }
}
