using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal
{
    /// <summary>
    /// Takes beams drawn outside the framing into a frame as its added horizontal elements of the
    /// external kind: each beam keeps its place and becomes the one member of a group of its own,
    /// so that the frame's tools (removing, deleting, marking) know it. The frame is the first one
    /// of the host and frames that were picked; the change is written to the frame's host.
    /// </summary>
    public class AddExternalElemetsAsHorAdditional
    {
        private readonly WallAndFrames _hostAndFrames;
        private readonly bool _vertically;

        /// <param name="hostAndFrames">The frame's host and frames, as picked by a stud.</param>
        /// <param name="vertically">Kept on each element as <see cref="AdditionalElementCreateData.SplitCrossedStudsVertically"/>.</param>
        public AddExternalElemetsAsHorAdditional(WallAndFrames hostAndFrames, bool vertically)
        {
            _hostAndFrames = hostAndFrames;
            _vertically = vertically;
        }

        /// <summary>
        /// Adds the elements that are line-based family instances not yet in the frame; others are
        /// passed over. Succeeded when at least one was added, Cancelled otherwise.
        /// </summary>
        public Result Add(List<Element> elements)
        {
            var frame = _hostAndFrames?.Frames?.FirstOrDefault();
            var frameHost = _hostAndFrames?.FrameHost;
            if (frame == null || frameHost == null || elements == null)
            {
                return Result.Cancelled;
            }
            frame.AdditionalElementsManager = frame.AdditionalElementsManager ?? new AdditionalElementManager();
            int added = 0;
            foreach (var element in elements.OfType<FamilyInstance>())
            {
                var line = (element.Location as LocationCurve)?.Curve as Line;
                if (line == null || ExternalAdditionalElementInFrameSelectionFilter.GetAdditionalExternal(frame, element) != null)
                {
                    continue;
                }
                var segment = new HorizontalFrameSegment(line, 0, FrameSide.Undefined);
                segment.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(new FramingBeam(element));
                var data = new AdditionalElementCreateData
                {
                    HorizontalAdditionalElementType = AdditionalHorizontalElementType.AddedAsExternalElement,
                    SplitCrossedStudsVertically = _vertically,
                    CreatedSegment = segment
                };
                frame.AdditionalElementsManager.Horizontal.Add(data);
                StudInfo.PersistOn(element, frameHost.UniqueId);
                added++;
            }
            if (added == 0)
            {
                return Result.Cancelled;
            }
            frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
            return Result.Succeeded;
        }
    }
}
