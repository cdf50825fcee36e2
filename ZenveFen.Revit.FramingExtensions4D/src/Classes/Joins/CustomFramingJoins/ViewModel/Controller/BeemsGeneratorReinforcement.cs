/*
 * Builds the same per-entry drawing list as BeamsGenerator from a whole CustomJoinVm, but without
 * the Rotate90 inversion option. When the join is shown for wall reinforcement, each entry is
 * drawn as a red 40 by 40 circle with a 20 margin instead of a polygon. In that mode, two-entry
 * groups have their RotatedPosition rewritten: a None or Internal pair becomes External then
 * Internal, and a Center pair collapses into one entry. Spacings are scaled so the largest is 30,
 * and only the first entry of a group keeps the item's spacing and alignment. Exceptions are
 * swallowed, returning whatever was built.
 */
using System;
using System.Windows.Shapes;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Utilities;
using ZenveFen.Geometry.BoundaryVectors;
using System.Windows.Media;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.Controller
{
    public class BeemsGeneratorReinforcement
    {
        /// <summary>
        /// join must not be null, because its Items are read before the try block, so a null join
        /// throws to the caller. Null or empty Items give an empty list.
        /// </summary>
        internal List<BeamItemOnGrid> Generate(CustomJoinVm join)
        {
            ObservableCollectionEx<ItemInJoinVm> beams = join.Items;
            List<BeamItemOnGrid> result = new List<BeamItemOnGrid>();
            try
            {
                if (beams != null && beams.Any())
                {
                    double widthInMm = 1;
                    double maxInMillimeters = beams.Max(x => x.Spacing);
                    double minInMillimeters = beams.Min(x => x.Spacing);
                    if (!DoubleUtilities.IsDoublesEqual(maxInMillimeters, 0))
                    {
                        // This uses the same scaling as BeamsGenerator. With spacings 20 and 40
                        // the factor is 30 / 40 = 0.75, so they are drawn as 15 and 30. A zero
                        // maximum leaves the factor at 1.
                        widthInMm = 30 / maxInMillimeters;
                    }
                    foreach (ItemInJoinVm beam in beams)
                    {
                        // One GUID per item ties its Count entries together as a group.
                        string uidForGroup = Guid.NewGuid().ToString();
                        for (int i = 0; i < beam.Count; i++)
                        {
                            double spacing = 0;
                            JoinItemAllignType allignType = JoinItemAllignType.None;
                            if (i == 0)
                            {
                                spacing = beam.Spacing;
                                allignType = beam.AllignType;
                            }
                            // The join-level flag decides the drawing style for every item.
                            // Entries get width 50 and height 200 in both branches.
                            if (join.IsWallReinforcementEnviroment)
                            {
                                BeamItemOnGrid beamItemOnGrid = new BeamItemOnGrid()
                                {
                                    Round = new Ellipse()
                                    {
                                        Width = 40,
                                        Height = 40,
                                        Fill = Brushes.Red,
                                        Margin = new System.Windows.Thickness()
                                        {
                                            Left = 20,
                                            Bottom = 20,
                                            Right = 20,
                                            Top = 20
                                        }
                                    },
                                    Width = 50,
                                    Height = 200,
                                    Rotate90 = beam.Rotate90,
                                    Rotate180 = beam.Rotate180,
                                    Spacing = (spacing * widthInMm),
                                    GroupSpacing = beam.Spacing * widthInMm,
                                    GroupUid = uidForGroup,
                                    Position = beam.Position,
                                    RotatedPosition = beam.RotatedPosition,
                                    AllignType = allignType,
                                    IndexInGroup = i,
                                    TotalCountInGroup = beam.Count,
                                };
                                // A pair whose item position is None or Internal is split across
                                // both sides: entry 0 becomes External and entry 1 becomes
                                // Internal. The continue then skips the Center handling below for
                                // that entry. For example, Count 2 with None yields External, then
                                // Internal.
                                if (beamItemOnGrid.TotalCountInGroup == 2)
                                {
                                    if (beamItemOnGrid.RotatedPosition == JoinItemRotatedPositionType.None ||
                                        beamItemOnGrid.RotatedPosition == JoinItemRotatedPositionType.Internal)
                                    {
                                        if (i == 0)
                                        {
                                            beamItemOnGrid.RotatedPosition = JoinItemRotatedPositionType.External;
                                        }
                                        else
                                        {

                                            beamItemOnGrid.RotatedPosition = JoinItemRotatedPositionType.Internal;
                                        }
                                        result.Add(beamItemOnGrid);
                                        continue;
                                    }
                                }

                                // center случай когда два элемента по бокам
                                if (beamItemOnGrid.TotalCountInGroup == 2 && beamItemOnGrid.RotatedPosition == JoinItemRotatedPositionType.Center)
                                {
                                    // For a Center pair only entry 0 is kept, and its
                                    // TotalCountInGroup is set to 1, so the drawing shows one
                                    // circle; entry 1 is dropped.
                                    if (i == 0)
                                    {
                                        beamItemOnGrid.TotalCountInGroup = 1;
                                        result.Add(beamItemOnGrid);
                                    }
                                }
                                else
                                {
                                    // Other cases, such as an External pair or any count other
                                    // than 2, keep every entry unchanged.
                                    result.Add(beamItemOnGrid);
                                }



                            }
                            else
                            {
                                // Outside wall reinforcement, entries use the standard polygon
                                // built from IsSelectedInUI and keep Rotate90 as stored.
                                result.Add(new BeamItemOnGrid()
                                {
                                    Poly = PolygonGenerator.GenrateStandartPolygon(beam.IsSelectedInUI),
                                    Width = 50,
                                    Height = 200,
                                    Rotate90 = beam.Rotate90,
                                    Rotate180 = beam.Rotate180,
                                    Spacing = (spacing * widthInMm),
                                    GroupSpacing = beam.Spacing * widthInMm,
                                    GroupUid = uidForGroup,
                                    Position = beam.Position,
                                    RotatedPosition = beam.RotatedPosition,
                                    AllignType = allignType,
                                    IndexInGroup = i,
                                    TotalCountInGroup = beam.Count,
                                });
                            }
                        }
                    }
                }
            }
            catch { }
            return result;
        }
    }
}
