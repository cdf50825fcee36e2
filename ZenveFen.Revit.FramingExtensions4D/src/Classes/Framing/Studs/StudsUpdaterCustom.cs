/*
 * Updates a frame's existing vertical stud groups in place from a freshly calculated left and
 * right stud layout. UpdateStuds matches each existing group to the calculated group on the same
 * side and compares their counts. Depending on the result, it replaces segments one to one,
 * appends new segments that each start with an empty framing beam, or replaces the leading
 * segments and removes the beams and entries beyond the calculated count. Every replaced segment
 * is passed to the wrapped StudCustomUpdater. Exceptions are swallowed at each level, so a failure
 * can leave a group partly updated.
 */
using System;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public class StudsUpdaterCustom : StudCreatorUpdaterBase, IStudsUpdater
    {
        private readonly TotalFrame _frame;
        
        /// <summary>
        /// Created once in the constructor with this instance; every replaced segment goes through
        /// its UpdateVertical.
        /// </summary>
        private readonly StudCustomUpdater _wrappedUpdater;

        public StudsUpdaterCustom(WallFramingManager frameManager, FrameBoxes frameBoxes, CustomConnectionBase block) : base(frameManager, frameBoxes)
        {
            _frame = _frameManager.Frame;
            _wrappedUpdater = new StudCustomUpdater(this, frameManager, block);
        }

        public StudCustomUpdater GetWrappedUpdater()
        {
            return _wrappedUpdater;
        }
        
        public void UpdateStuds()
        {

            try
            {
                var studsCalculator = StudsCalculatorFactory.Create(_frameManager);
                
                // Left and right groups come from a new calculation for the current manager, made
                // once per call before any group is touched.
                studsCalculator.GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftStuds, out VerticalFrameSegmentGroup rightStuds);
                
                 
                foreach (var verticalSegmentGroup in _frame.VerticalSegmentGroups)
                {
                    if(verticalSegmentGroup == null) continue;
                    
                    
                    
                    VerticalFrameSegmentGroup updateFromSegmentGroup = null;
                    
                    
                    // Groups on any side other than Left or Right keep updateFromSegmentGroup null
                    // and are left unchanged.
                    switch (verticalSegmentGroup.Side)
                    {
                        case Frame.FrameSide.Left:
                            updateFromSegmentGroup = leftStuds;
                            break;
                        case Frame.FrameSide.Right:
                            updateFromSegmentGroup = rightStuds;
                            break;
                    }
                    
                    // For example, 3 calculated against 5 existing takes the delete branch, and 4
                    // calculated against 2 existing takes the add branch.
                    if (updateFromSegmentGroup != null && updateFromSegmentGroup.Segments.Count > 0)
                         
                    {
                        if (updateFromSegmentGroup.Segments.Count == verticalSegmentGroup.Segments.Count)
                        {
                            UpdateEqualCountVerticalSegmentGroup(verticalSegmentGroup, updateFromSegmentGroup);
                        }
                        else if (updateFromSegmentGroup.Segments.Count > verticalSegmentGroup.Segments.Count)
                        {
                            UpdateUnEqualCountAddVerticalSegmentGroup(verticalSegmentGroup, updateFromSegmentGroup);
                        }
                        else if (updateFromSegmentGroup.Segments.Count < verticalSegmentGroup.Segments.Count)
                        {
                            UpdateUnEqualCountDeleteVerticalSegmentGroup(verticalSegmentGroup,updateFromSegmentGroup);
                        }
                    }
                    else if (updateFromSegmentGroup != null)
                    {
                        // A calculated group with no segments empties the matching existing group:
                        // all of its beams are removed and every segment is dropped.
                        UpdateUnEqualCountDeleteVerticalSegmentGroup(verticalSegmentGroup,updateFromSegmentGroup);
                    }
                }
                
                
            }
            catch
            {
                // ignored
            }
             
        }

        private void UpdateEqualCountVerticalSegmentGroup(VerticalFrameSegmentGroup toUpdateSegmentGroup, VerticalFrameSegmentGroup updateFromSegmentGroup)
        {
            try
            {
                // The counts are checked again here, so a call with mismatched counts does
                // nothing.
                if (toUpdateSegmentGroup?.Segments != null && updateFromSegmentGroup?.Segments != null  && toUpdateSegmentGroup.Segments.Count == updateFromSegmentGroup.Segments.Count)
                {

                    UpdateEqualCountOrLessVerticalSegmentGroup(toUpdateSegmentGroup,  updateFromSegmentGroup);
                }
            }
            catch
            {
                // ignored
            }
        }
        
       /// <summary>
       /// Loops over the existing count, so the calculated group needs at least that many segments.
       /// Each existing segment is replaced by CloneWithUID of the calculated one, given the
       /// existing segment, and then passed to the wrapped updater.
       /// </summary>
       private void UpdateEqualCountOrLessVerticalSegmentGroup(VerticalFrameSegmentGroup toUpdateSegmentGroup, VerticalFrameSegmentGroup updateFromSegmentGroup)
        {
            
            for (int i = 0; i < toUpdateSegmentGroup.Segments.Count; i++)
            {
                
                toUpdateSegmentGroup.Segments[i] = updateFromSegmentGroup.Segments[i].CloneWithUID(toUpdateSegmentGroup.Segments[i]);
                _wrappedUpdater.UpdateVertical(toUpdateSegmentGroup.Segments[i]);
                
                
            }
        }

        /// <summary>
        /// Loops over the calculated count instead, so the existing group must hold at least that
        /// many segments; entries past that count are not touched here.
        /// </summary>
        private void UpdateEqualCountOrMoreVerticalSegmentGroup(VerticalFrameSegmentGroup toUpdateSegmentGroup, VerticalFrameSegmentGroup updateFromSegmentGroup)
        {
            
            for (int i = 0; i < updateFromSegmentGroup.Segments.Count; i++)
            {
                
                toUpdateSegmentGroup.Segments[i] = updateFromSegmentGroup.Segments[i].CloneWithUID(toUpdateSegmentGroup.Segments[i]);
                _wrappedUpdater.UpdateVertical(toUpdateSegmentGroup.Segments[i]);
                
                
            }
        }
        
        private void UpdateUnEqualCountAddVerticalSegmentGroup(VerticalFrameSegmentGroup toUpdateSegmentGroup, VerticalFrameSegmentGroup updateFromSegmentGroup)
        {
            try
            {
                if (toUpdateSegmentGroup?.Segments != null && updateFromSegmentGroup?.Segments != null)
                {
                    // Example: with 2 existing and 4 calculated, this creates segments at indices
                    // 2 and 3 from the calculated curves on the existing group's side, each with
                    // one empty framing beam; the call below then replaces all four.
                    for (int i = toUpdateSegmentGroup.Segments.Count; i < updateFromSegmentGroup.Segments.Count; i++)
                    {
                        var segment = new VerticalFrameSegment(updateFromSegmentGroup.Segments[i].ProfileCurve.GetCurve(), i,
                            toUpdateSegmentGroup.Side)
                        {
                            ProfileCurve =
                            {
                                FramingBeamsMngr =
                                    {
                                        FramingBeams = new System.Collections.Generic.List<FramingBeam>()
                                    }
                            }
                        };
                        segment.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(_doc);
                        toUpdateSegmentGroup.Segments.Add(segment);
                        
                    }
                }
                UpdateEqualCountOrLessVerticalSegmentGroup(toUpdateSegmentGroup, updateFromSegmentGroup);

            }
            catch
            {
                // ignored
            }
        }
        
        private void UpdateUnEqualCountDeleteVerticalSegmentGroup(VerticalFrameSegmentGroup toUpdateSegmentGroup, VerticalFrameSegmentGroup updateFromSegmentGroup)
        {
            try
            {
                
                UpdateEqualCountOrMoreVerticalSegmentGroup(toUpdateSegmentGroup, updateFromSegmentGroup);
                if (toUpdateSegmentGroup?.Segments != null && toUpdateSegmentGroup.Segments.Count > 0)
                {

                    
                    
                    if (updateFromSegmentGroup?.Segments != null)
                    {

                        // Example: with 5 existing and 3 calculated, indices 0 to 2 were already
                        // replaced, the beams of indices 3 and 4 are removed from the document,
                        // and RemoveRange(3, 2) drops both from the list.
                        for (int i = updateFromSegmentGroup.Segments.Count; i < toUpdateSegmentGroup.Segments.Count; i++)
                        {
                            if (toUpdateSegmentGroup.Segments[i].ProfileCurve.HasFramingBeams())
                            {
                                toUpdateSegmentGroup.Segments[i].ProfileCurve.RemoveAllBeams(_doc);
                            }
                            
                        }
                        toUpdateSegmentGroup.Segments.RemoveRange(updateFromSegmentGroup.Segments.Count, toUpdateSegmentGroup.Segments.Count - updateFromSegmentGroup.Segments.Count);
                    }

                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
