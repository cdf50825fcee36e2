/*
 * Builds a cutter that runs two custom-connection cutters, one for member bodies and one for
 * member ends, and then lets opening elements cut the connection's beams with voids wherever their
 * model bounding boxes meet. Both inner cutters get the same connection, beams, beams to cut and
 * useUnCut flag.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.CutUtils;
using ModelCustomConnectionBase = ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.CustomConnectionBase;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// The cutter of a custom connection's members by both cut settings of each item: the member
    /// bodies by its cut type, the member ends by its ends' cut type; after that the opening
    /// elements that the members meet cut them with their voids.
    /// </summary>
    public static class CustomConnectionCutterDoubleCutSettingsFactory
    {
        /// <summary>
        /// Tolerance passed to Outline.Intersects, so boxes that only touch within 1e-6 still count
        /// as meeting.
        /// </summary>
        private const double MeetTolerance = 1e-6;

        public static ICustomConnectionCutter Create(ModelCustomConnectionBase customConnection, List<FamilyInstance> customConnectionBeams,
            IEnumerable<FamilyInstance> beamsToCut, List<FamilyInstance> openingElementsToCutWithVoid, bool useUnCut)
        {
            return new DoubleCutSettingsCutter(
                new CustomConnectionCutterCutWithoutEndsCutter(customConnection, customConnectionBeams, beamsToCut, useUnCut),
                new CustomConnectionCutWithEndsCutter(customConnection, customConnectionBeams, beamsToCut, useUnCut),
                customConnectionBeams, openingElementsToCutWithVoid);
        }

        private class DoubleCutSettingsCutter : ICustomConnectionCutter
        {
            private readonly ICustomConnectionCutter _bodyCutter;
            private readonly ICustomConnectionCutter _endsCutter;
            private readonly List<FamilyInstance> _beams;
            private readonly List<FamilyInstance> _openingElements;

            public DoubleCutSettingsCutter(ICustomConnectionCutter bodyCutter, ICustomConnectionCutter endsCutter,
                List<FamilyInstance> beams, List<FamilyInstance> openingElements)
            {
                _bodyCutter = bodyCutter;
                _endsCutter = endsCutter;
                _beams = beams ?? new List<FamilyInstance>();
                _openingElements = openingElements ?? new List<FamilyInstance>();
            }

            public void Cut()
            {
                // Bodies are cut before ends, and both run before the void cuts, which work on the
                // beams as the two cutters left them.
                _bodyCutter.Cut();
                _endsCutter.Cut();
                // Beams that are null, no longer valid or unable to take a void cut are skipped;
                // each beam's box is computed once for all openings.
                foreach (var beam in _beams.Where(x => x != null && x.IsValidObject && InstanceVoidCutUtils.CanBeCutWithVoid(x)))
                {
                    var box = ToOutline(beam);
                    // An opening that is the beam itself is skipped.
                    foreach (var opening in _openingElements.Where(x => x != null && x.IsValidObject && x.Id != beam.Id))
                    {
                        var other = ToOutline(opening);
                        // Only a box test is made, so two elements whose axis-aligned boxes
                        // overlap are cut even if their solids do not touch.
                        if (box != null && other != null && box.Intersects(other, MeetTolerance))
                        {
                            CutUtils.CutWithVoid(beam, opening);
                        }
                    }
                }
            }

            private static Outline ToOutline(Element element)
            {
                // Passing null for the view gives the model bounding box; an element without one
                // yields null, and no cut is made for it.
                var box = element.get_BoundingBox(null);
                return box == null ? null : new Outline(box.Min, box.Max);
            }
        }
    }
}
