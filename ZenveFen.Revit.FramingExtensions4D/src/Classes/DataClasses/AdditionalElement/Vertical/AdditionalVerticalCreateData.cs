using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.ReflectionUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    /// <summary>
    /// A vertical element added to a frame: its settings (taken from the frame's settings for
    /// added verticals, with lock settings of its own), the members it starts and ends at, the
    /// segment made for it, and the tag under which the tool that made it finds it again.
    /// </summary>
    public class AdditionalVerticalCreateData : AdditionalVerticalInfo
    {
        public AdditionalVerticalCreateData()
        {
        }

        /// <summary>
        /// Starts from the given settings; the lock settings are copied, so that placing this
        /// element leaves the settings it came from as they were.
        /// </summary>
        public AdditionalVerticalCreateData(AdditionalVerticalInfo settings)
        {
            if (settings != null)
            {
                ReflectionUtils.CopyBaseClassValuesToDerivedClass(settings, this);
                if (settings.Settings != null)
                {
                    Settings = new AdditionalVerticalBlockSettings(settings.Settings);
                }
            }
        }

        public LineBeamAndSegmentUID StartSegment { get; set; }

        public LineBeamAndSegmentUID EndSegment { get; set; }

        public VerticalFrameSegment CreatedSegment { get; set; }

        public string AdditionalElementTag { get; set; } = "";

        public bool DeleteGroup { get; set; }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return CreatedSegment?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }
    }
}
