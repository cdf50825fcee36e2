/*
 * Bundles an integer Index with a HipValleyConfigVm and a HipValleyMarkConfiguration as one
 * settable record that has no behaviour of its own.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection
{
    public class RafterInsertionConfig
    {
        public int Index { get; set; }

        public HipValleyConfigVm Config { get; set; }

        public HipValleyMarkConfiguration MarkConfig { get; set; }
    }
}
