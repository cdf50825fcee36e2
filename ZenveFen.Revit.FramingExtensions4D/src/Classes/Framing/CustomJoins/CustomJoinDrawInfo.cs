/*
 * Keeps the same record of finished join groups as the analysis counterpart, but in 2D
 * System.Windows.Point coordinates with BeamItemOnGrid items. This lets a grid item being drawn
 * start where the last matching group on its side ended. Groups are appended through
 * OnGroupDrawEnd in drawing order, and GetLast reads them newest first.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Info about all custom joins while drawing (only for drawing)
    /// </summary>
    public class CustomJoinDrawInfo
    {
        /// <summary>
        /// List of all groups of custom joins (beam that are logicaly attached as start-end creates group of beam in definition)
        /// </summary>
        public List<CustomJoinItemDrawInfo> Groups {get;set;} = new List<CustomJoinItemDrawInfo>();

        public void OnGroupDrawEnd(System.Windows.Point groupTopLeft, System.Windows.Point groupTopRight,
            BeamItemOnGrid item)
        {
            Groups.Add(new CustomJoinItemDrawInfo(groupTopLeft, groupTopRight, item));
        }


        public System.Windows.Point GetLast(BeamItemOnGrid item, System.Windows.Point defaultPoint, double dimensionInXAxis)
        {
            // Uses the grid item's own Position and GroupAlignType rather than a join definition.
            return GetLast(item.Position, item.GroupAlignType, defaultPoint, dimensionInXAxis);
        }

        /// <summary>
        /// Chooses a corner of the newest group at the same position that is not AttachToNext, by
        /// the same rules as the analysis search, then fits it to the item being drawn. For
        /// positions drawn to the right, X is moved left by the item's width. Y is always taken
        /// from defaultPoint, so only X comes from the group.
        /// </summary>
        public System.Windows.Point GetLast(JoinItemPossition position, JoinItemAllignType alignType,
            System.Windows.Point defaultPoint, double dimensionInXAxis)
        {

            System.Windows.Point ret = defaultPoint;

            if (JoinItemPositionUtils.IsExternalInternalSide(position))
            {
                for (int i = Groups.Count - 1; i >= 0; i--)
                {
                    if (Groups[i].CustomItem.Position == position && 
                        Groups[i].CustomItem.AllignType != JoinItemAllignType.AttachToNext)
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

                            // Point is a struct, so shifting ret here leaves the stored group
                            // corner unchanged. Example: chosen corner (10, 5), width 2 and
                            // default (0, 30) give the result (8, 30).
                            ret.X -= dimensionInXAxis;
                        }

                        ret.Y = defaultPoint.Y;
                        break;
                    }
                }
            }

            return ret;
        }

    }

    public class CustomJoinItemDrawInfo
    {
        public System.Windows.Point GroupTopLeft { get; set; }
        public System.Windows.Point GroupTopRight { get; set; }
        public BeamItemOnGrid CustomItem {get;set;}

        public CustomJoinItemDrawInfo(System.Windows.Point groupTopLeft,
            System.Windows.Point groupTopRight, BeamItemOnGrid customItem)
        {
            GroupTopLeft = groupTopLeft;
            GroupTopRight = groupTopRight;
            CustomItem = customItem;
        }
    }
}
