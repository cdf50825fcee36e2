/*
 * Removes framing members from the document part by part. Each overload takes one kind of frame
 * part, walks to the profile curves that own its beams and has those curves remove them, while the
 * frame-wide and opening-wide overloads delete collected elements directly by id. Null parts,
 * managers and lists are taken as empty throughout, so callers can pass whatever a frame holds.
 * The opening overload calls the smaller overloads first and then sweeps up whatever beams the
 * opening still reports.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Deletes from the document the members of a part of a frame, and forgets them in the part
    /// (its segments stay, holding no beams). Needs an open transaction.
    /// </summary>
    public static class FrameDeleter
    {
        /// <summary>Deletes every member of the frame, the pieces split from them too.</summary>
        public static void Delete(TotalFrame frame, Document doc)
        {
            // The true flag is passed to GetAllFrameBeams; a null frame gives an empty list and
            // nothing is deleted.
            DeleteElements(frame?.GetAllFrameBeams(doc, true) ?? new List<FamilyInstance>(), doc);
        }

        /// <summary>Deletes the beams of the node's ridge.</summary>
        public static void Delete(ProfileNode node, Document doc)
        {
            node?.Ridge?.RemoveAllBeams(doc);
        }

        public static void Delete(NoggingsManager manager, Document doc)
        {
            Delete(manager?.GetAllSegments(), doc);
        }

        public static void Delete(List<HorizontalFrameSegment> segments, Document doc)
        {
            // A null segment passes a null curve, which RemoveBeams skips.
            RemoveBeams((segments ?? new List<HorizontalFrameSegment>()).Select(x => x?.ProfileCurve), doc);
        }

        public static void Delete(List<FrameOpening> openings, Document doc)
        {
            foreach (FrameOpening opening in openings ?? new List<FrameOpening>())
            {
                Delete(opening, doc);
            }
        }

        /// <summary>Every member of the opening: headers, sill, their frames, trimmers, kings and cripples.</summary>
        public static void Delete(FrameOpening opening, Document doc)
        {
            if (opening == null)
            {
                return;
            }
            // Headers, sill and their frames go first, then the six stud managers, then any beam
            // the opening still lists; elements already deleted by the earlier steps are filtered
            // out in DeleteElements.
            Delete(opening.OpeningHeader, doc);
            Delete(opening.TopSupportHeader, doc);
            Delete(opening.OpeningSill, doc);
            Delete(opening.HeaderFrame, doc);
            Delete(opening.SillFrame, doc);
            foreach (TrimmerStudManager manager in new TrimmerStudManager[] { opening.TrimmerStudsManager, opening.KingStudsManager,
                         opening.TopTrimmerStudsManager, opening.BottomTrimmerStudsManager, opening.TopCrippleStudsManager, opening.BottomCrippleStudsManager })
            {
                Delete(manager, doc);
            }
            DeleteElements(opening.GetAllBeams(doc), doc);
        }

        public static void Delete(TrimmerStudManager manager, Document doc)
        {
            RemoveBeams(manager?.GetAllSegments().Select(x => x?.ProfileCurve), doc);
        }

        public static void Delete(OpeningHeader header, Document doc)
        {
            header?.Delete(doc);
        }

        public static void Delete(OpeningSill sill, Document doc)
        {
            sill?.BottomSegment?.ProfileCurve?.RemoveAllBeams(doc);
        }

        public static void Delete(OpeningHeaderFrame headerFrame, Document doc)
        {
            if (headerFrame == null)
            {
                return;
            }
            RemoveBeams(headerFrame.GetAllSegments(true).Select(x => x.ProfileCurve), doc);
            RemoveBeams(headerFrame.VerticalSegmentGroups?.Where(x => x?.Segments != null).SelectMany(x => x.Segments).Select(x => x?.ProfileCurve), doc);
            RemoveBeams(headerFrame.TopCripleRidges?.CrippleRidges?.Select(x => x?.ProfileCurve), doc);
            // Sub frames are deleted by recursion; the frame itself is skipped when it appears
            // among its own sub frames, so the call does not recurse on itself.
            foreach (OpeningHeaderFrame sub in headerFrame.SubFrames ?? new List<OpeningHeaderFrame>())
            {
                if (sub != headerFrame)
                {
                    Delete(sub, doc);
                }
            }
        }

        public static void Delete(EndFrameSegment end, Document doc)
        {
            end?.ProfileCurve?.RemoveAllBeams(doc);
        }

        public static void Delete(TJoinInfo tJoin, Document doc)
        {
            tJoin?.CenterSegment?.ProfileCurve?.RemoveAllBeams(doc);
        }

        public static void Delete(AdditionalDetailsManager manager, Document doc)
        {
            RemoveBeams(manager?.Details?.Select(x => x?.ProfileCurve), doc);
        }

        /// <summary>
        /// The details of the manager: all of them, or with deleteOnlyAddedWithSeparateCommand
        /// only those a separate command added (none are: the frame's update adds them all), or
        /// with deleteOnlyAddedStandardWay those that the frame's update added.
        /// </summary>
        public static void Delete(VerticalHolesManager manager, Document doc, bool deleteOnlyAddedWithSeparateCommand = false, bool deleteOnlyAddedStandardWay = false)
        {
            // With both flags set the method goes on and clears all five hole lists, just as it
            // does with neither flag set.
            if (manager == null || (deleteOnlyAddedWithSeparateCommand && !deleteOnlyAddedStandardWay))
            {
                return;
            }
            // The five lists are handled alike; a null list gives a null sequence, which
            // RemoveBeams treats as empty.
            foreach (List<VerticalHoleInstance> holes in new[] { manager.Holes, manager.Holes1, manager.Holes2, manager.Holes3, manager.Holes4 })
            {
                RemoveBeams(holes?.Select(x => x?.CreatedSegment?.ProfileCurve), doc);
            }
        }

        private static void RemoveBeams(IEnumerable<ProfileCurve> curves, Document doc)
        {
            // A null sequence and null curves are skipped, so each overload can pass its chain of
            // ?. results straight in.
            foreach (ProfileCurve curve in curves ?? Enumerable.Empty<ProfileCurve>())
            {
                curve?.RemoveAllBeams(doc);
            }
        }

        private static void DeleteElements(IEnumerable<Element> elements, Document doc)
        {
            // Only elements that are still valid and still found by id are deleted, so elements
            // already removed, e.g. by RemoveAllBeams in an earlier step, are not passed to
            // Document.Delete again.
            var ids = elements.Where(x => x != null && x.IsValidObject && doc.GetElement(x.Id) != null).Select(x => x.Id).ToList();
            // Document.Delete is not called with an empty id list.
            if (ids.Count > 0)
            {
                doc.Delete(ids);
            }
        }
    }
}
