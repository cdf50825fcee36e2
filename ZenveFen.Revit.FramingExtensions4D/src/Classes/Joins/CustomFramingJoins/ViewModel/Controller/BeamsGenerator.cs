/*
 * Expands a custom join's items into a flat list of BeamItemOnGrid entries for drawing. Each item
 * yields Count entries that share one fresh group id, and all spacings are scaled so the largest
 * becomes 30. Only the first entry of a group carries the item's spacing and alignment; later
 * entries get zero spacing and JoinItemAllignType.None. Every entry keeps the scaled item spacing
 * as GroupSpacing. Any exception is swallowed and the entries built so far are returned.
 */
using System;
using System.Linq;
 
using ZenveFen.Geometry.BoundaryVectors;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Utilities;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.Controller
{
    public class BeamsGenerator
    {
        /// <summary>
        /// A null or empty collection gives an empty list. inverseRotate90 flips Rotate90 on every
        /// entry through GetRotate90.
        /// </summary>
        internal System.Collections.Generic.List<BeamItemOnGrid> Generate(ObservableCollectionEx<ItemInJoinVm> customJoin, bool inverseRotate90 = false)
        {
            System.Collections.Generic.List<BeamItemOnGrid> result = new System.Collections.Generic.List<BeamItemOnGrid>();
            try
            {
                if (customJoin != null && customJoin.Any())
                {
                    double widthInMm = 1;
                    double maxInMillimeters = customJoin.Max(x => x.Spacing);
                    double minInMillimeters = customJoin.Min(x => x.Spacing);
                    if (!DoubleUtilities.IsDoublesEqual(maxInMillimeters, 0))
                    {
                        // This is the scale factor that maps the largest spacing to 30. For
                        // example, spacings 10 and 60 give 30 / 60 = 0.5, so they are drawn as 5
                        // and 30. When the maximum equals zero within DoubleUtilities' tolerance,
                        // the factor stays 1, which avoids a division by zero.
                        widthInMm = 30 / maxInMillimeters;
                    }
                    foreach (ItemInJoinVm beam in customJoin)
                    {
                        string uidForGroup = Guid.NewGuid().ToString();
                        // An item with Count 0 or less adds no entries, though it still takes a
                        // group id.
                        for (int i = 0; i < beam.Count; i++)
                        {
                            double spacing = 0;
                            JoinItemAllignType allignType = JoinItemAllignType.None;

                            if (i == 0)
                            {
                                spacing = beam.Spacing;
                                allignType = beam.AllignType;
                            }


                            result.Add(new BeamItemOnGrid()
                            {

                                Poly = PolygonGenerator.GenrateStandartPolygon(beam.IsSelectedInUI),
                                Width = 50,
                                Height = 200,
                                Rotate90 = GetRotate90(beam, inverseRotate90),
                                Rotate180 = beam.Rotate180,
                                Position = beam.Position,
                                Spacing = (spacing * widthInMm),
                                GroupSpacing = beam.Spacing * widthInMm,
                                GroupUid = uidForGroup,
                                RotatedPosition = beam.RotatedPosition,
                                AllignType = allignType,
                                IndexInGroup = i,
                                TotalCountInGroup = beam.Count,
                            });
                        }
                    }
                }
            }
            catch { }
            return result;
        }

        private static bool GetRotate90(ItemInJoinVm item, bool inverseRotate90)
        {
            if (inverseRotate90)
            {
                return !item.Rotate90;
            }
            else
            {
                return item.Rotate90;
            }
        }
    }
}
