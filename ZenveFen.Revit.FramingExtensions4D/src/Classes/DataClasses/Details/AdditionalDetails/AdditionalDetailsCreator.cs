using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.ElementUtils.CreateElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    /// Places the detail type of an additional details tab on the studs of a frame, at the tab's origin point of each
    /// stud (its start, its end, or both; the point closer to a picked point is the start, as nothing is picked here),
    /// and lists each placed detail in the frame's additional details manager, in place of those it listed before.
    /// </summary>
    public class AdditionalDetailsCreator
    {
        private readonly WallFramingManager _frameManager;
        private readonly DetailOnVerticalConfig _settings;

        public AdditionalDetailsCreator(WallFramingManager frameManager, DetailOnVerticalConfig settings)
        {
            _frameManager = frameManager;
            _settings = settings;
        }

        public void Create(AdditionalDetailsManager manager)
        {
            var frame = _frameManager.Frame;
            var doc = _frameManager.FrameHost.Document;
            var symbol = _settings?.TypeInfo?.GetFramingSymbol(doc, frame.GetCurrentLayerWidth());
            if (manager == null || symbol == null)
            {
                return;
            }

            FrameDeleter.Delete(manager, doc);
            manager.Details = new List<FrameSegment>();
            var studs = frame.VerticalSegmentGroups.Where(x => x?.Segments != null).SelectMany(x => x.Segments).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc));
            foreach (var stud in studs.ToList())
            {
                var curve = stud.GetLocationCurveCurve();
                if (curve == null)
                {
                    continue;
                }
                var ends = _settings.OriginPoint == OriginPointType.StartAndEndPoint ? new[] { 0, 1 } : _settings.OriginPoint.IsOnEnd() ? new[] { 1 } : new[] { 0 };
                foreach (var end in ends)
                {
                    var detail = CreateFamilyInstanceUtils.NewFamilyInstance(doc, curve.GetEndPoint(end), symbol, _frameManager.FrameHostLevel, StructuralType.NonStructural);
                    if (detail != null)
                    {
                        var segment = new FrameSegment(null);
                        segment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(detail));
                        manager.Details.Add(segment);
                    }
                }
            }
        }
    }
}
