using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.SortAndCope.Commands
{
    /// <summary>
    /// What every Sort and Cope button runs: fills Core with the application, the elements and the
    /// action, starts it, and hands Core's result and message back to Revit.
    /// </summary>
    public abstract class SortAndCopeCommand : IExternalCommand
    {
        /// <summary>The Core action, as Core's switch names it.</summary>
        public abstract string Action { get; }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var C = new Core.Core();
            C.uiApp = commandData.Application;
            C.elements = elements;
            C.action = Action;
            C.actionParam = "";
            C.Start();
            message = C.message;
            return C.Result;
        }
    }
}
