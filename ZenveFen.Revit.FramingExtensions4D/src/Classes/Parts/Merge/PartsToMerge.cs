/*
 * Collects groups of part ids to merge, keeps those groups disjoint, and then asks Revit to create
 * one merged part per valid group.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Merge
{
    public class PartsToMerge
    {
        public List<List<ElementId>> Merge
        {
            get => _merge; set
            {
                _merge = value;
            }
        }
        
        /// <summary>
        /// If the ids fall in two different groups, those groups are fused. For example, with {A,B}
        /// and {C,D}, calling MergeParts(B,C) finds {A,B}, absorbs {C,D} and removes it, leaving
        /// {A,B,C,D}. If neither id is grouped, a new pair is added.
        /// </summary>
        public void MergeParts(ElementId p1, ElementId p2)
        {
            var group = _merge.Find((List<ElementId> x) => x.Contains(p1));
            
            if(group == null)
                group = _merge.Find((List<ElementId> x) => x.Contains(p2));
            
            if (group == null)
            {
                var list = new List<ElementId>{p1, p2};
                _merge.Add(list);
            }
            else
            {
                var otherGroup = _merge.Find((List<ElementId> x) => x != group && x.Contains(p2));
                if (otherGroup != null)
                {
                    group.AddRange(otherGroup.Where(id => !group.Contains(id)).ToList());
                    _merge.Remove(otherGroup);
                }
                
                if(!group.Contains(p1))
                    group.Add(p1);
                
                if(!group.Contains(p2))
                    group.Add(p2);
            }
        }

        List<List<ElementId>> _merge = new List<List<ElementId>>();
        
        internal bool IsAlreadyInMerge(ElementId p1)
        {
            return _merge.Any((List<ElementId> x) => x.Contains(p1));
        }

        /// <summary>
        /// Groups that fail ArePartsValidForMerge are skipped. The method returns true if at least
        /// one CreateMergedPart returned non-null. An exception stops the remaining groups but
        /// keeps the result gathered so far.
        /// </summary>
        internal bool MergePartsRevit(Document doc)
        {
            var anyMerge = false;
            
            try
            {
                foreach (var ids in Merge)
                    if (PartUtils.ArePartsValidForMerge(doc, ids))
                        anyMerge = PartUtils.CreateMergedPart(doc, ids) != null || anyMerge;
            }
            catch
            {
            }

            return anyMerge;
        }
    }
}
