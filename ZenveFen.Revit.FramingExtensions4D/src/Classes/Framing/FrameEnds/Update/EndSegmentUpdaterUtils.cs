/*
 * Brings a frame's current list of end segments in line with a newly computed list, keeping the
 * current entries' UIDs where both lists have an entry. UpdateCurrentFromNeeded compares the
 * counts and takes one of three private paths. Equal counts replace each current entry in place. A
 * longer needed list first appends the extra needed entries, then replaces all of them. A shorter
 * needed list replaces the leading entries, removes the extras' framing beams from the document
 * and trims the list. No exception leaves UpdateCurrentFromNeeded, so a failure partway leaves the
 * list partly updated.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Update
{
    public static class EndSegmentUpdaterUtils
    {
        /// <summary>
        /// The current list is changed in place. A null list throws on Count, which is swallowed
        /// with nothing changed. doc is only used to delete beams when the list shrinks.
        /// </summary>
        public static void UpdateCurrentFromNeeded(List<EndFrameSegment> neededSideSegments, 
                                            List<EndFrameSegment> currentSideSegments, Document doc)
        {
            try
            {
                if (neededSideSegments.Count == currentSideSegments.Count)
                {
                    UpdateEqualCountVerticalSideSegmentGroup(currentSideSegments, neededSideSegments);
                }
                else if(neededSideSegments.Count > currentSideSegments.Count)
                {
                    UpdateUnEqualCountAddVerticalSideSegmentGroup(currentSideSegments, neededSideSegments);
                }
                else if (neededSideSegments.Count < currentSideSegments.Count)
                {
                    UpdateUnEqualCountDeleteVerticalSideSegmentGroup(currentSideSegments, neededSideSegments, doc);
                }
            }
            catch {}
        }
        
        ///<summary>
        /// If equal or less updates the current to match needed, and deletes any extra
        ///</summary>
        private static void UpdateUnEqualCountDeleteVerticalSideSegmentGroup(List<EndFrameSegment> toUpdateSegmentGroup,
            List<EndFrameSegment> updateFromSegmentGroup, Document doc)
        {
            try
            {
                // Replaces only the first updateFrom.Count entries, the ones both lists share.
                UpdateEqualCountOrMoreVerticalSideSegmentGroup(toUpdateSegmentGroup, updateFromSegmentGroup);

                if (toUpdateSegmentGroup != null
                    && updateFromSegmentGroup != null
                    && toUpdateSegmentGroup.Count > 0)
                {
                    // Delete framing members
                    for (int i = updateFromSegmentGroup.Count; i < toUpdateSegmentGroup.Count; i++)
                    {
                        // Extra segments give up their beams before they leave the list: RemoveAll
                        // is called on the first FramingBeams group, and segments without beams
                        // are simply dropped.
                        if (toUpdateSegmentGroup[i].ProfileCurve.HasFramingBeams())
                        {
                            toUpdateSegmentGroup[i].ProfileCurve.FramingBeamsMngr.FramingBeams[0].RemoveAll(doc);
                        }
                    }

                    // remove extra node group to match updateFrom number
                    toUpdateSegmentGroup.RemoveRange(updateFromSegmentGroup.Count,
                        toUpdateSegmentGroup.Count - updateFromSegmentGroup.Count);   
                }
            }
            catch {}
        }
        
        ///<summary>
        /// Updates the current spacings and housesheathing to match the equal or less amount of new spacings
        ///</summary>
        private static void UpdateEqualCountOrMoreVerticalSideSegmentGroup(List<EndFrameSegment> toUpdateSegmentGroup,
            List<EndFrameSegment> updateFromSegmentGroup )
        {
            // Loops over the shorter updateFrom list, so the trailing current entries are left for
            // the caller to delete.
            for (int i = 0; i < updateFromSegmentGroup.Count; i++)
            {
                toUpdateSegmentGroup[i] = updateFromSegmentGroup[i].CloneWithUID(toUpdateSegmentGroup[i]);
            }
        }
        
        ///<summary>
        /// Updates the current and any extras spacings and housesheathing to match the more amount of new spacings
        ///</summary>
        private static void UpdateUnEqualCountAddVerticalSideSegmentGroup(List<EndFrameSegment> toUpdateSegmentGroup,
                                                                    List<EndFrameSegment> updateFromSegmentGroup)
        {
            try
            {
                // only more handled
                if (toUpdateSegmentGroup != null && updateFromSegmentGroup != null)
                {
                    // add any new node groups to match updateFrom number
                    for (int i = toUpdateSegmentGroup.Count; i < updateFromSegmentGroup.Count; i++)
                    {
                        // Extra needed segments are appended as the same objects, not clones; the
                        // full replacement below then calls CloneWithUID on each appended one with
                        // itself as the argument.
                        toUpdateSegmentGroup.Add(updateFromSegmentGroup[i]);
                    }
                }

                // Runs over the now equal-length lists and replaces every entry, the appended ones
                // included.
                UpdateEqualCountOrLessVerticalSideSegmentGroup(toUpdateSegmentGroup, updateFromSegmentGroup);
            }
            catch {}
        }
        
        ///<summary>
        /// Should only be called when the toUpdate and updateFrom lists are the same size
        ///</summary>
        private static void UpdateEqualCountVerticalSideSegmentGroup(List<EndFrameSegment> toUpdateSegmentGroup,
                                                                    List<EndFrameSegment> updateFromSegmentGroup)
        {
            try
            {
                // Repeats the caller's count check, so the per-index loop cannot run past the
                // needed list.
                if (toUpdateSegmentGroup != null
                    && updateFromSegmentGroup != null
                    && toUpdateSegmentGroup.Count == updateFromSegmentGroup.Count)
                {
                    UpdateEqualCountOrLessVerticalSideSegmentGroup(toUpdateSegmentGroup, updateFromSegmentGroup);   
                }
            }
            catch {}
        }
        

        private static void UpdateEqualCountOrLessVerticalSideSegmentGroup(List<EndFrameSegment> toUpdateSegmentGroup,
                                                                   List<EndFrameSegment> updateFromSegmentGroup)
        {
            // Runs over the current list's count, so the needed list must be at least as long;
            // both callers reach this only with equal counts.
            for (int i = 0; i < toUpdateSegmentGroup.Count; i++)
            {
                toUpdateSegmentGroup[i] = updateFromSegmentGroup[i].CloneWithUID(toUpdateSegmentGroup[i]);
            }
        }
    }
}
