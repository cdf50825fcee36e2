/*
 * Gathers the frame's members from each of its parts, sorts them by kind, finds the outermost
 * plate members along a direction, and copes or cuts members against one another. GetAllFrameBeams
 * is the master list, and the other getters repeat parts of its gathering for narrower uses. Every
 * list is cleaned of null members and made distinct by element id through ElementIdComparer. All
 * the coping methods go through CopeBeamsNEW, which pairs each member to cut with each member
 * whose bounding box comes within the coping distance of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>The members of a frame by kind, and their coping one against another.</summary>
    public partial class TotalFrame
    {
        #region Beams

        /// <summary>
        /// Every member of the frame: ends, T joins, studs, plates, covers and pads, ridges,
        /// openings, noggings and braces; with includeSplittedBeams the pieces split from them.
        /// </summary>
        public List<FamilyInstance> GetAllFrameBeams(Document doc, bool includeSplittedBeams = false)
        {
            // Gathering order does not change the result, because duplicates are removed by id at
            // the end; null lists of vertical groups and openings are read as empty.
            var result = new List<FamilyInstance>();
            result.AddRange(GetWallEndBeams(doc));
            result.AddRange((VerticalSegmentGroups ?? new List<VerticalFrameSegmentGroup>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)));
            if (MiddleStudManager?.Segment != null)
            {
                result.AddRange(MiddleStudManager.Segment.GetAllBeams(doc));
            }
            result.AddRange(GetAllTopPlateBeams(doc, includeSplittedBeams));
            result.AddRange(GetAllBottomPlateBeams(doc, includeSplittedBeams));
            // Each cover row holds groups of members in Item2, and both levels are flattened into
            // single members.
            result.AddRange(GetTopCoverBeamsInRows(doc).SelectMany(x => x.Item2).SelectMany(x => x));
            result.AddRange(GetBottomPadBeamsInRows(doc).SelectMany(x => x.Item2).SelectMany(x => x));
            result.AddRange(GetAllRidgeBeams(doc, this, RidgeType.Any));
            result.AddRange((FrameOpenings ?? new List<FrameOpening>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)));
            result.AddRange(GetNoggingManagers().SelectMany(x => x.GetAllBeams(doc)));
            result.AddRange(GetBracingBeams(doc));
            result.AddRange(BracingGroupManager?.Groups?.Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)) ?? new List<FamilyInstance>());
            result.AddRange(GetAllAditionalElementsVerticalAndHorizontal(doc));
            // Members deleted from the model fail IsValidObject and are dropped here; the id
            // comparer then keeps one instance per element when two parts return the same member.
            return result.Where(x => x != null && x.IsValidObject).Distinct(new ElementIdComparer()).ToList();
        }

        /// <summary>
        /// The members of the frame of the kinds listed. The added elements count by their kind:
        /// horizontal and upright added elements, their support studs and blocks, as the options
        /// (the defaults when none) say.
        /// </summary>
        public List<FamilyInstance> GetBeams(Document doc, List<StudType> studTypes, Services.GetFrameElement.FrameBeamsOptions options = null)
        {
            // A null studTypes gives an empty set, and then nothing is returned.
            var kinds = new HashSet<StudType>(studTypes ?? new List<StudType>());
            options = options ?? Services.GetFrameElement.FrameBeamsOptions.GetDefaultOptions();
            // The added elements are first taken out of the general list, so below they count by
            // the kind the options give them, not by the kind GetStudTypeOfElement reports.
            var result = GetAllFrameBeams(doc).Except(GetAllAditionalElementsVerticalAndHorizontal(doc), new ElementIdComparer()).Where(x => kinds.Contains(GetStudTypeOfElement(x))).ToList();
            var added = AdditionalElementsManager;
            if (added != null)
            {
                // Adds a batch only when the kind chosen for it was asked for.
                void AddOfKind(StudType kind, IEnumerable<FamilyInstance> beams)
                {
                    if (kinds.Contains(kind)) result.AddRange(beams.Where(x => x != null));
                }
                AddOfKind(StudType.HorAdditionalElementStud, added.GetAllHorBeams(doc));
                // Example: with GetAdditionalStudsAsStuds set and studTypes holding only
                // VerticalStud, the upright added elements come back together with the ordinary
                // studs. Entries of the support-stud data type are left out of this list because
                // they are counted with VerticalSupportStuds next.
                AddOfKind(options.GetAdditionalStudsAsStuds ? StudType.VerticalStud : StudType.VerAdditionalElementStud,
                    (added.Vertical ?? new List<AdditionalElement.Vertical.AdditionalVerticalCreateData>()).Where(x => x != null && !(x is AdditionalElement.Vertical.AdditionalVerticalAdditionalStudCreateData)).SelectMany(x => x.GetAllBeams(doc)));
                AddOfKind(options.GetVerticalAdditionalSupportStudsAsAdditionalStuds ? StudType.VerAdditionalElementStud : StudType.VerAdditionalElementSupportStud,
                    (added.VerticalSupportStuds ?? new List<AdditionalElement.Vertical.AdditionalVerticalAdditionalStudCreateData>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)));
                AddOfKind(options.GetVerticalBlocksAsAdditionalStuds ? StudType.VerAdditionalElementStud : StudType.AdditionalVerticalBlock,
                    added.AdditionalVerticalBlocksManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            }
            // Made distinct by id in case a member came through more than one batch.
            return result.Distinct(new ElementIdComparer()).ToList();
        }

        /// <summary>The top and bottom plates, with the covers and pads when asked, to cope other members with.</summary>
        public List<FamilyInstance> GetTopBottomPlateBeamsForCoping(Document doc, bool includeCoverAndPad = true, bool includeSplittedBeams = true)
        {
            // Split plate pieces are included by default, so members coped against this list meet
            // every plate piece.
            var result = GetAllTopPlateBeams(doc, includeSplittedBeams);
            result.AddRange(GetAllBottomPlateBeams(doc, includeSplittedBeams));
            if (includeCoverAndPad)
            {
                result.AddRange(GetTopCoverBeamsInRows(doc).SelectMany(x => x.Item2).SelectMany(x => x));
                result.AddRange(GetBottomPadBeamsInRows(doc).SelectMany(x => x.Item2).SelectMany(x => x));
            }
            return result.Where(x => x != null).Distinct(new ElementIdComparer()).ToList();
        }

        /// <summary>The members that noggings are cut against: the upright members of the frame and its plates.</summary>
        public List<FamilyInstance> GetAllFrameBeamsParticipatingInNoggingsCut(Document doc)
        {
            // Unlike GetAllFrameBeams it leaves out noggings, braces, the middle stud manager and
            // the added elements; the plates come with covers, pads and split pieces through the
            // coping getter's defaults.
            var result = GetWallEndBeams(doc);
            result.AddRange((VerticalSegmentGroups ?? new List<VerticalFrameSegmentGroup>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)));
            result.AddRange((FrameOpenings ?? new List<FrameOpening>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)));
            result.AddRange(GetAllRidgeBeams(doc, this, RidgeType.Any));
            result.AddRange(GetTopBottomPlateBeamsForCoping(doc));
            return result.Where(x => x != null).Distinct(new ElementIdComparer()).ToList();
        }

        /// <summary>The members of the horizontal elements added to the frame.</summary>
        public List<FamilyInstance> GetAdditionalHorizontalBeams(Document doc, TotalFrame frame = null)
        {
            // The frame parameter lets a caller read another frame's added horizontals, with null
            // meaning this frame; no manager gives an empty list.
            return (frame ?? this).AdditionalElementsManager?.GetAllHorBeams(doc) ?? new List<FamilyInstance>();
        }

        /// <summary>The members of every element added to the frame, upright and horizontal.</summary>
        public List<FamilyInstance> GetAllAditionalElementsVerticalAndHorizontal(Document doc)
        {
            return AdditionalElementsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>();
        }

        /// <summary>The members of the top row of plates of the group's segments (the highest plate of each).</summary>
        public List<FamilyInstance> GetTopProfileMostTopBeams(Document doc, LeftProfileSegmentGroup<TopProfileSegment> group)
        {
            // The direction is the frame's bottom-to-top vector when known, else world Z.
            return MostAlong(doc, group?.Segments, CommonWallFrameInfo?.FrameV?.BottomToTop ?? XYZ.BasisZ, true);
        }

        /// <summary>
        /// Same as the left-group overload, for the right group of top profile segments.
        /// </summary>
        public List<FamilyInstance> GetTopProfileMostTopBeams(Document doc, RightProfileSegmentGroup<TopProfileSegment> group)
        {
            return MostAlong(doc, group?.Segments, CommonWallFrameInfo?.FrameV?.BottomToTop ?? XYZ.BasisZ, true);
        }

        /// <summary>
        /// The lowest member of each bottom profile segment, left and right groups together,
        /// measured along the frame's up direction.
        /// </summary>
        public List<FamilyInstance> GetBottomProfileMostBottomBeams(Document doc)
        {
            var segments = JoinGroups(BottomLeftProfileSegmentGroup?.Segments, BottomRightProfileSegmentGroup?.Segments);
            return MostAlong(doc, segments, CommonWallFrameInfo?.FrameV?.BottomToTop ?? XYZ.BasisZ, false);
        }

        /// <summary>
        /// Picks one member per segment: the one whose bounding-box centre lies furthest along
        /// direction when highest, least far otherwise. Segments with no members, or whose members
        /// have no bounding box, add nothing, so the result can be shorter than the segment list.
        /// Example: centres at 1.0 and 2.5 along direction give the 2.5 member when highest and the
        /// 1.0 member otherwise; the ordering is stable, so on a tie the member listed first wins.
        /// </summary>
        private static List<FamilyInstance> MostAlong<T>(Document doc, List<T> segments, XYZ direction, bool highest) where T : ProfileSegment
        {
            var result = new List<FamilyInstance>();
            foreach (T segment in segments ?? new List<T>())
            {
                var beams = segment?.GetAllBeams(doc)?.Where(x => x?.get_BoundingBox(null) != null).ToList();
                if (beams == null || beams.Count == 0)
                {
                    continue;
                }
                Func<FamilyInstance, double> level = x => Centre(x).DotProduct(direction);
                result.Add(highest ? beams.OrderByDescending(level).First() : beams.OrderBy(level).First());
            }
            return result;
        }

        /// <summary>The member of the top plates that reaches highest along direction, and that highest point.</summary>
        public FamilyInstance GetTopProfileMostBiggestZBeam(Document doc, out XYZ point, XYZ direction)
        {
            // Split plate pieces are searched too.
            return Extreme(doc, GetAllTopPlateBeams(doc, true), direction, true, out point);
        }

        /// <summary>
        /// The bottom plate member reaching lowest along direction, with that lowest corner in
        /// point; both are null when no member has a bounding box.
        /// </summary>
        public FamilyInstance GetBottomProfileMostLowestZBeam(Document doc, out XYZ point, XYZ direction)
        {
            return Extreme(doc, GetAllBottomPlateBeams(doc, true), direction, false, out point);
        }

        /// <summary>
        /// Tests all eight corners of each member's bounding box against direction and keeps the
        /// best projection seen. The comparison is strict, so on a tie the first corner and first
        /// member reached stay. Example: direction Z and a box from (0,0,0) to (2,1,3) give 3 at
        /// corner (0,0,3), the first top corner in the x, y, z loop order.
        /// </summary>
        private static FamilyInstance Extreme(Document doc, List<FamilyInstance> beams, XYZ direction, bool highest, out XYZ point)
        {
            point = null;
            FamilyInstance best = null;
            double bestValue = highest ? double.MinValue : double.MaxValue;
            foreach (FamilyInstance beam in beams)
            {
                BoundingBoxXYZ box = beam?.get_BoundingBox(null);
                if (box == null)
                {
                    continue;
                }
                foreach (XYZ corner in Corners(box))
                {
                    double value = corner.DotProduct(direction);
                    if (highest ? value > bestValue : value < bestValue)
                    {
                        bestValue = value;
                        best = beam;
                        point = corner;
                    }
                }
            }
            return best;
        }

        /// <summary>
        /// Yields the eight corners from Min and Max, with x varying slowest and z fastest.
        /// </summary>
        private static IEnumerable<XYZ> Corners(BoundingBoxXYZ box)
        {
            foreach (double x in new[] { box.Min.X, box.Max.X })
            foreach (double y in new[] { box.Min.Y, box.Max.Y })
            foreach (double z in new[] { box.Min.Z, box.Max.Z })
            {
                yield return new XYZ(x, y, z);
            }
        }

        /// <summary>
        /// Midpoint of the member's bounding box; callers must pass only members that have a box,
        /// as MostAlong does.
        /// </summary>
        private static XYZ Centre(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            return (box.Min + box.Max) / 2;
        }

        #endregion

        #region Coping

        /// <summary>
        /// Copes the members cut against the members they meet (whose boxes come within the
        /// coping distance); with inverseEndCut the other way round. cutBeams cuts with a solid
        /// cut instead of a coping.
        /// </summary>
        public void CopeBeamsNEW(Document doc, List<FamilyInstance> beamsToCut, double copingDistance, bool cutBeams, List<FamilyInstance> againstBeams,
            bool cutKingBeams = false, bool cutAll = false, List<FamilyInstance> noggingBeams = null, bool CutRefFirst = true, bool donotUseConfig = false,
            bool boundingBoxOnlyFromPassedAllBeams = false, bool inverseEndCut = false, bool isSteelFrame = false, bool removeJoinif = true,
            bool extendBoundingBoxDirection = false)
        {
            // Null and invalid members are dropped on both sides before pairing, and the nogging
            // members join the members cut against.
            var toCut = (beamsToCut ?? new List<FamilyInstance>()).Where(x => x != null && x.IsValidObject).ToList();
            var against = (againstBeams ?? new List<FamilyInstance>()).Concat(noggingBeams ?? new List<FamilyInstance>())
                .Where(x => x != null && x.IsValidObject).ToList();
            // With inverseEndCut the lists trade places, so the members given as againstBeams are
            // the ones coped or cut.
            if (inverseEndCut)
            {
                var swap = toCut;
                toCut = against;
                against = swap;
            }
            // Every member to cut is tested against every member of the other list, so the work
            // grows with the product of the two counts; a member is never paired with itself.
            foreach (FamilyInstance beam in toCut)
            {
                foreach (FamilyInstance other in against)
                {
                    if (other.Id == beam.Id || !Meet(beam, other, copingDistance))
                    {
                        continue;
                    }
                    // A solid cut is added only when none exists between the pair, and a coping
                    // only when the member is not already coped by the other, so a second call
                    // adds nothing new.
                    if (cutBeams)
                    {
                        if (!SolidSolidCutUtils.CutExistsBetweenElements(other, beam, out _))
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(doc, beam, other);
                        }
                    }
                    else if (!beam.GetCopingIds().Contains(other.Id))
                    {
                        beam.AddCoping(other);
                    }
                }
            }
        }

        /// <summary>Whether the boxes of the two members come within distance of each other.</summary>
        private static bool Meet(Element a, Element b, double distance)
        {
            // A member without a bounding box never meets anything.
            BoundingBoxXYZ boxA = a.get_BoundingBox(null);
            BoundingBoxXYZ boxB = b.get_BoundingBox(null);
            if (boxA == null || boxB == null)
            {
                return false;
            }
            // The tolerance is at least 1e-6, so with a coping distance of 0 boxes that only touch
            // still meet. Example: boxes ending at x 1.0 and starting at x 1.05 meet for a
            // distance of 0.1 but not for 0.01.
            return new Outline(boxA.Min, boxA.Max).Intersects(new Outline(boxB.Min, boxB.Max), Math.Max(distance, 1e-6));
        }

        /// <summary>
        /// Copes the upright members between the plates (ends, T joins, studs, ridges and opening
        /// members) against the plates, or the plates against them when the tool settings cut
        /// the plates the inverse way.
        /// </summary>
        public void CopeBeamsBetweenTopAndBottom(Document doc)
        {
            // Only the trimmer and king members of the openings are coped here; headers and sills
            // are not.
            var uprights = GetWallEndBeams(doc);
            uprights.AddRange((VerticalSegmentGroups ?? new List<VerticalFrameSegmentGroup>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)));
            uprights.AddRange(GetAllRidgeBeams(doc, this, RidgeType.Any));
            uprights.AddRange((FrameOpenings ?? new List<FrameOpening>()).Where(x => x != null)
                .SelectMany(x => x.GetTrimerBeams(doc).Concat(x.GetKingBeams(doc))));
            var tools = CommonWallFrameInfo?.ToolsSettings;
            // Without tool settings the coping distance is 0 and the uprights, not the plates, are
            // the members coped.
            CopeBeamsNEW(doc, uprights, tools?.CopingDistance ?? 0, false, GetTopBottomPlateBeamsForCoping(doc),
                inverseEndCut: tools?.InverseTopBottomPlateCut ?? false);
        }

        /// <summary>Copes the noggings and the blocking braces against the members they meet.</summary>
        public void CopeBridgingAndNogging(Document doc, List<FamilyInstance> againstBeams)
        {
            // Braces are coped along with the noggings, against whatever list the caller passes.
            var noggings = GetNoggingManagers().SelectMany(x => x.GetAllBeams(doc)).ToList();
            noggings.AddRange(GetBracingBeams(doc));
            CopeBeamsNEW(doc, noggings, CommonWallFrameInfo?.ToolsSettings?.CopingDistance ?? 0, false, againstBeams);
        }

        /// <summary>Takes every coping off the frame's members.</summary>
        public void UnCopeBeams(Document doc)
        {
            // Split pieces are included so their copings are removed too.
            var beams = GetAllFrameBeams(doc, true);
            foreach (FamilyInstance beam in beams)
            {
                // The ids are copied into a list first, so removing copings inside the loop does
                // not change what is being walked; ids whose element is not a family instance are
                // skipped.
                foreach (ElementId id in beam.GetCopingIds().ToList())
                {
                    FamilyInstance other = doc.GetElement(id) as FamilyInstance;
                    if (other != null)
                    {
                        beam.RemoveCoping(other);
                    }
                }
            }
        }

        private class ElementIdComparer : IEqualityComparer<FamilyInstance>
        {
            /// <summary>
            /// Equality goes by the integer value of the element id; two nulls are equal, and null
            /// hashes to 0.
            /// </summary>
            public bool Equals(FamilyInstance x, FamilyInstance y) => x?.Id?.IntegerValue == y?.Id?.IntegerValue;

            public int GetHashCode(FamilyInstance obj) => obj?.Id?.IntegerValue ?? 0;
        }

        #endregion
    }
}
