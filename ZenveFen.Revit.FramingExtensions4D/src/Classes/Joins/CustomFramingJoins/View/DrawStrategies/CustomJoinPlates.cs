using System.Collections.Generic;
using System.Windows.Controls;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.Controller;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    /// <summary>
    /// Draws the preview of plates (a plate along the wall from the end stud; plates lie flat, so an item's turn is drawn the other way).
    /// </summary>
    public class CustomJoinPlates : CustomJoinWallEndJoins
    {
        public CustomJoinPlates(Canvas canvas) : base(canvas)
        {
        }

        protected override CustomJoinPreviewData GetPreviewData(CustomJoinTypeIdentity identity)
        {
            return new PlatesCustomJoinPreviewData(identity);
        }

        protected override List<BeamItemOnGrid> GetBeams(CustomJoinVm join)
        {
            return new BeamsGenerator().Generate(join.Items, inverseRotate90: true);
        }
    }
}
