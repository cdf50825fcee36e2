using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;

namespace ZenveFen.CommonControls.Models.Commands
{
    /// <summary>
    /// Gives a floating command menu its commands, and whether the menu shows its other items too.
    /// </summary>
    public class ActionCommandProvider
    {
        public List<ActionCommandItem> Commands { get; } = new List<ActionCommandItem>();

        public bool ShowOtherMenus { get; set; }

        public void AddCommand(string name, string displayName, string tooltip, Action<UIDocument> commandActionCallback)
        {
            Commands.Add(new ActionCommandItem { Name = name, DisplayName = displayName, Tooltip = tooltip, CommandActionCallback = commandActionCallback });
        }
    }
}
