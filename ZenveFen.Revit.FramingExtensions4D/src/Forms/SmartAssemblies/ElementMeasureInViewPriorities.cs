/*
 * Holds an ordered list of view positions (Front, Back, Sides), each with a create flag and a join
 * flag. It turns that list into two ranked lists, one for placing dimensions and one for sorting
 * cuts. The legacy constructor seeds the list from VisibilityVM flags. ToSidesPriority and
 * ToCutSortPriority read the three entries and map Front to Top, Back to Bottom and Sides to the
 * four side positions. They merge joined positions into one combined PositionType and emit items
 * in the order of Priorities, so both expect an entry for each of the three positions.
 */
using System.Collections.Generic;
using System.Linq;

using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.WorkshopDrawings.TextNote;
using ZenveFen.Revit.FramingExtensions4D.Forms;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{

    public class ElementMeasureInViewPriorities
    {

        /// <summary>
        /// The order of the entries matters: both conversions walk this list to order their output,
        /// and the IndexOf checks in ToSidesPriority compare positions within it.
        /// </summary>
        public ObservableCollectionWithItemChangeEvent<DimensionSideAndJoinBetweenItem> Priorities { get; set; }



        /// <summary>
        /// Leaves Priorities null. Front, Back and Side then return true, while both conversions
        /// throw until Priorities is assigned.
        /// </summary>
        public ElementMeasureInViewPriorities()
        {
        }

        /// <summary>
        /// Builds the default three-entry list from an older VisibilityVM, and null settings turn
        /// every position on. Every join flag starts off, so no positions are merged until they are
        /// changed.
        /// </summary>
        public ElementMeasureInViewPriorities(VisibilityVM obsoleteSettings)
        {
            var priority = new ObservableCollectionWithItemChangeEvent<DimensionSideAndJoinBetweenItem>();

            bool createFrontDimensions = true;
            bool createSidesDimensions = true;
            bool createBackDimensions = true;
            if (obsoleteSettings != null)
            {
                createFrontDimensions = obsoleteSettings.Front;
                createSidesDimensions = obsoleteSettings.Side;
                createBackDimensions = obsoleteSettings.Back;

            }



            // Sides is added first, so by default the side items lead the output of both
            // conversions, ahead of Top and Bottom.
            priority.Add(new DimensionSideAndJoinBetweenItem()
            {
                CreateDimensions = createSidesDimensions,
                JoinDimensionsBetweenPositions = false,
                Position = DimensionElementsInViewPosition.Sides
            });
            priority.Add(new DimensionSideAndJoinBetweenItem()
            {
                CreateDimensions = createFrontDimensions,
                JoinDimensionsBetweenPositions = false,
                Position = DimensionElementsInViewPosition.Front
            });
            priority.Add(new DimensionSideAndJoinBetweenItem()
            {
                CreateDimensions = createBackDimensions,
                JoinDimensionsBetweenPositions = false,
                Position = DimensionElementsInViewPosition.Back
            });

            Priorities = priority;




        }

        /// <summary>
        /// Produces on/off ranked items for dimension sides. Side positions merge only when
        /// joinSideCutsTogether is true as well as the Sides join and create flags. isLeftRightMode
        /// changes only the order in which the four side items are added, not their numbers.
        /// </summary>
        public List<PriorityItemOnOff<PositionType>> ToSidesPriority(bool joinSideCutsTogether, bool isLeftRightMode = false)
        {
            var priorityItems = new List<PriorityItemOnOff<PositionType>>();


            // Each lookup returns null if its position is absent, and the property reads below
            // would then throw NullReferenceException.
            var frontPosition = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Front);
            var backPosition = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Back);
            var sidePosition = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Sides);


            // Top and Bottom keep their own create flags until a join replaces them with an item
            // that is always on.
            var topPriorityItem = new PriorityItemOnOff<PositionType>(1, PositionType.Top, frontPosition.CreateDimensions);
            var bottomPriorityItem = new PriorityItemOnOff<PositionType>(2, PositionType.Bottom, backPosition.CreateDimensions);


            PriorityItemOnOff<PositionType> sidesPriorityItem = null;


            // All four side items share the Sides create flag, and the numbers 1 to 4 rank them
            // among themselves.
            List<PriorityItemOnOff<PositionType>> leftRightPriorityItems = new List<PriorityItemOnOff<PositionType>>
                    {
                        new PriorityItemOnOff<PositionType>(1,PositionType.Left,sidePosition.CreateDimensions),
                        new PriorityItemOnOff<PositionType>(2,PositionType.Right,sidePosition.CreateDimensions),
                        new PriorityItemOnOff<PositionType>(3,PositionType.LeftEnd,sidePosition.CreateDimensions),
                        new PriorityItemOnOff<PositionType>(4,PositionType.RightEnd,sidePosition.CreateDimensions)
                    };

            if (isLeftRightMode)
            {
                // Uses the same numbers as the default list, but LeftEnd and RightEnd are listed
                // first, so they reach the output ahead of Left and Right.
                leftRightPriorityItems = new List<PriorityItemOnOff<PositionType>>
                    {
                        new PriorityItemOnOff<PositionType>(3,PositionType.LeftEnd,sidePosition.CreateDimensions),
                        new PriorityItemOnOff<PositionType>(4,PositionType.RightEnd,sidePosition.CreateDimensions),
        
                        new PriorityItemOnOff<PositionType>(1,PositionType.Left,sidePosition.CreateDimensions),
                        new PriorityItemOnOff<PositionType>(2,PositionType.Right,sidePosition.CreateDimensions),
                        
                    };
            }



            // Front and Back merge only when both are joined and both create dimensions. The two
            // variables then point to one shared Top|Bottom item.
            if (frontPosition.JoinDimensionsBetweenPositions && frontPosition.CreateDimensions && backPosition.JoinDimensionsBetweenPositions && backPosition.CreateDimensions)
            {
                topPriorityItem = bottomPriorityItem = new PriorityItemOnOff<PositionType>(1, (PositionType.Top | PositionType.Bottom), true);
            }

            if (sidePosition.JoinDimensionsBetweenPositions && sidePosition.CreateDimensions && joinSideCutsTogether)
            {
                // Folds the four side positions into Left|Right|LeftEnd|RightEnd in either mode.
                // FirstOrDefault cannot come back empty here because the list always holds four
                // items.
                var cutsJoin = leftRightPriorityItems.FirstOrDefault().Item;

                foreach (var sidePart in leftRightPriorityItems.Skip(1))
                {
                    cutsJoin = (cutsJoin | sidePart.Item);
                }





                // Joined sides absorb Top and/or Bottom when those are also joined and on.
                // Example: if Front is joined and on but Back is not, Top and the sides share one
                // Top|Left|Right|LeftEnd|RightEnd item while Bottom keeps its own.
                if (frontPosition.JoinDimensionsBetweenPositions && frontPosition.CreateDimensions
                    && backPosition.JoinDimensionsBetweenPositions && backPosition.CreateDimensions)
                {
                    var joinAll = new PriorityItemOnOff<PositionType>(1, PositionType.Top | PositionType.Bottom | cutsJoin, true);
                    sidesPriorityItem = joinAll;
                    bottomPriorityItem = joinAll;
                    topPriorityItem = joinAll;
                }
                else if (frontPosition.JoinDimensionsBetweenPositions && frontPosition.CreateDimensions)
                {
                    if (Priorities.IndexOf(frontPosition) < Priorities.IndexOf(sidePosition))
                    {
                        topPriorityItem = sidesPriorityItem = new PriorityItemOnOff<PositionType>(1, PositionType.Top | cutsJoin, true);
                    }
                    else
                    {
                        topPriorityItem = sidesPriorityItem = new PriorityItemOnOff<PositionType>(1, cutsJoin | PositionType.Top, true);
                    }
                }
                else if (backPosition.JoinDimensionsBetweenPositions && backPosition.CreateDimensions)
                {
                    if (Priorities.IndexOf(backPosition) < Priorities.IndexOf(sidePosition))
                    {
                        bottomPriorityItem = sidesPriorityItem = new PriorityItemOnOff<PositionType>(1, PositionType.Bottom | cutsJoin, true);
                    }
                    else
                    {
                        bottomPriorityItem = sidesPriorityItem = new PriorityItemOnOff<PositionType>(1, cutsJoin | PositionType.Bottom, true);
                    }
                }
                else
                {
                    // Neither Front nor Back qualifies, so only the four sides collapse into one
                    // item.
                    sidesPriorityItem = new PriorityItemOnOff<PositionType>(1, cutsJoin, true);
                }
            }



            // Output order follows Priorities, not the priority numbers. sidesPriorityItem stays
            // null unless the side join ran; in that case the four separate side items are added
            // instead.
            foreach (var item in Priorities)
            {

                switch (item.Position)
                {
                    case DimensionElementsInViewPosition.Front:
                        priorityItems.Add(topPriorityItem);
                        break;
                    case DimensionElementsInViewPosition.Back:
                        priorityItems.Add(bottomPriorityItem);
                        break;
                    case DimensionElementsInViewPosition.Sides:
                        if (sidesPriorityItem != null)
                        {
                            priorityItems.Add(sidesPriorityItem);
                        }
                        else
                        {
                            priorityItems.AddRange(leftRightPriorityItems);
                        }
                        break;
                }
            }

            // A shared item is added once for each position that uses it. Example: with all three
            // positions joined, Sides, Front and Back each add the same all-positions item, so
            // three entries with an equal Item reach DistinctByExt.
            priorityItems = priorityItems.DistinctByExt(x => x.Item).ToList();

            return priorityItems;
        }

        /// <summary>
        /// Builds ranked cut-sorter entries. Each CutSorterConfigItem pairs a position value with a
        /// second PositionType, which in the default entries is the union of the positions ranked
        /// before it.
        /// </summary>
        public List<PriorityItem<CutSorterConfigItem>> ToCutSortPriority(bool isLeftRightMode = false)
        {
            var priority = new List<PriorityItem<CutSorterConfigItem>>();

            var frontPosition = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Front);
            var backPosition = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Back);
            var sidePosition = Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Sides);


            // Top has nothing ranked before it, so its second value is default(PositionType), and
            // Bottom lists Top.
            PriorityItem<CutSorterConfigItem> cutsTopPriority = new PriorityItem<CutSorterConfigItem>(1, new CutSorterConfigItem(PositionType.Top, default(PositionType)));
            PriorityItem<CutSorterConfigItem> cutsBottomPriority = new PriorityItem<CutSorterConfigItem>(2, new CutSorterConfigItem(PositionType.Bottom, PositionType.Top));
            PriorityItem<CutSorterConfigItem> joinedSidesPriority = null;
            // Example: Left (rank 4) carries Top|Bottom|Right because Top, Bottom and Right are
            // ranked 1, 2 and 3, ahead of it.
            var leftRightPriority = new List<PriorityItem<CutSorterConfigItem>>
                    {
                       new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Right,(PositionType.Top | PositionType.Bottom))),
                       new PriorityItem<CutSorterConfigItem>(4, new CutSorterConfigItem(PositionType.Left,(PositionType.Top | PositionType.Bottom | PositionType.Right))),
                       new PriorityItem<CutSorterConfigItem>(5, new CutSorterConfigItem(PositionType.LeftEnd,(PositionType.Top | PositionType.Bottom | PositionType.Right | PositionType.Left))),
                       new PriorityItem<CutSorterConfigItem>(6, new CutSorterConfigItem(PositionType.RightEnd,(PositionType.Top | PositionType.Bottom | PositionType.Right | PositionType.Left | PositionType.LeftEnd)))
                    };


            if (isLeftRightMode)
            {
                // Left-right mode ranks LeftEnd and RightEnd before Right and Left, and the
                // accumulated second values follow that new order.
                leftRightPriority = new List<PriorityItem<CutSorterConfigItem>>
                    {
                       new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.LeftEnd,(PositionType.Top | PositionType.Bottom))),
                       new PriorityItem<CutSorterConfigItem>(4, new CutSorterConfigItem(PositionType.RightEnd,(PositionType.Top | PositionType.Bottom | PositionType.LeftEnd))),
                       new PriorityItem<CutSorterConfigItem>(5, new CutSorterConfigItem(PositionType.Right,(PositionType.Top | PositionType.Bottom | PositionType.LeftEnd | PositionType.RightEnd))),
                       new PriorityItem<CutSorterConfigItem>(6, new CutSorterConfigItem(PositionType.Left,(PositionType.Top | PositionType.Bottom | PositionType.LeftEnd | PositionType.RightEnd | PositionType.Right)))
                    };
            }



            // Unlike ToSidesPriority, the joins here check only JoinDimensionsBetweenPositions and
            // ignore CreateDimensions.
            if (frontPosition.JoinDimensionsBetweenPositions && backPosition.JoinDimensionsBetweenPositions)
            {
                cutsTopPriority = new PriorityItem<CutSorterConfigItem>(1, new CutSorterConfigItem(PositionType.Top | PositionType.Bottom, default(PositionType)));
                cutsBottomPriority = cutsTopPriority;
            }

            if (sidePosition.JoinDimensionsBetweenPositions)
            {
                // Joined sides alone become one item whose second value is Top|Bottom, and Top and
                // Bottom stay separate entries ranked ahead of it.
                joinedSidesPriority = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Left | PositionType.Right | PositionType.LeftEnd | PositionType.RightEnd, PositionType.Top | PositionType.Bottom));

                if (frontPosition.JoinDimensionsBetweenPositions && backPosition.JoinDimensionsBetweenPositions)
                {
                    // When all three positions are joined, one item covers all six positions with
                    // nothing before it, and it stands in for Top, Bottom and Sides.
                    joinedSidesPriority = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Top | PositionType.Bottom | PositionType.Left | PositionType.Right | PositionType.LeftEnd | PositionType.RightEnd, default(PositionType)));
                    cutsTopPriority = cutsBottomPriority = joinedSidesPriority;
                }
                else if (frontPosition.JoinDimensionsBetweenPositions)
                {
                    // When only Front is joined, Top merges with the sides and lists Bottom as its
                    // second value, while Bottom keeps its default entry.
                    joinedSidesPriority = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Top | PositionType.Left | PositionType.Right | PositionType.LeftEnd | PositionType.RightEnd, PositionType.Bottom));


                    if (isLeftRightMode)
                    {
                        joinedSidesPriority = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Top | PositionType.Left | PositionType.Right | PositionType.LeftEnd | PositionType.RightEnd, PositionType.Bottom));
                    }


                    cutsTopPriority = joinedSidesPriority;
                }
                else if (backPosition.JoinDimensionsBetweenPositions)
                {
                    // Mirrors the Front case: Bottom merges with the sides and lists Top as its
                    // second value.
                    joinedSidesPriority = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Bottom | PositionType.Left | PositionType.Right | PositionType.LeftEnd | PositionType.RightEnd, PositionType.Top));
                    if (isLeftRightMode)
                    {
                        joinedSidesPriority = new PriorityItem<CutSorterConfigItem>(3, new CutSorterConfigItem(PositionType.Bottom | PositionType.Left | PositionType.Right | PositionType.LeftEnd | PositionType.RightEnd, PositionType.Top));
                    }
                    cutsBottomPriority = joinedSidesPriority;
                }
            }


            // As in ToSidesPriority, entries are emitted in Priorities order, and a merged item
            // may be added for several positions.
            foreach (var dimensioningType in Priorities)
            {
                switch (dimensioningType.Position)
                {
                    case DimensionElementsInViewPosition.Front:
                        priority.Add(cutsTopPriority);
                        break;
                    case DimensionElementsInViewPosition.Back:
                        priority.Add(cutsBottomPriority);
                        break;
                    case DimensionElementsInViewPosition.Sides:

                        if (joinedSidesPriority != null)
                        {
                            priority.Add(joinedSidesPriority);
                        }
                        else
                        {
                            priority.AddRange(leftRightPriority);
                        }

                        break;
                }
            }

            // Duplicate entries are judged by comparing each Item with
            // CutSorterConfigItemComparer.
            priority = priority.DistinctByExt(x => x.Item, new CutSorterConfigItemComparer()).ToList();

            return priority;
        }



        /// <summary>
        /// Reads the Front create flag. An exception from a null Priorities or a missing Front
        /// entry is swallowed, and true is returned instead.
        /// </summary>
        public bool Front()
        {
            try
            {
                return Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Front).CreateDimensions;
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Works like Front, but reads the Back entry.
        /// </summary>
        public bool Back()
        {
            try
            {
                return Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Back).CreateDimensions;
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Works like Front, but reads the Sides entry.
        /// </summary>
        public bool Side()
        {
            try
            {
                return Priorities.FirstOrDefault(x => x.Position == DimensionElementsInViewPosition.Sides).CreateDimensions;
            }
            catch { }

            return true;

        }











    }
}
