/*
 * Splits the framing of a joined opening into one element group per opening in the join. Map walks
 * OpeningsInJoin by index and, for each opening, appends kings and trimmers, top supports,
 * headers, sills, top and bottom cripples, and top and bottom trimmers to a single
 * SeparateOpeningElementsInJoinedOpening. The segment-based collectors find the opening's segment
 * by its OpeningUID and return beams only when SharedSegment.SharedSegment.SharedBetween has
 * exactly one entry. Every collector except the kings-and-trimmers one catches all exceptions and
 * returns an empty list instead. The document and frame are set once in the constructor and read
 * by the collectors.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public class JoinedOpeningToSeparateOpeningsWithElementsMapper
    {
        /// <summary>
        /// Passed to every GetAllBeams and GetAll call made by the collectors.
        /// </summary>
        private Autodesk.Revit.DB.Document _doc;
        /// <summary>
        /// Read only by the kings-and-trimmers lookup.
        /// </summary>
        private TotalFrame _frame;

        public JoinedOpeningToSeparateOpeningsWithElementsMapper(Autodesk.Revit.DB.Document doc, TotalFrame frame)
        {
            _doc = doc;
            _frame = frame;
        }

        /// <summary>
        /// Returns one entry per opening, in OpeningsInJoin order, so an empty join gives an empty
        /// list. Within an entry, Elements keeps the order of the collector calls below.
        /// </summary>
        public List<SeparateOpeningElementsInJoinedOpening> Map(JoinedFrameOpening jOpening, JoinedOpeningUpdater jUpdater)
        {
            var result = new List<SeparateOpeningElementsInJoinedOpening>();

            for (int i = 0; i < jOpening.OpeningsInJoin.Count; i++)
            {
                var separateOpeningInJoin = new SeparateOpeningElementsInJoinedOpening();
                separateOpeningInJoin.SeparateOpening = jOpening.OpeningsInJoin[i];
                // This collector has no try/catch, so an exception here ends Map with no partial
                // result.
                var kings = GetKingsAndTrimmers(jOpening, i);
                separateOpeningInJoin.Elements.AddRange(kings);
                var topSupports = GetTopSupports(jOpening, i);
                separateOpeningInJoin.Elements.AddRange(topSupports);
                var headers = GetHeaders(jOpening, i);
                separateOpeningInJoin.Elements.AddRange(headers);
                var sills = GetSills(jOpening, i);
                separateOpeningInJoin.Elements.AddRange(sills);

                // Top cripples need the updater because their creation data is rebuilt from it
                // rather than read from the opening.
                var topCripples = GetTopCripples(jOpening, jUpdater, i);
                separateOpeningInJoin.Elements.AddRange(topCripples);

                var bottomCripples = GetBottomCripples(jOpening, i);
                separateOpeningInJoin.Elements.AddRange(bottomCripples);

                var topTrimmers = GetTopTrimmers(jOpening, i);
                separateOpeningInJoin.Elements.AddRange(topTrimmers);

                var bottomTrimmers = GetBottomTrimmers(jOpening, i);
                separateOpeningInJoin.Elements.AddRange(bottomTrimmers);

                result.Add(separateOpeningInJoin);
            }

            return result;
        }

        /// <summary>
        /// Top trimmer managers come in pairs, two per opening at indices 2i and 2i+1; for i = 1
        /// that is managers 2 and 3. If either lookup throws, beams already gathered are dropped
        /// and an empty list is returned.
        /// </summary>
        private List<Autodesk.Revit.DB.FamilyInstance> GetTopTrimmers(JoinedFrameOpening jOpening, int i)
        {
            try
            {
                var result = jOpening.TopTrimmerManagers[i*2].GetAllBeams(_doc, null);
                result.AddRange(jOpening.TopTrimmerManagers[i*2+1].GetAllBeams(_doc, null));
                return result;
            }
            catch
            {

            }

            return new List<Autodesk.Revit.DB.FamilyInstance>();
        }

        private List<Autodesk.Revit.DB.FamilyInstance> GetBottomTrimmers(JoinedFrameOpening jOpening, int i)
        {
            try
            {
                var segment = jOpening.SillPool.FindSegmentByOpeningUid(jOpening.OpeningsInJoin[i].OpeningInfo
                    .OpeningUID);
                // A null anywhere in this chain makes the comparison false, which falls through to
                // the empty list.
                if (segment?.SharedSegment?.SharedSegment?.SharedBetween?.Count == 1)
                {
                    // The first opening takes only the first bottom trimmer manager; a one-opening
                    // join is handled here, before the last-opening check.
                    if (i == 0)
                    {
                        return jOpening.BottomTrimmerManagers.FirstOrDefault()
                            .GetAllBeams(_doc, null);
                    }
                    // The last opening takes only the last manager.
                    if (i == jOpening.OpeningsInJoin.Count-1)
                    {
                        return jOpening.BottomTrimmerManagers.LastOrDefault()
                            .GetAllBeams(_doc, null);
                    }

                    // Interior openings read five managers from 1 + 4i through start + 4
                    // inclusive; for i = 1 that is indices 5 to 9.
                    int start = 1 + i *4;
                    int end = start + 4;
                    var result = new List<Autodesk.Revit.DB.FamilyInstance>();
                    try
                    {
                        // The inner catch stops the loop at the first failing index but keeps the
                        // beams collected before it.
                        for (int j = start; j <= end; j++)
                        {
                            result.AddRange(jOpening.BottomTrimmerManagers[j]
                                .GetAllBeams(_doc, null));
                        }
                    }
                    catch
                    {
                   
                    }
                    return result;
                }
            }
            catch
            {

            }
            return new List<Autodesk.Revit.DB.FamilyInstance>();
        }

        private List<Autodesk.Revit.DB.FamilyInstance> GetTopSupports(JoinedFrameOpening jOpening, int i)
        {
            try
            {
                var segment = jOpening.TopSupportPool.FindSegmentByOpeningUid(jOpening.OpeningsInJoin[i].OpeningInfo
                    .OpeningUID);
                if (segment?.SharedSegment?.SharedSegment?.SharedBetween?.Count == 1)
                {
                    // The segment comes from TopSupportPool, but its beams are read through the
                    // Header member, with the flag set to true as for headers and sills.
                    return segment.Header.GetAllBeams(_doc, true);
                }
            }
            catch
            {
                
            }
            return new List<Autodesk.Revit.DB.FamilyInstance>();
        }

        private List<Autodesk.Revit.DB.FamilyInstance> GetHeaders(JoinedFrameOpening jOpening, int i)
        {
            try
            {
                var segment = jOpening.HeaderPool.FindSegmentByOpeningUid(jOpening.OpeningsInJoin[i].OpeningInfo
                .OpeningUID);
                if (segment?.SharedSegment?.SharedSegment?.SharedBetween?.Count == 1)
                {
                    return segment.Header.GetAllBeams(_doc, true);
                }
            }
            catch
            {
                
            }
            return new List<Autodesk.Revit.DB.FamilyInstance>();
        }

        private List<Autodesk.Revit.DB.FamilyInstance> GetTopCripples(JoinedFrameOpening jOpening, JoinedOpeningUpdater jUpdater, int i)
        {
            try
            {
                // Creation data is paired with TopCrippleManagers by position, so both lists must
                // share order and length. The pairing is lazy, so a bad index only throws during
                // ToList, where the catch turns it into an empty list.
                var topCrippleCreationData = jUpdater.GetTopCrippleCreationData(jOpening);
                var topCrippleCreationDataWithManager = topCrippleCreationData
                    .Select((x, index) => new
                        {CrippleData = x, CrippleManager = jOpening.TopCrippleManagers[index]});
                // Keeps only single-owner headers that contain this opening's segment; several
                // cripple groups can match one opening.
                var headerX = topCrippleCreationDataWithManager
                    .Where(x => x.CrippleData.Header.SharedSegment?.SharedSegment?.SharedBetween?.Count==1 && x.CrippleData.Header.ContainsSegmentByOpeningUid(jOpening.OpeningsInJoin[i].OpeningInfo.OpeningUID));
                return headerX.SelectMany(x => x.CrippleManager.GetAllBeams(_doc, null)).ToList();
            }
            catch
            {
            }

            return new List<Autodesk.Revit.DB.FamilyInstance>();
        }

        private List<Autodesk.Revit.DB.FamilyInstance> GetBottomCripples(JoinedFrameOpening jOpening, int i)
        {
            try
            {
                // Each shared sill segment is paired by position with a BottomCrippleManagers
                // entry, mirroring the top-cripple pairing.
                var crippleInfos = jOpening.SillPool.SharedSegments
                    .Select((x, index) => new
                        {CrippleData = x, CrippleManager = jOpening.BottomCrippleManagers[index]});
                return crippleInfos
                    .Where(x => x.CrippleData.SharedSegment?.SharedSegment?.SharedBetween?.Count == 1 &&
                                x.CrippleData.ContainsSegmentByOpeningUid(jOpening.OpeningsInJoin[i].OpeningInfo
                                    .OpeningUID))
                    .SelectMany(x => x.CrippleManager.GetAllBeams(_doc, null)).ToList();
            }
            catch
            {
            }

            return new List<Autodesk.Revit.DB.FamilyInstance>();
        }

        private List<Autodesk.Revit.DB.FamilyInstance> GetSills(JoinedFrameOpening jOpening, int i)
        {
            try
            {
                var segment = jOpening.SillPool.FindSegmentByOpeningUid(jOpening.OpeningsInJoin[i].OpeningInfo
                    .OpeningUID);
                if (segment?.SharedSegment?.SharedSegment?.SharedBetween?.Count == 1)
                {
                    // Sills read from the sill member of the same segment that GetBottomTrimmers
                    // looks up.
                    return segment.Sill.GetAllBeams(_doc, true);
                }
            }
            catch
            {
                
            }
            return new List<Autodesk.Revit.DB.FamilyInstance>();
        }

        private List<Autodesk.Revit.DB.FamilyInstance> GetKingsAndTrimmers(JoinedFrameOpening jOpening, int i)
        {
            // Looks up the opening by its index in the join and passes null for the second
            // argument; GetAll flattens the left and right pieces into one list.
            var kingsAndTrimmers = jOpening.GetLeftRightTrimmersOrKingsOfSingleOpening(i, null, _doc, _frame);
            var kingsAndTrimmersList = kingsAndTrimmers.GetAll(_doc);
            return kingsAndTrimmersList;
        }
    }
}
