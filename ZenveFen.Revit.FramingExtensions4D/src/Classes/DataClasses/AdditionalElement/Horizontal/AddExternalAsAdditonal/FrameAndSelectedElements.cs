/*
 * Pairs one wall-and-frames result with the elements picked in it, as built by
 * SelectedBracesInFrameProvider; the constructor stores both references as given, with no null
 * checks.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal
{
    public class FrameAndSelectedElements
    {
        public WallAndFrames HostAndFrames { get; set; }
        public List<Element> SelectedElements { get; set; }

        public FrameAndSelectedElements(WallAndFrames hostAndFrames, List<Element> selectedElements)
        {
            HostAndFrames = hostAndFrames;
            SelectedElements = selectedElements;
        }
    }
}
