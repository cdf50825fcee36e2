using System;
using Autodesk.Revit.UI;

namespace ZenveFen.CommonControls.Models.Commands
{
    /// <summary>
    /// A command of a floating command menu: its name, caption and tooltip, and what it does with the
    /// active document.
    /// </summary>
    public class ActionCommandItem
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Tooltip { get; set; }

        public Action<UIDocument> CommandActionCallback { get; set; }
    }
}
