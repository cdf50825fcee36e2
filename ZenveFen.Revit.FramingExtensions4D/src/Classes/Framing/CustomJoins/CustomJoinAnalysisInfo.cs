/*
 * Collects, in order, the corner points of each finished group of custom join items in model
 * coordinates, so a later item can find where the previous group on its side ended. OnGroupDrawEnd
 * must be called as each group finishes, because GetLast searches only the Groups recorded so far.
 * When nothing matches, GetLast returns the default point it was given.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{

    /// <summary>
    /// Info about all custom joins while analyzing (only for analysis)
    /// </summary>
    public class CustomJoinAnalysisInfo
    {
        /// <summary>
        /// List of all groups of custom joins (beam that are logicaly attached as start-end creates group of beam in definition)
        /// </summary>
        public List<CustomJoinItemAnalysisInfo> Groups { get; set; } = new List<CustomJoinItemAnalysisInfo>();

        public void OnGroupDrawEnd(XYZ groupTopLeft, XYZ groupTopRight,
            CustomJoinItemWithType item)
        {
            Groups.Add(new CustomJoinItemAnalysisInfo(groupTopLeft, groupTopRight, item));
        }


        /// <summary>
        /// Reads the position and alignment from the item's join definition and passes them to the
        /// overload below.
        /// </summary>
        public XYZ GetLast(CustomJoinItemWithType item, XYZ defaultPoint, double dimensionInXAxis)
        {
            return GetLast(item.JoinItemDefinition.Position, 
                item.JoinItemDefinition.AllignType, defaultPoint, dimensionInXAxis);
        }

        /// <summary>
        /// Searches Groups from newest to oldest and stops at the first group with the same
        /// position whose item is not AttachToNext. JoinWithPrevious picks that group's top-left
        /// point and any other type picks its top-right, swapped when the beam is drawn to the
        /// right. Example: with groups [A at P, JoinWithPrevious] then [B at P, AttachToNext], a
        /// call for P with JoinWithPrevious skips B and returns A's top-left, or A's top-right if P
        /// draws to the right.
        /// </summary>
        public XYZ GetLast(JoinItemPossition position, JoinItemAllignType alignType,
            XYZ defaultPoint, double dimensionInXAxis)
        {

            XYZ ret = defaultPoint;

            // Positions that are not on an external or internal side get the default point without
            // any search.
            if (JoinItemPositionUtils.IsExternalInternalSide(position))
            {
                for (int i = Groups.Count - 1; i >= 0; i--)
                {
                    if (Groups[i].CustomItem.JoinItemDefinition.Position == position &&
                        Groups[i].CustomItem.JoinItemDefinition.AllignType != JoinItemAllignType.AttachToNext)
                    {
                        if (alignType == JoinItemAllignType.JoinWithPrevious)
                        {
                            ret = Groups[i].GroupTopLeft;
                        }
                        else
                        {
                            ret = Groups[i].GroupTopRight;
                        }

                        if (JoinItemPositionUtils.BeamDrawDirectionIsToRight(position))
                        {
                            if (alignType == JoinItemAllignType.JoinWithPrevious)
                            {
                                ret = Groups[i].GroupTopRight;
                            }
                            else
                            {
                                ret = Groups[i].GroupTopLeft;
                            }


                        }

                        break;
                    }
                }
            }

            return ret;
        }

    }

    public class CustomJoinItemAnalysisInfo
    {
        public XYZ GroupTopLeft { get; set; }
        public XYZ GroupTopRight { get; set; }
        public CustomJoinItemWithType CustomItem { get; set; }

        public CustomJoinItemAnalysisInfo(XYZ groupTopLeft,
            XYZ groupTopRight, CustomJoinItemWithType customItem)
        {
            GroupTopLeft = groupTopLeft;
            GroupTopRight = groupTopRight;
            CustomItem = customItem;
        }
    }
}
