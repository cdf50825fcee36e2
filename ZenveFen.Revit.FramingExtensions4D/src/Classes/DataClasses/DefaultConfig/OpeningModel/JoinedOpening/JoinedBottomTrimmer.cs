/*
 * Describes the trimmer pair at the bottom of a joined door-and-window opening and hands out
 * framing connections for one side of it. The left and right layered type lists are filled on
 * first read with one default trimmer type. The first entry of each list then seeds a cached
 * two-item join, with left at ExternalSide1 and right at InternalSide1. Pick and PickDoorOrWindow
 * return an XML deep copy of that join, filtered to the door or window side. GetFirstSymbol and
 * GetFirstTypeDefinition read the cached join directly to choose a framing type, and fall back to
 * a caller-supplied or empty value.
 */
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening
{
    public class JoinedBottomTrimmer
    {
        /// <summary>
        /// Built on the first read of DoublePositionJoin. It stays null until then, and setting it
        /// back to null makes the next read rebuild it from the current layered types.
        /// </summary>
        private DoubleWindowDoorPositionTrimmerJoin _doublePositionJoin;

        public bool DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow { get; set; } = true;

        private TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> _leftLayeredTypes =
      new TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount>();

        private TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> _rightLayeredTypes =
            new TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount>();

        public bool IsPreassembled { get; set; }

        public TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> LeftLayeredTypes
        {
            get
            {
                // An empty list is filled with a single entry taken from a default-constructed
                // SerializedTrimmerItem, plus the literal false and 0 arguments. This guarantees
                // Types[0] exists whenever this getter returns, which DoublePositionJoin relies
                // on.
                if (_leftLayeredTypes.Types.Count == 0)
                {
                    var trimmer = new SerializedTrimmerItem
                    {
                    };
                    _leftLayeredTypes.Types = new System.Collections.Generic.List<SerializedTypeByDepthAndCount>
                    {
                        new SerializedTypeByDepthAndCount(trimmer.TypeFamilyName, trimmer.TypeName, trimmer.TypeUID,
                            trimmer.Width, trimmer.Depth, false,trimmer.IsDepthDefinedByExternalSources,0),
                    };
                }

                return _leftLayeredTypes;
            }
            set => _leftLayeredTypes = value;
        }

        public TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> RightLayeredTypes
        {
            get
            {
                // Same default as LeftLayeredTypes, built as a separate list, so filling one side
                // leaves the other untouched.
                if (_rightLayeredTypes.Types.Count == 0)
                {
                    var trimmer = new SerializedTrimmerItem
                    {
                    };

                    _rightLayeredTypes.Types = new System.Collections.Generic.List<SerializedTypeByDepthAndCount>
                    {
                        new SerializedTypeByDepthAndCount(trimmer.TypeFamilyName, trimmer.TypeName, trimmer.TypeUID,
                            trimmer.Width, trimmer.Depth, false, trimmer.IsDepthDefinedByExternalSources, 0),
                    };
                }

                return _rightLayeredTypes;
            }
            set => _rightLayeredTypes = value;
        }

        public DoubleWindowDoorPositionTrimmerJoin DoublePositionJoin
        {
            get
            {
                // Count and PreAssembled are copied as plain values when the join is built. Later
                // changes to StudCount or IsPreassembled therefore do not reach the cached join
                // unless it is reset to null first.
                if (_doublePositionJoin == null)
                {
                    _doublePositionJoin = new DoubleWindowDoorPositionTrimmerJoin
                    {
                        Block = new CustomConnectionBase
                        {
                            Definition = new CustomConnectionBaseBase
                            {
                                ConfigurationName = CustomConnectionBase.EmptyConfigurationName,
                                Items =
                                    new ObservableCollectionEx<CustomJoinItemWithType>
                                    {
                                        new CustomJoinItemWithType
                                        {
                                            // The left entry is placed at ExternalSide1 and the
                                            // right entry at InternalSide1. These positions are
                                            // what the door-side and window-side filters below
                                            // test against.
                                            TypeDefinition =
                                                new SerializedTypeByDepth(LeftLayeredTypes.Types[0]),
                                            JoinItemDefinition =
                                                new ItemInJoinVm
                                                {
                                                    Count = LeftLayeredTypes.Types[0].StudCount,
                                                    Position = JoinItemPossition.ExternalSide1,
                                                    DepthByLayer = new SerializedTypeByDepth(LeftLayeredTypes.Types[0]).IsDepthDefinedByExternalSources,
                                                    Rotate180 = new SerializedTypeByDepth(LeftLayeredTypes.Types[0]).Rotate180,
                                                    TypeDefinition = new SerializedTypeByDepth(LeftLayeredTypes.Types[0]),
                                                    PreAssembled = IsPreassembled
                                                }
                                        },
                                        new CustomJoinItemWithType
                                        {
                                            TypeDefinition =
                                                new SerializedTypeByDepth(RightLayeredTypes.Types[0]),
                                            JoinItemDefinition =
                                                new ItemInJoinVm
                                                {
                                                    Count = RightLayeredTypes.Types[0].StudCount,
                                                    Position = JoinItemPossition.InternalSide1,
                                                    DepthByLayer = new SerializedTypeByDepth(RightLayeredTypes.Types[0]).IsDepthDefinedByExternalSources,
                                                    Rotate180 = new SerializedTypeByDepth(RightLayeredTypes.Types[0]).Rotate180,
                                                    TypeDefinition = new SerializedTypeByDepth(RightLayeredTypes.Types[0]),
                                                    PreAssembled = IsPreassembled
                                                }
                                        }
                                    }
                            }
                        },

                    };
                }

                return _doublePositionJoin;
            }
            set => _doublePositionJoin = value;
        }

        public bool UseFirstTrimerTypeForBottomCripple { get; set; }
        public bool UseSecondTrimerTypeForBottomCripple { get; set; }
        /// <summary>
        /// A pickCount of 0 returns the side that was picked, and any other value, including a
        /// negative one, returns the opposite side. For example, pickedSideIsDoors true with
        /// pickCount 1 gives the window trimmer. Both paths can return null.
        /// </summary>
        public CustomConnectionBase Pick(bool pickedSideIsDoors, int pickCount)
        {
            if (pickCount == 0)
            {
                if (pickedSideIsDoors) return GetDoorTrimmerFromDoubleJoin();
                return GetWindowTrimmerFromDoubleJoin();
            }

            if (pickedSideIsDoors) return GetWindowTrimmerFromDoubleJoin();
            return GetDoorTrimmerFromDoubleJoin();
            
        }

        private CustomConnectionBase GetDoorTrimmerFromDoubleJoin()
        {
            try
            {
                // Cloning first means the filtering and position reset below never alter the
                // cached DoublePositionJoin.Block.
                CustomConnectionBase clon = ObjectCopier.CloneXML(DoublePositionJoin.Block);
                clon.Definition.Items =
                    new ObservableCollectionEx<CustomJoinItemWithType>(clon.Definition.Items
                        .Where(x => x.JoinItemDefinition.Position.IsJoinedBottomTrimmerDoorSide()));
                // Each kept item is moved to the Standart position, so the returned connection no
                // longer carries the joined-side markers used by the filter.
                clon.Definition.Items.ForEachExt(x => x.JoinItemDefinition.Position = JoinItemPossition.Standart);

                return clon;
            }
            catch
            {
                // ignored
            }

            // Reached only when the clone or the filtering throws, so callers must be ready for a
            // null connection.
            return null;
        }

        private CustomConnectionBase GetWindowTrimmerFromDoubleJoin()
        {
            try
            {
                // Mirrors the door method but keeps only window-side items, and likewise returns
                // null on any exception.
                CustomConnectionBase clon = ObjectCopier.CloneXML(DoublePositionJoin.Block);
                clon.Definition.Items =
                    new ObservableCollectionEx<CustomJoinItemWithType>(clon.Definition.Items
                        .Where(x => x.JoinItemDefinition.Position.IsJoinedBottomTrimmerWindowSide()));
                clon.Definition.Items.ForEachExt(x => x.JoinItemDefinition.Position = JoinItemPossition.Standart);

                return clon;
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Chooses the side directly from the flag, with no pick counter involved, unlike Pick.
        /// </summary>
        public CustomConnectionBase PickDoorOrWindow(bool pickDoor)
        {
            if (pickDoor) return GetDoorTrimmerFromDoubleJoin();
            return GetWindowTrimmerFromDoubleJoin();
        }


        public FamilySymbol GetFirstSymbol(Document doc, double coreLayerWidth, FamilySymbol bottomCrippleSymbol, bool selectFromWindow)
        {
            try
            {
                // Only items with a Count above zero qualify, so a side whose stud count is 0 is
                // treated as absent.
                var windowJoin =
                          DoublePositionJoin.Block.Definition.Items.FirstOrDefault(x => x.JoinItemDefinition.Count>0 &&
                            x.JoinItemDefinition.Position.IsJoinedBottomTrimmerWindowSide());
                var doorJoin =
                    DoublePositionJoin.Block.Definition.Items.FirstOrDefault(x => x.JoinItemDefinition.Count > 0 && x.JoinItemDefinition.Position.IsJoinedBottomTrimmerDoorSide());

                // With selectFromWindow the order is window, then door; otherwise it is door, then
                // window. For example, window Count 0, door Count 2 and selectFromWindow true
                // gives the door symbol. When neither side qualifies or an exception is thrown,
                // bottomCrippleSymbol is returned, but a null coming back from GetSymbol is
                // returned as is.
                if (selectFromWindow)
                {
                    if (windowJoin != null) return windowJoin.TypeDefinition.GetSymbol(doc, coreLayerWidth);
                    if (doorJoin != null) return doorJoin.TypeDefinition.GetSymbol(doc, coreLayerWidth);
                }

                if (doorJoin != null) return doorJoin.TypeDefinition.GetSymbol(doc, coreLayerWidth);
                if (windowJoin != null) return windowJoin.TypeDefinition.GetSymbol(doc, coreLayerWidth);
            }
            catch
            {
                // ignored
            }

            return bottomCrippleSymbol;
        }

        /// <summary>
        /// Uses the same Count filter and side preference as GetFirstSymbol. It returns the
        /// TypeDefinition object held in the cached join itself, so changes made to the result also
        /// change that join.
        /// </summary>
        public SerializedTypeByDepth GetFirstTypeDefinition(FamilySymbol bottomCrippleSymbol, bool selectFromWindow)
        {
            try
            {
                var windowJoin =
                    DoublePositionJoin.Block.Definition.Items.FirstOrDefault(x => x.JoinItemDefinition.Count > 0 &&
                        x.JoinItemDefinition.Position.IsJoinedBottomTrimmerWindowSide());
                var doorJoin =
                    DoublePositionJoin.Block.Definition.Items.FirstOrDefault(x => x.JoinItemDefinition.Count > 0 && x.JoinItemDefinition.Position.IsJoinedBottomTrimmerDoorSide());

                if (selectFromWindow)
                {
                    if (windowJoin != null) return windowJoin.TypeDefinition;
                    if (doorJoin != null) return doorJoin.TypeDefinition;
                }

                if (doorJoin != null) return doorJoin.TypeDefinition;
                if (windowJoin != null) return windowJoin.TypeDefinition;
            }
            catch
            {
                // ignored
            }


            // Reached when no item has a positive Count or reading the join threw. The caller then
            // receives a new default SerializedTypeByDepth rather than null.
            return new SerializedTypeByDepth();
        }
    }
}
