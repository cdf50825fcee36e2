/*
 * Re-attaches horizontal opening members to the vertical member left on one side of an opening.
 * Reconnect(side, types) lists the vertical members on that side and takes the last one as the
 * target. Each selected horizontal beam is trimmed against a plane through the target's start
 * point, and start or end connection data is written only for beams whose curve changed.
 * Subclasses change the source opening by overriding the two protected lookups.
 */
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate
{
    public class KingDeletedReconnectSillHeaders
    {
        private readonly FrameOpening _fOpening;
        private readonly Document _doc;
        private readonly GeometryAnalyzer.ValueObjects.FrameVectorBase _fv;

        public KingDeletedReconnectSillHeaders(
            FrameOpening fOpening,
            Document doc,
            GeometryAnalyzer.ValueObjects.FrameVectorBase fv)
        {
            _fOpening = fOpening;
            _doc = doc;
            _fv = fv;
        }

        /// <summary>
        /// Nothing happens for a null or empty type list, or when the side has no vertical members.
        /// Otherwise the document is regenerated once, before any location curve is read or
        /// changed.
        /// </summary>
        public void Reconnect(Frame.FrameSide side, List<StudType> horizontalBeamTypesToReconnect)
        {
            if (horizontalBeamTypesToReconnect?.Any() == true)
            {
                var beamsFromOpeningToOutside = GetBeamsFromOpeningToOutsideOnSide(side);
                if (beamsFromOpeningToOutside.Any())
                {
                    ZenveFen.ElementUtils.DocumentRefreshUtils.RegenerateDocument(_doc);
                    foreach (var studType in horizontalBeamTypesToReconnect)
                    {
                        var beamsToReconnect = GetBeams(studType);
                        // The target is the last entry of the side list. That list is non-empty on
                        // this path, so LastOrDefault returns a member, not null.
                        var reconnectTo = GetVerticalBeamToReconnectTo(beamsFromOpeningToOutside, studType);
                        Reconnect(beamsToReconnect, reconnectTo, side);
                    }
                }
            }
        }

        private FamilyInstance GetVerticalBeamToReconnectTo(List<FamilyInstance> beamsFromOpeningToOutside, StudType studType)
        {
            return beamsFromOpeningToOutside.LastOrDefault();
        }

        protected virtual List<FamilyInstance> GetBeamsFromOpeningToOutsideOnSide(Frame.FrameSide side)
        {
            return _fOpening.GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(
                _doc, side, false);
        }

        /// <summary>
        /// Подсоединяет продолжение бимса к вертикальному элементу
        /// </summary>
        /// <param name="beamsToReconnect"></param>
        /// <param name="reconnectTo"></param>
        private void Reconnect(List<FamilyInstance> beamsToReconnect, FamilyInstance reconnectTo,
            Frame.FrameSide side)
        {
            // Any exception silently abandons the rest of this call. Beams already moved keep
            // their new curves, but no start or end data is written for any of them.
            try
            {
                // The plane's normal points into the opening and the plane passes through the
                // target's start point, so every beam is trimmed against the same face of the
                // target.
                var plane = Plane.CreateByNormalAndOrigin(
                    GetDirectionToInsideOfOpening(side),
                    reconnectTo.GetLocationCurvesStartPoint());

                var reconnected = new List<FamilyInstance>();

                foreach (var familyInstance in beamsToReconnect)
                {
                    var line = familyInstance.GetLocationCurveLine();
                    var newLine = line.TrimLineToPlane(plane, true);
                    // A beam whose trimmed line matches the old one within 0.0001 is left
                    // untouched and gets no connection data.
                    if (!line.IsCurvesEqual(newLine, 0.0001))
                    {
                        familyInstance.SetLocationCurveCurveIfCurvesDiffers(newLine);
                        reconnected.Add(familyInstance);
                    }
                }

                SetStartEndData(reconnected, side, reconnectTo);
            }
            catch
            {
            }
        }

        private void SetStartEndData(List<FamilyInstance> reconnected, ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide side,
            FamilyInstance reconnectTo)
        {
            foreach (var fInstance in reconnected)
            {
                // Left writes start data and Right writes end data. For example, side Right gives
                // GetBeamEnd 1, so SetEndData links the beam's end to the target.
                if (GetBeamEnd(side) == 0)
                {
                    BeamCreator.SetStartData(fInstance, reconnectTo, true, true, false, false, false);
                }
                if (GetBeamEnd(side) == 1)
                {
                    BeamCreator.SetEndData(fInstance, reconnectTo, true, true, false, false, false);
                }
            }
        }

        private XYZ GetDirectionToInsideOfOpening(Frame.FrameSide side)
        {
            // Any side other than Left gets the reversed vector. With LeftToRight = (1,0,0), the
            // right-side normal is (-1,0,0).
            if (side == Frame.FrameSide.Left)
            {
                return _fv.LeftToRight;
            }
            else
            {
                return _fv.LeftToRight.Negate();
            }
        }

        /// <summary>
        /// A stud type not listed here yields an empty list, so the loop in Reconnect moves nothing
        /// for it.
        /// </summary>
        protected virtual List<FamilyInstance> GetBeams(StudType studType)
        {
            if (studType == StudType.HeaderStud)
            {
                return _fOpening.GetHeaderAndHeaderFrameBeams(_doc, false);
            }
            else if(studType == StudType.TopSupportHeaderStud)
            {
                return _fOpening.GetTopSupportHeaderBeams(_doc, false);
            }
            else if (studType == StudType.SillStud)
            {
                return _fOpening.GetSillAndSillFrameBeams(_doc, false);
            }
            return new List<FamilyInstance>();
        }

        private int GetBeamEnd(Frame.FrameSide side)
        {
            return side == Frame.FrameSide.Right ? 1 : 0;
        }
    }
}
