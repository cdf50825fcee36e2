using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Binds the beams of a segment, in their order, to the members of the custom join that placed
    /// them: the join's entries in order, each repeated by its count. Beams past the last member are
    /// bound to nothing.
    /// </summary>
    public static class CustomJoinToBeamsBinder
    {
        /// <summary>
        /// The member of each beam, by the beam's index in the list.
        /// </summary>
        public static Dictionary<int, ItemInJoinVm> BindBeamsToCustomJoinItems<T>(List<T> beams, CustomConnectionBase connection) where T : Element
        {
            var members = GetMembers(connection);
            var result = new Dictionary<int, ItemInJoinVm>();
            for (int i = 0; i < Math.Min(beams?.Count ?? 0, members.Count); i++)
            {
                result[i] = members[i];
            }
            return result;
        }

        /// <summary>
        /// Each beam in the document (a framing beam's beam and its split pieces) with its framing
        /// beam and member.
        /// </summary>
        public static List<Tuple<FamilyInstance, Tuple<FramingBeam, ItemInJoinVm>>> BindBeamsToCustomJoinItems(List<FramingBeam> framingBeams,
            CustomConnectionBase connection, Document doc)
        {
            var members = GetMembers(connection);
            var result = new List<Tuple<FamilyInstance, Tuple<FramingBeam, ItemInJoinVm>>>();
            for (int i = 0; i < Math.Min(framingBeams?.Count ?? 0, members.Count); i++)
            {
                var framingBeam = framingBeams[i];
                if (framingBeam == null)
                {
                    continue;
                }
                foreach (var beam in framingBeam.GetBeamAndSplittedBeams(doc, true))
                {
                    result.Add(Tuple.Create(beam, Tuple.Create(framingBeam, members[i])));
                }
            }
            return result;
        }

        /// <summary>
        /// One row a member (numbered from 0), with its framing beam and split pieces whose beams
        /// are in the document.
        /// </summary>
        public static List<PlateNumberAndItem<List<FramingBeam>>> BindDataGridRowsToFramingBeams(List<FramingBeam> framingBeams,
            CustomConnectionBase connection, Document doc)
        {
            var members = GetMembers(connection);
            var result = new List<PlateNumberAndItem<List<FramingBeam>>>();
            for (int i = 0; i < Math.Min(framingBeams?.Count ?? 0, members.Count); i++)
            {
                var inDocument = framingBeams[i]?.GetFramingBeamAndSplittedFramingBeams()
                    .Where(x => x.GetBeam(doc) != null).ToList() ?? new List<FramingBeam>();
                result.Add(new PlateNumberAndItem<List<FramingBeam>>(i, inDocument));
            }
            return result;
        }

        private static List<ItemInJoinVm> GetMembers(CustomConnectionBase connection)
        {
            var items = connection?.Definition?.Items;
            if (items == null)
            {
                return new List<ItemInJoinVm>();
            }
            return items.Where(x => x?.JoinItemDefinition != null)
                .SelectMany(x => Enumerable.Repeat(x.JoinItemDefinition, Math.Max(0, x.JoinItemDefinition.Count)))
                .ToList();
        }
    }
}
