/*
 * Pairs an action on the UI application with display data: a name, a group and a tooltip. Execute
 * runs the action against the application it is given.
 */
using Autodesk.Revit.UI;

using ZenveFen.Revit.WPFStyles.Controls;

using System;

namespace ZenveFen.Revit.FramingDimensioning.Common.Executors
{
    public class TaskAction
    {
        private Action<UIApplication> _action;

        /// <summary>
        /// The shorter constructors default the name and group to empty strings and the tooltip to
        /// null.
        /// </summary>
        public TaskAction(Action<UIApplication> action) : this(action, string.Empty) { }

        public TaskAction(Action<UIApplication> action, string name) : this(action, name, string.Empty) { }

        /// <summary>
        /// Chains with an empty group and a null tooltip, then assigns the given group here so it
        /// replaces the empty one passed down.
        /// </summary>
        public TaskAction(Action<UIApplication> action, string name, string group) : this(action, name, string.Empty, null)
        {
            _action = action;
            Name = name;
            Group = group;
        }

        public TaskAction(Action<UIApplication> action, string name, string group, CustomTooltip customTooltip)
        {
            _action = action;
            Name = name;
            Group = group;
            CustomTooltip = customTooltip;
        }

        public string Name { get; set; }
        public string Group { get; set; }
        public CustomTooltip CustomTooltip { get; set; }

        public void Execute(UIApplication uiApp)
        {
            _action(uiApp);
        }
    }
}
