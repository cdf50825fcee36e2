/*
 * Adapts the side-reconnection routine to joined openings by overriding only the two lookups it
 * relies on. Vertical members on a side come from the joined opening, and so do its header, top
 * support header and sill beams.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate
{
    public class KingDeletedJoinedOpeningReconnectSillHeaders : KingDeletedReconnectSillHeaders
    {
        private readonly JoinedFrameOpening _jOpening;
        private readonly Document _doc;
        private readonly GeometryAnalyzer.ValueObjects.FrameVectorBase _fv;

        /// <summary>
        /// The base receives null for its opening, but both overrides below replace every base
        /// member that reads it, so the inherited logic never touches that null. The document and
        /// frame vector are stored again because the base copies are private.
        /// </summary>
        public KingDeletedJoinedOpeningReconnectSillHeaders(
            JoinedFrameOpening jOpening,
            Document doc,
            GeometryAnalyzer.ValueObjects.FrameVectorBase fv)
            : base(null, doc, fv)
        {
            _jOpening = jOpening;
            _doc = doc;
            _fv = fv;
        }

        protected override List<FamilyInstance> GetBeamsFromOpeningToOutsideOnSide(Frame.FrameSide side)
        {
            return _jOpening.GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(
                _doc, side, false);
        }

        /// <summary>
        /// Headers and sills come from GetHeaderBeams and GetSillBeams, not the base's variants
        /// that add frame beams. Any other stud type yields an empty list, so nothing is moved for
        /// it.
        /// </summary>
        protected override List<FamilyInstance> GetBeams(Classes.Mark.StudType studType)
        {
            if(studType == Mark.StudType.HeaderStud)
            {
                return _jOpening.GetHeaderBeams(_doc, false);
            }
            else if(studType == Mark.StudType.TopSupportHeaderStud)
            {
                return _jOpening.GetTopSupportHeaderBeams(_doc, false);
            }
            else if (studType == Mark.StudType.SillStud)
            {
                return _jOpening.GetSillBeams(_doc, false);
            }
            return new List<FamilyInstance>();
        }
    }
}
