/*
 * Reuses the wall-end join drawing of its base class and changes only where the beams come from:
 * GetBeams returns what BeemsGeneratorReinforcement generates for the join.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.Controller;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    /// <summary>
    /// Draws the preview of wall reinforcements (bars drawn as circles).
    /// </summary>
    public class CustomJoinReinforcement : CustomJoinWallEndJoins
    {
        public CustomJoinReinforcement(Canvas canvas) : base(canvas)
        {
        }

        protected override List<BeamItemOnGrid> GetBeams(CustomJoinVm join)
        {
            // A new generator is made on every call, so nothing is kept between drawings.
            return new BeemsGeneratorReinforcement().Generate(join);
        }
    }
}
