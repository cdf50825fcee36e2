/*
 * Converts an opening's obsolete, enumerated header layouts into custom join connections. Migrate
 * handles the opening header and the top support header through fresh instances. For joined
 * openings it then recurses into each single opening and converts every shared segment in the
 * header and top support pools. Each conversion first loads the matching layered types into
 * _headerLayeredTypes through Init. GetCustomFromObsoleteManual then turns the obsolete type's X
 * and Y counts into an ordered list of rotated and non-rotated join items, and only after that are
 * the header and its settings switched to CustomHeaderType. Headers already custom are skipped,
 * and the migration steps swallow their own failures.
 */
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening
{
    /// <summary>
    /// State is kept in _headerLayeredTypes between Init and GetCustomFromObsoleteManual, so on any
    /// instance Init must run before each conversion.
    /// </summary>
    public class MigrateHeaderToCustom
    {
        /// <summary>
        /// Leaves _headerLayeredTypes null, so GetCustomFromObsoleteManual throws
        /// NullReferenceException unless one of the migrate methods calls Init first.
        /// </summary>
        public MigrateHeaderToCustom() { }

        /// <summary>
        /// Preloads the layered types so that GetCustomFromObsoleteManual can be called directly,
        /// without going through a migrate method.
        /// </summary>
        public MigrateHeaderToCustom(LayeredTypes<SerializedTypeByDepth> headerLayeredTypes)
        {
            Init(headerLayeredTypes);
        }

        private void Init(LayeredTypes<SerializedTypeByDepth> headerLayeredTypes)
        {
            _headerLayeredTypes = headerLayeredTypes;
        }
        public void Migrate(FrameOpening fOpening)
        {
            try
            {
                // A fresh instance per header keeps the types loaded for this header out of this
                // instance's field. The empty catch lets the top support header and the joined
                // segments still run after a failure here.
                var c = new MigrateHeaderToCustom();
                c.MigrateHeader(fOpening.OpeningHeader, fOpening);

            }
            catch
            {
            }
            try
            {
                var c = new MigrateHeaderToCustom();

                c.MigrateTopSupportHeader(fOpening.TopSupportHeader, fOpening);
            }
            catch
            {
            }

            try
            {
                // For a joined opening, each single opening is migrated through this same method
                // first, and then the shared segments held by the joined pools.
                if (fOpening.IsJoinedOpening())
                {
                    foreach (FrameOpening item in fOpening.GetSingleFrameOpenings(false))
                    {
                        // The recursion converts each member opening's own header and top support
                        // header, and also walks into its joined pools if it is itself joined.
                        Migrate(item);
                    }

                    try
                    {
                        // Both pool loops share one try, so an exception while converting the
                        // header segments also skips the top support segments.
                        foreach (var sharedSegmentAndHeader in fOpening.JoinedOpening.HeaderPool.SharedSegments)
                        {
                            MigrateJoined(sharedSegmentAndHeader);
                        }

                        // The null-conditional chain hands null to the check when the joined
                        // opening or its top support pool is missing.
                        if (!CollectionUtils.IsNullOrEmptyIList(
                                fOpening.JoinedOpening?.TopSupportPool?.SharedSegments))
                        {

                            foreach (var sharedSegmentAndHeader in fOpening.JoinedOpening.TopSupportPool.SharedSegments)
                            {
                                MigrateJoined(sharedSegmentAndHeader);
                            }
                        }
                    }
                    catch
                    {
                    }
                }

            }
            catch
            {
            }

        }

        /// <summary>
        /// Converts one shared segment in place, using the layered types stored in the segment's
        /// own header settings rather than the opening's.
        /// </summary>
        private void MigrateJoined(SharedSegmentAndHeaderSimple joinedHeader)
        {
            try
            {
                // Already-custom segments return before Init, so their settings are left
                // untouched.
                if (joinedHeader.IsCustom())
                {
                    return;
                }
                // The connection is built and stored before the types switch, so if the build
                // throws, the segment keeps its obsolete header type.
                Init(joinedHeader.HeaderSettings.HeaderLayeredTypes);
                joinedHeader.HeaderSettings.CustomConnection = GetCustomFromObsoleteManual(joinedHeader.Header.HeaderType);

                // Both the header and its settings are switched, so the two agree on
                // CustomHeaderType.
                joinedHeader.Header.HeaderType = OpeningHeaderType.CustomHeaderType;
                joinedHeader.HeaderSettings.HeaderType = OpeningHeaderType.CustomHeaderType;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the connection from OpeningSettings.HeaderTypes and stores it in
        /// CustommHeaderType. The obsolete type is read before it is overwritten, because the
        /// counts, sides and configuration name all derive from it.
        /// </summary>
        public void MigrateHeader(OpeningHeader header, FrameOpening fOpening)
        {
            try
            {
                if (header.HeaderType.IsCustomHeader())
                {
                    return;
                }

                Init(fOpening.OpeningSettings.HeaderTypes);
                fOpening.OpeningSettings.CustommHeaderType = GetCustomFromObsoleteManual(header.HeaderType);

                //set header
                header.HeaderType = OpeningHeaderType.CustomHeaderType;
                fOpening.OpeningSettings.HeaderType = OpeningHeaderType.CustomHeaderType;
            }
            catch
            {

            }

        }

        /// <summary>
        /// Follows the same steps as MigrateHeader, but reads TopSupportHeaderTypes and writes the
        /// top support fields of the opening settings.
        /// </summary>
        public void MigrateTopSupportHeader(OpeningHeader header, FrameOpening fOpening)
        {
            try
            {

                if (header.HeaderType.IsCustomHeader())
                {
                    return;
                }

                Init(fOpening.OpeningSettings.TopSupportHeaderTypes);
                fOpening.OpeningSettings.CustommTopSupportHeaderType = GetCustomFromObsoleteManual(header.HeaderType);

                //set header
                header.HeaderType = OpeningHeaderType.CustomHeaderType;
                fOpening.OpeningSettings.TopSupportHeaderType = OpeningHeaderType.CustomHeaderType;
            }
            catch
            {
            }
        }


        /// <summary>
        /// Set only through Init. GetCustomFromObsoleteManual reads its first three Types and the
        /// rotations from GetRotate(1), GetRotate(2) and GetRotate(3).
        /// </summary>
        private LayeredTypes<SerializedTypeByDepth> _headerLayeredTypes;
        /// <summary>
        /// Items are appended in a fixed order: first X group (rotated), first Y group, second X
        /// group, second Y group. A failed conversion passes its error on to the caller, so no
        /// partial connection is returned. Types must hold at least three entries; fewer throws.
        /// </summary>
        public CustomConnectionBase GetCustomFromObsoleteManual(OpeningHeaderType obsoleteHeaderType)
        {
            var customHeader = new CustomConnectionBase();
            customHeader.Definition.ConfigurationName = obsoleteHeaderType.GetDescription();

            // The three types are read up front. firstObsoleteType is then reassigned below to
            // pick which type leads the first Y group.
            var firstObsoleteType = _headerLayeredTypes.Types[0];
            var secondObsoleteType = _headerLayeredTypes.Types[1];
            var thirdObsoleteType = _headerLayeredTypes.Types[2];
            var countInXDirectionFirst = obsoleteHeaderType.GetCountAndSindeInXDirectionFirst(out var sideInXDirectionFirst);
            // A count of zero skips the first X group entirely, and firstObsoleteType stays as
            // Types[0].
            if (countInXDirectionFirst > 0)
            {
                List<CustomJoinItemWithType> xDirectionFirst = ConvertRotated(countInXDirectionFirst, sideInXDirectionFirst,
                    new SerializedTypeAndRotate(firstObsoleteType, _headerLayeredTypes.GetRotate(2)), 
                    new SerializedTypeAndRotate(secondObsoleteType,_headerLayeredTypes.GetRotate(2)));
                // Once an X group exists, the first Y group leads with the second type instead.
                // With Types A, B, C and a Y count of three, the Y items become B, B, C.
                firstObsoleteType = secondObsoleteType;
                

                customHeader.Definition.Items.AddRange(xDirectionFirst);
            }

            // For L1Y3XS1Y3ZSpecial the first Y group leads with the third type, overriding the
            // switch above. A Y count of three then gives C, B, C.
            if (obsoleteHeaderType == OpeningHeaderType.L1Y3XS1Y3ZSpecial)
            {
                firstObsoleteType = thirdObsoleteType;
            }
            var countInYDirectionFirst = obsoleteHeaderType.GetCountInYDirectionFirst();
            // The leading Y item takes GetRotate(1), the second GetRotate(2) and later ones
            // GetRotate(3). For L0Y0X0Y1Z a trailing zero-count item of the leading type is added
            // as well.
            List<CustomJoinItemWithType> yDirectionFirst = ConvertNonRotated(countInYDirectionFirst, 
                new SerializedTypeAndRotate(firstObsoleteType, _headerLayeredTypes.GetRotate(1)), 
                new SerializedTypeAndRotate(secondObsoleteType, _headerLayeredTypes.GetRotate(2)), 
                new SerializedTypeAndRotate(thirdObsoleteType, _headerLayeredTypes.GetRotate(3)), obsoleteHeaderType == OpeningHeaderType.L0Y0X0Y1Z);
            // Restores the first type before the second X group is built.
            if (obsoleteHeaderType == OpeningHeaderType.L1Y3XS1Y3ZSpecial)
            {
                firstObsoleteType = _headerLayeredTypes.Types[0];
            }


            customHeader.Definition.Items.AddRange(yDirectionFirst);

            var countInXDirectionSecond = obsoleteHeaderType.GetCountAndSindeInXDirectionSecond(out var sideInXDirectionSecond);
            // The items in the second X group take Types[1] as their type, rotated by
            // GetRotate(2).
            List<CustomJoinItemWithType> xDirectionSecond = ConvertRotated(countInXDirectionSecond, sideInXDirectionSecond,
                new SerializedTypeAndRotate(secondObsoleteType, _headerLayeredTypes.GetRotate(2)),
                new SerializedTypeAndRotate(firstObsoleteType, _headerLayeredTypes.GetRotate(2)));

            customHeader.Definition.Items.AddRange(xDirectionSecond);




            var countInYDirectionSecond = obsoleteHeaderType.GetCountInYDirectionSecond();
            // Every item in the second Y group uses the third type with GetRotate(3), so its
            // position in the group does not change its type.
            List<CustomJoinItemWithType> yDirectionSec = ConvertNonRotated(countInYDirectionSecond,
                new SerializedTypeAndRotate(thirdObsoleteType, _headerLayeredTypes.GetRotate(3)),
                new SerializedTypeAndRotate(thirdObsoleteType, _headerLayeredTypes.GetRotate(3)),
                new SerializedTypeAndRotate(thirdObsoleteType, _headerLayeredTypes.GetRotate(3)),
                false);

            customHeader.Definition.Items.AddRange(yDirectionSec);
            return customHeader;




        }

        /// <summary>
        /// Returns an empty list for a count of zero or less, and also for any side not handled
        /// below. Left and Right make one item that carries the whole count, while Center and Sided
        /// make one count-one item per stud.
        /// </summary>
        private static List<CustomJoinItemWithType> ConvertRotated(int countInXDirectionFirst, FrameSide side,
            SerializedTypeAndRotate type, SerializedTypeAndRotate specialType)
        {
            var list = new List<CustomJoinItemWithType>();
            if (countInXDirectionFirst > 0)
            {
                switch (side)
                {
                    case FrameSide.Left:
                        {
                            var item = CreateRotated(type);
                            item.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                            item.JoinItemDefinition.Count = countInXDirectionFirst;
                            list.Add(item);
                        }
                        break;

                    case FrameSide.Right:
                        {
                            var item = CreateRotated(type);
                            item.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                            // For Right, the flip comes from IsSteelTool and replaces the
                            // Rotate180 that CreateRotated copied from the type.
                            item.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                            item.JoinItemDefinition.Count = countInXDirectionFirst;
                            list.Add(item);
                        }
                        break;

                    case FrameSide.Center:
                        // Example: a count of 3 gives CenterInternal, CenterExternal,
                        // CenterExternal. The later items join with the previous one, and the
                        // first is flipped for the steel tool only when there are at least two.
                        for (int i = 0; i < countInXDirectionFirst; i++)
                        {
                            if (i == 0)
                            {
                                var item = CreateRotated(type);
                                item.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.CenterInternal;
                                item.JoinItemDefinition.Count = 1;
                                if (countInXDirectionFirst > 1)
                                {
                                    item.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                                }
                                list.Add(item);
                            }
                            else
                            {
                                var item = CreateRotated(type);
                                item.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.CenterExternal;
                                item.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                                item.JoinItemDefinition.Count = 1;
                                list.Add(item);
                            }
                        }
                        break;
                    case FrameSide.Sided:


                        // Example: a count of 4 gives Internal, External, Center, Center. Every
                        // item after the first joins with the previous one, and the second takes
                        // its flip from IsSteelTool.
                        for (int i = 0; i < countInXDirectionFirst; i++)
                        {
                            if (i == 0)
                            {
                                var item = CreateRotated(type);
                                item.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Internal;
                                item.JoinItemDefinition.Count = 1;
                                list.Add(item);
                            }
                            else if (i == 1)
                            {
                                var item = CreateRotated(type);
                                item.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                                item.JoinItemDefinition.Rotate180 = GLOBAL_STATE.IsSteelTool();
                                item.JoinItemDefinition.Count = 1;
                                item.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                                list.Add(item);
                            }
                            else
                            {
                                var item = CreateRotated(type);
                                item.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.Center;
                                item.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                                item.JoinItemDefinition.Count = 1;
                                list.Add(item);
                            }


                        }
                        break;
                }
            }

            return list;
        }

        /// <summary>
        /// Makes one count-one item per stud, using fs1 for the first, fs2 for the second and fs3
        /// for every later one. A count of 4 gives fs1, fs2, fs3, fs3, and a count of zero or less
        /// adds none.
        /// </summary>
        private static List<CustomJoinItemWithType> ConvertNonRotated(int countInYDirection, SerializedTypeAndRotate fs1, SerializedTypeAndRotate fs2, SerializedTypeAndRotate fs3, bool isEmpty)
        {
            var list = new List<CustomJoinItemWithType>();
            if (countInYDirection > 0)
            {
                for (int i = 0; i < countInYDirection; i++)
                {
                    var item = CreateStandart();
                    item.JoinItemDefinition.Count = 1;
                    if (i == 0)
                    {
                        item.TypeDefinition = fs1.Type;
                        item.JoinItemDefinition.Rotate180 = fs1.Rotate180;
                    }
                    else if (i == 1)
                    {
                        item.TypeDefinition = fs2.Type;
                        item.JoinItemDefinition.Rotate180 = fs2.Rotate180;
                    }
                    else
                    {
                        item.TypeDefinition = fs3.Type;
                        item.JoinItemDefinition.Rotate180 = fs3.Rotate180;
                    }
                    list.Add(item);
                }
            }

            // The zero-count placeholder goes after the counted items and is added even when none
            // were added.
            if (isEmpty)
            {
                var item = CreateStandart();
                item.JoinItemDefinition.Count = 0;
                item.TypeDefinition = fs1.Type;
                item.JoinItemDefinition.Rotate180 = fs1.Rotate180;
                list.Add(item);
            }
            return list;
        }



        /// <summary>
        /// Sets Rotate90 and takes both the type and its flip from the pair. The callers set
        /// RotatedPosition and Count afterwards.
        /// </summary>
        private static CustomJoinItemWithType CreateRotated(SerializedTypeAndRotate type)
        {

            // The nested initializer without new sets properties on the JoinItemDefinition the
            // constructor already created, so that object must not be null.
            CustomJoinItemWithType item = new CustomJoinItemWithType()
            {
                JoinItemDefinition =
                {
                    Position = JoinItemPossition.Standart,
                    Rotate90 = true,
                    Rotate180 = type.Rotate180
                },
                TypeDefinition = type.Type
            };
            return item;
        }


        /// <summary>
        /// Does not set TypeDefinition or Count; the caller fills both in. Rotate90 false with
        /// RotatedPosition Center marks a non-rotated item.
        /// </summary>
        private static CustomJoinItemWithType CreateStandart()
        {

            var item = new CustomJoinItemWithType()
            {
                JoinItemDefinition =
                {
                    Position = JoinItemPossition.Standart,
                    Rotate90 = false,
                    RotatedPosition = JoinItemRotatedPositionType.Center
                }
            };

            return item;
        }
    }
}
