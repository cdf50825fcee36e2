using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ModelCustomConnectionBase = ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.CustomConnectionBase;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// Cuts the beams of a custom connection against the other beams that they meet, as each
    /// item's cut settings say: the item's beams cut the others, the others cut them, or neither.
    /// The beams stand in the order of the connection's items, each item giving as many beams as
    /// its count.
    /// </summary>
    public class CustomConnectionCutter : ICustomConnectionCutter
    {
        private const double MeetTolerance = 1e-6;

        protected readonly ModelCustomConnectionBase _customConnection;
        protected readonly List<FamilyInstance> _customConnectionBeams;
        protected readonly IEnumerable<FamilyInstance> _beamsToCut;
        protected readonly bool _useUnCut;

        public CustomConnectionCutter(ModelCustomConnectionBase customConnection,
            List<FamilyInstance> customConnectionBeams, IEnumerable<FamilyInstance> beamsToCut,
            bool useUnCut = false)
        {
            _customConnection = customConnection;
            _customConnectionBeams = customConnectionBeams ?? new List<FamilyInstance>();
            _beamsToCut = beamsToCut ?? Enumerable.Empty<FamilyInstance>();
            _useUnCut = useUnCut;
        }

        /// <summary>
        /// With useUnCut, an old cut between a connection beam and a beam it meets is taken away
        /// first, so that only what the settings ask for stays.
        /// </summary>
        public void Cut()
        {
            var items = _customConnection?.Definition?.Items?.ToList() ?? new List<CustomJoinItemWithType>();
            if (items.Count == 0)
            {
                return;
            }

            var connectionBeams = _customConnectionBeams.Where(IsValid).ToList();
            var connectionIds = new HashSet<ElementId>(connectionBeams.Select(x => x.Id));
            var others = _beamsToCut.Where(x => IsValid(x) && !connectionIds.Contains(x.Id)).ToList();

            for (var i = 0; i < _customConnectionBeams.Count; i++)
            {
                var beam = _customConnectionBeams[i];
                if (!IsValid(beam))
                {
                    continue;
                }

                var cutSettings = GetItemOfBeam(items, i)?.JoinItemDefinition?.CutSettings;
                var cutType = cutSettings == null ? BridgingCutType.None : GetCutType(cutSettings);
                foreach (var other in GetBeamsToCut(others, beam).ToList())
                {
                    CutPair(beam, other, cutType);
                }
            }
        }

        /// <summary>The beams among those given that meet the cutting element (boxes touching).</summary>
        protected virtual IEnumerable<FamilyInstance> GetBeamsToCut(IEnumerable<FamilyInstance> beamsToCut, FamilyInstance cuttingElement)
        {
            var box = cuttingElement.get_BoundingBox(null);
            if (box == null)
            {
                return Enumerable.Empty<FamilyInstance>();
            }

            return beamsToCut.Where(x => x != null && x.Id != cuttingElement.Id && BoxesMeet(box, x.get_BoundingBox(null), MeetTolerance));
        }

        /// <summary>The body's cut type.</summary>
        protected virtual BridgingCutType GetCutType(CustomCutSettings cutSettings)
        {
            return cutSettings.CutType;
        }

        protected static bool BoxesMeet(BoundingBoxXYZ a, BoundingBoxXYZ b, double tolerance)
        {
            if (a == null || b == null)
            {
                return false;
            }

            return new Outline(a.Min, a.Max).Intersects(new Outline(b.Min, b.Max), tolerance);
        }

        private static bool IsValid(FamilyInstance beam)
        {
            return beam != null && beam.IsValidObject;
        }

        /// <summary>
        /// The item that the beam at this index comes from; beams past the items' total count take
        /// the last item.
        /// </summary>
        private static CustomJoinItemWithType GetItemOfBeam(List<CustomJoinItemWithType> items, int beamIndex)
        {
            var reached = 0;
            foreach (var item in items)
            {
                reached += item?.JoinItemDefinition?.Count ?? 0;
                if (beamIndex < reached)
                {
                    return item;
                }
            }

            return items.LastOrDefault();
        }

        private void CutPair(FamilyInstance connectionBeam, FamilyInstance other, BridgingCutType cutType)
        {
            var doc = connectionBeam.Document;
            if (_useUnCut && SolidSolidCutUtils.CutExistsBetweenElements(connectionBeam, other, out _))
            {
                SolidSolidCutUtils.RemoveCutBetweenSolids(doc, connectionBeam, other);
            }

            switch (cutType)
            {
                case BridgingCutType.BridgingElementCutsOtherElements:
                    AddCut(doc, other, connectionBeam);
                    break;
                case BridgingCutType.OtherElementsCutsBridgingElement:
                    AddCut(doc, connectionBeam, other);
                    break;
            }
        }

        private static void AddCut(Document doc, Element toBeCut, Element cutting)
        {
            if (SolidSolidCutUtils.CanElementCutElement(cutting, toBeCut, out _))
            {
                SolidSolidCutUtils.AddCutBetweenSolids(doc, toBeCut, cutting, ZenveFen.ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
            }
        }
    }
}
