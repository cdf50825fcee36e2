using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ModelCustomConnectionBase = ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.CustomConnectionBase;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// Cuts a custom connection's beams only where their ends meet other beams (the plates above
    /// and below a stud), with each item's cut type for the ends.
    /// </summary>
    public class CustomConnectionCutWithEndsCutter : CustomConnectionCutter
    {
        private const double EndTolerance = 0.01;

        public CustomConnectionCutWithEndsCutter(ModelCustomConnectionBase customConnection,
            List<FamilyInstance> customConnectionBeams, IEnumerable<FamilyInstance> beamsToCut,
            bool useUnCut = false)
            : base(customConnection, customConnectionBeams, beamsToCut, useUnCut)
        {
        }

        /// <summary>The beams among those given that an end of the cutting element reaches.</summary>
        public IEnumerable<FamilyInstance> GetBeamsToCutPublic(IEnumerable<FamilyInstance> beamsToCut, FamilyInstance cuttingElement)
        {
            return GetBeamsToCut(beamsToCut, cuttingElement);
        }

        protected override IEnumerable<FamilyInstance> GetBeamsToCut(IEnumerable<FamilyInstance> beamsToCut, FamilyInstance cuttingElement)
        {
            var curve = (cuttingElement.Location as LocationCurve)?.Curve;
            if (curve == null || !curve.IsBound)
            {
                return Enumerable.Empty<FamilyInstance>();
            }

            var ends = new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) };
            return beamsToCut.Where(x => x != null && x.Id != cuttingElement.Id
                                         && ends.Any(end => BoxesMeet(x.get_BoundingBox(null), new BoundingBoxXYZ { Min = end, Max = end }, EndTolerance)));
        }

        protected override BridgingCutType GetCutType(CustomCutSettings cutSettings)
        {
            return cutSettings.CutEndsType;
        }
    }
}
