// Stand-in for Autodesk.Revit.UI.Events.IdlingEventArgs (Revit API): what Revit hands the Idling event.
using System;

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs
    {
    }
}
