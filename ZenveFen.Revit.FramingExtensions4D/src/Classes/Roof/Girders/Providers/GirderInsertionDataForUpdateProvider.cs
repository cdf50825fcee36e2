/*
 * Rebuilds the insertion data of a girder that is already in the model, so it can be updated with
 * the same steps used for a new one. The first picked element gives the stored info, and the info
 * gives the data. The girder is then set on the data, side beams are looked up from the data, and
 * the rest is handed to GirderInsertionDataProvider.FillFromSideBeams with the same providers a
 * new girder uses. The order matters: GirderSideBeamsForUpdateProvider leaves out the element set
 * as GirderInstance, so that must be set before side beams are sought.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers
{
    /// <summary>
    /// The data to update a placed girder by: the girder picked, the data of the info kept on it,
    /// its side beams, and from them, as for a new girder, the roof, the plane datum, the corrected
    /// side beams, the ridge boundary and the configuration's data. Null when no girder is picked,
    /// it keeps no info, or its side beams can't be found.
    /// </summary>
    public class GirderInsertionDataForUpdateProvider : IProvider<GirderInsertionData>
    {
        private readonly DocumentContainer _docH;
        private readonly IProvider<List<Element>> _insertedGirderProvider;
        private readonly IValueProvider<Element, GirderInsertionInfo> _insertionInfoProvider;
        private readonly IValueProvider<GirderInsertionInfo, GirderInsertionData> _dataFromInfoProvider;
        /// <summary>
        /// Receives the data with GirderInstance already set, so a geometric lookup can skip the
        /// girder itself.
        /// </summary>
        private readonly IValueProvider<GirderInsertionData, GirderSideBeams> _sideBeamsProvider;
        private readonly IValueProvider<GirderSideBeams, Element> _hostRoofProvider;
        private readonly IValueProvider<GirderSideBeams, PlaneDatum> _planeDatumProvider;
        private readonly IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, GirderSideBeams> _beamCorrectionProvider;
        private readonly IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, RidgeBoundary> _ridgeBoundaryProvider;
        /// <summary>
        /// The last step of the shared fill, given here so updated and new girders are completed by
        /// the same configuration logic.
        /// </summary>
        private readonly IValueProvider<GirderInsertionData, GirderInsertionData> _byConfigProvider;

        public GirderInsertionDataForUpdateProvider(
            DocumentContainer docH,
            IProvider<List<Element>> insertedGirderProvider,
            IValueProvider<Element, GirderInsertionInfo> insertionInfoProvider,
            IValueProvider<GirderInsertionInfo, GirderInsertionData> dataFromInfoProvider,
            IValueProvider<GirderInsertionData, GirderSideBeams> sideBeamsProvider,
            IValueProvider<GirderSideBeams, Element> hostRoofProvider,
            IValueProvider<GirderSideBeams, PlaneDatum> planeDatumProvider,
            IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, GirderSideBeams> beamCorrectionProvider,
            IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, RidgeBoundary> ridgeBoundaryProvider,
            IValueProvider<GirderInsertionData, GirderInsertionData> byConfigProvider)
        {
            _docH = docH;
            _insertedGirderProvider = insertedGirderProvider;
            _insertionInfoProvider = insertionInfoProvider;
            _dataFromInfoProvider = dataFromInfoProvider;
            _sideBeamsProvider = sideBeamsProvider;
            _hostRoofProvider = hostRoofProvider;
            _planeDatumProvider = planeDatumProvider;
            _beamCorrectionProvider = beamCorrectionProvider;
            _ridgeBoundaryProvider = ridgeBoundaryProvider;
            _byConfigProvider = byConfigProvider;
        }

        public GirderInsertionData Provide()
        {
            // Only the first picked element counts; a null or empty pick gives a null girder and
            // so a null result below.
            Element girder = _insertedGirderProvider.Provide()?.FirstOrDefault();
            // The info provider is never called without a girder, so it need not handle null
            // input.
            GirderInsertionInfo info = girder == null ? null : _insertionInfoProvider.Provide(girder);
            if (info == null)
            {
                return null;
            }
            GirderInsertionData data = _dataFromInfoProvider.Provide(info);
            // Set before the side beams are looked up, because the lookup in
            // GirderSideBeamsForUpdateProvider excludes this element by its Id.
            data.GirderInstance = girder;
            data.SideBeams = _sideBeamsProvider.Provide(data);
            if (data.SideBeams == null)
            {
                return null;
            }
            // From here on the update follows the new-girder path, passing the five remaining
            // providers in the order FillFromSideBeams takes them.
            return GirderInsertionDataProvider.FillFromSideBeams(data, _hostRoofProvider, _planeDatumProvider, _beamCorrectionProvider, _ridgeBoundaryProvider, _byConfigProvider);
        }
    }
}
