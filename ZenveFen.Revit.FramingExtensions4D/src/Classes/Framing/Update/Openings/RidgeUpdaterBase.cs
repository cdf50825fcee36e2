/*
 * Keeps a list of ridge profile nodes in step with a newly computed list and rebuilds the ridge
 * studs for each node it touches. UpdateProfileNodes compares the two counts and picks one of
 * three paths. With equal counts, each needed node is cloned over the current one in place. With
 * more needed nodes, the extras are appended and then the equal-count path runs. With fewer needed
 * nodes, the leading ones are updated and the surplus is deleted from the model and the list.
 * Every updated node goes through UpdateProfileNode, which uses the frame manager and opening
 * boxes captured at construction. Each level catches and discards exceptions, so a failure ends
 * only the step it happens in.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using System.Collections.Generic;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// Ridge updater base class.
    /// </summary>
    public class RidgeUpdaterBase<T> where T : ProfileNode
    {
        /// <summary>
        /// Frame host.
        /// </summary>
        protected FramingHost FrameHost;

        /// <summary>
        /// Frame manager.
        /// </summary>
        protected WallFramingManager FrameManager;

        /// <summary>
        /// The frame.
        /// </summary>
        protected TotalFrame Frame;

        /// <summary>
        /// Opening boxes.
        /// </summary>
        protected List<OrientedXYZBox> OpeningBoxes = new List<OrientedXYZBox>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public RidgeUpdaterBase(WallFramingManager wallFramingMngr, List<OrientedXYZBox> openingBoxes)
        {
            FrameHost = wallFramingMngr.FrameHost;
            FrameManager = wallFramingMngr;
            Frame = wallFramingMngr.Frame;
            // The boxes are copied into this instance's own list, so later changes to the caller's
            // list are not seen here.
            OpeningBoxes.AddRange(openingBoxes);
        }

        /// <summary>
        /// Updates profile nodes.
        /// </summary>
        /// <param name="current"></param>
        /// <param name="needed"></param>
        public void UpdateProfileNodes(List<T> current, List<T> needed)
        {
            try
            {
                // A null needed list changes nothing. An empty one goes to the delete path and
                // removes every current node, because the update loop runs zero times and the
                // delete range starts at index 0.
                if (needed != null && needed.Count > 0)
                {
                    // A null current list throws here, and the outer catch ends the whole update.
                    if (needed.Count == current!.Count)
                    {
                        UpdateEqualCountProfileNodes(current, needed);
                    }
                    else if (needed.Count > current!.Count)
                    {
                        UpdateUnEqualCountAddProfileNodes(current, needed);
                    }
                    else if (needed.Count < current!.Count)
                    {
                        UpdateUnEqualCountDeleteProfileNodes(current, needed);
                    }

                }
                else if (needed != null)
                {
                    UpdateUnEqualCountDeleteProfileNodes(current, needed);
                }
            }
            catch
            {
                // ignore
            }
        }

        private void UpdateUnEqualCountDeleteProfileNodes(List<T> toUpdateSegmentGroup, List<T>? updateFromSegmentGroup)
        {
            try
            {
                // update to needed count
                UpdateEqualCountOrMoreProfileNodes(toUpdateSegmentGroup, updateFromSegmentGroup);

                // delete othe - start
                if (toUpdateSegmentGroup != null && updateFromSegmentGroup != null && toUpdateSegmentGroup.Count > 0)
                {
                    // Example: with 5 current and 3 needed nodes, indexes 0 to 2 were just
                    // updated. Nodes 3 and 4 are deleted from the document, and RemoveRange(3, 2)
                    // drops them from the list, leaving both lists the same length.
                    for (var i = updateFromSegmentGroup.Count; i < toUpdateSegmentGroup.Count; i++)
                    {
                        FrameDeleter.Delete(toUpdateSegmentGroup[i], FrameHost.Document);
                    }

                    toUpdateSegmentGroup
                        .RemoveRange(updateFromSegmentGroup.Count, toUpdateSegmentGroup.Count - updateFromSegmentGroup.Count);
                }
                // delete othe - end
            }
            catch
            {
                // ignore
            }
        }

        private void UpdateEqualCountOrMoreProfileNodes(List<T> toUpdateSegmentGroup, List<T>? updateFromSegmentGroup)
        {
            try
            {
                for (var i = 0; i < updateFromSegmentGroup!.Count; i++)
                {
                    // CloneWithUID is called on the needed node with the current node as its
                    // argument. Its result replaces the current entry before that entry's studs
                    // are rebuilt.
                    toUpdateSegmentGroup[i] = updateFromSegmentGroup[i].CloneWithUID(toUpdateSegmentGroup[i]);
                    UpdateProfileNode(toUpdateSegmentGroup[i]);
                }
            }
            catch
            {
                // ignore
            }
        }

        private void UpdateEqualCountProfileNodes(List<T> toUpdateSegmentGroup, List<T>? updateFromSegmentGroup)
        {
            try
            {
                // Counts are checked again here. When this is called from the add path, they match
                // only after the missing nodes have been appended.
                if (toUpdateSegmentGroup != null && updateFromSegmentGroup != null && toUpdateSegmentGroup.Count == updateFromSegmentGroup.Count)
                {
                    UpdateEqualCountOrLessProfileNodes(toUpdateSegmentGroup, updateFromSegmentGroup);
                }
            }
            catch
            {
                // ignore
            }
        }

        private void UpdateEqualCountOrLessProfileNodes(List<T> toUpdateSegmentGroup, List<T>? updateFromSegmentGroup)
        {
            try
            {
                for (var i = 0; i < toUpdateSegmentGroup.Count; i++)
                {
                    toUpdateSegmentGroup[i] = updateFromSegmentGroup![i].CloneWithUID(toUpdateSegmentGroup[i]);
                    UpdateProfileNode(toUpdateSegmentGroup[i]);
                }
            }
            catch
            {
                // ignore
            }
        }

        private void UpdateUnEqualCountAddProfileNodes(List<T> toUpdateSegmentGroup, List<T>? updateFromSegmentGroup)
        {
            try
            {
                if (toUpdateSegmentGroup != null && updateFromSegmentGroup != null)
                {
                    // Example: with 2 current and 4 needed nodes, needed[2] and needed[3]
                    // themselves are appended. The equal-count pass then clones all four, so those
                    // two entries are cloned with themselves as the argument.
                    for (var i = toUpdateSegmentGroup.Count; i < updateFromSegmentGroup.Count; i++)
                    {
                        toUpdateSegmentGroup.Add(updateFromSegmentGroup[i]);
                    }
                }

                UpdateEqualCountProfileNodes(toUpdateSegmentGroup, updateFromSegmentGroup);
            }
            catch
            {
                // ignore
            }
        }

        private void UpdateProfileNode(T node)
        {
            try
            {
                // Studs are rebuilt only while the FramingUpdater.UPDATE_RIDGE_BEAMS flag is set.
                // Otherwise nodes are replaced in the list and no studs are touched.
                if (FramingUpdater.UPDATE_RIDGE_BEAMS)
                {
                    // BottomProfileNode instances get bottom ridge studs. Every other node is cast
                    // to TopProfileNode and gets top ridge studs. Each goes through a new
                    // RidgeStudUpdater built from the stored manager and opening boxes.
                    if (node is BottomProfileNode)
                    {
                        new RidgeStudUpdater(FrameManager, OpeningBoxes).CreateUpdateBottomRidgeStuds(node.Ridge, node as BottomProfileNode);
                    }
                    else
                    {
                        new RidgeStudUpdater(FrameManager, OpeningBoxes).CreateUpdateTopRidgeStuds(node.Ridge, node as TopProfileNode);
                    }
                }
            }
            catch
            {
                // ignore
            }
        }
    }
}
