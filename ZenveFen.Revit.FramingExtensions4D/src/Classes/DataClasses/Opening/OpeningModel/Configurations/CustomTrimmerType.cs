/*
 * Holds an opening's left and right trimmer connection definitions and answers queries about them.
 * The deserialization constructor migrates older layered trimmer settings. Each layered type
 * becomes one join item, or one item per row for up to three rows. The first row is marked
 * external; later rows are internal and joined to the previous item. Side queries read the left
 * definition for FrameSide.Left and the right one otherwise, while GetCustomConnection returns the
 * left one whenever the type is symmetrical.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using Autodesk.Revit.DB;
using Castle.Core.Internal;
using Document = Autodesk.Revit.DB.Document;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    public class CustomTrimmerType
    {
        /// <summary>
        /// Only for Json serialization
        /// </summary>
        public CustomTrimmerType()
        { }

        /// <summary>
        /// Constructor used from deserialization process
        /// </summary>
        public CustomTrimmerType(TrimmerLayeredTypes<SerializedTrimmerItem> trimmerLayeredTypes, bool isCenterRotated = false)
        {
            // Both sides come from the same layered settings; they differ only in the per-side
            // stud count that GetCount picks when unsymmetric trimmers are enabled.
            CustomTypeLeft = MigrateFromOldSettings(trimmerLayeredTypes, false);
            CustomTypeRight = MigrateFromOldSettings(trimmerLayeredTypes, true);
            IsSymetrical = !trimmerLayeredTypes.EnableUnsymetricLeftRightTrimmers;
            try
            {
                // Only left items get Rotate90, and only if the first layered type asks for it. An
                // empty Types list makes First throw, and the catch leaves every item unrotated.
                if (isCenterRotated && trimmerLayeredTypes.Types.First().Rotate90)
                {
                    CustomTypeLeft.Definition.Items.ForEach(x => { x.JoinItemDefinition.Rotate90 = true; });
                }
            }
            catch
            { }
        }



        /// <summary>
        /// Builds one side's connection, copying the old extend and insert-stud flags. The
        /// configuration name is set through a nested initializer, which writes into the Definition
        /// object the new connection already holds.
        /// </summary>
        private CustomTrimmerConnection MigrateFromOldSettings(TrimmerLayeredTypes<SerializedTrimmerItem> trimmerLayeredTypes, bool isRight)
        {
            var customTrimmerConnection = new CustomTrimmerConnection()
                                              {
                                                  Definition =
                                                      {
                                                          ConfigurationName =
                                                              CustomConnectionBase.EmptyConfigurationName
                                                      },
                                                  ExtendSillAndHeaderIfAvailable =
                                                      trimmerLayeredTypes.ExtendSillAndHeaderIfAvailable,
                                                  InsertAdditionalStudIfExtended =
                                                      trimmerLayeredTypes.InsertAdditionalStudIfExtended,
                                                  InsertSupportStudIfExtended =
                                                      trimmerLayeredTypes.InsertSupportStudIfExtended
                                              };

            if (trimmerLayeredTypes != null)
                foreach (var trimmerLayeredType in trimmerLayeredTypes.Types)
                {
                    // RowCount 0 or 1 gives a single item. For RowCount 0, GetCount returns 0, so
                    // the item is still added but with no studs.
                    if (trimmerLayeredType.RowCount <= 1)
                    {
                        int count = GetCount(trimmerLayeredTypes, isRight, trimmerLayeredType);

                        customTrimmerConnection.Definition.Items.Add(CreateCustomJoinItem(trimmerLayeredType, count, trimmerLayeredType.TrimmerPosition));
                    }
                    else if (trimmerLayeredType.RowCount > 1)
                    {
                        int count = GetCount(trimmerLayeredTypes, isRight, trimmerLayeredType);

                        // The second row gets its own position only when it differs from the main
                        // one and the main position passes TrimmerTypeUtils' check.
                        bool hasSecondRowWithDifferentTrimmerPossition =
                            trimmerLayeredType.RowCount > 1
                            && TrimmerTypeUtils.IsTrimmerTypeValidToAllowSillToHeaderHeaderToTop(trimmerLayeredType.TrimmerPosition)
                            &&
                            trimmerLayeredType.InternalSecondRowTrimmerPossition !=
                            trimmerLayeredType.TrimmerPosition;
                        
                        // Flags the three-row case whose main row runs bottom frame to top frame
                        // and whose second row runs bottom frame to sill; its third row is then
                        // placed header to top frame.
                        bool secondIsBottomToSillThirdIsHeaderToFrame = trimmerLayeredType.RowCount == 3
                        && trimmerLayeredType.TrimmerPosition == TrimmerType.BottomFrameToTopFrame
                        && trimmerLayeredType.InternalSecondRowTrimmerPossition == TrimmerType.BottomFrameToSill;
                        

                            var customJoinItemWithType = CreateCustomJoinItem(trimmerLayeredType, count, trimmerLayeredType.TrimmerPosition);
                            // Within a multi-row type the first row is the external one; the rows
                            // after it are internal and aligned with the item before them.
                            customJoinItemWithType.JoinItemDefinition.RotatedPosition = JoinItemRotatedPositionType.External;
                            customTrimmerConnection.Definition.Items.Add(
                               customJoinItemWithType);

                        ///second row
                        var secondCustomJoinItem = GetSecondOrThirdRowInternalCustomJoinItem(hasSecondRowWithDifferentTrimmerPossition, false, trimmerLayeredType,
                                                          count);
                        // The second row is built with the three-row flag false, so its position
                        // is either the main one or the internal second-row one.
                        secondCustomJoinItem.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;
                            customTrimmerConnection.Definition.Items.Add(secondCustomJoinItem);

                        // Rows beyond the third make no items: RowCount 5 still yields three
                        // items.
                        if (trimmerLayeredType.RowCount > 2)
                        {
                            ///third row
                            var thirdCustomJoinItem = GetSecondOrThirdRowInternalCustomJoinItem(hasSecondRowWithDifferentTrimmerPossition, secondIsBottomToSillThirdIsHeaderToFrame, trimmerLayeredType,
                                count);
                            thirdCustomJoinItem.JoinItemDefinition.AllignType = JoinItemAllignType.JoinWithPrevious;

                            customTrimmerConnection.Definition.Items.Add(thirdCustomJoinItem);
                        }
                    }
                }
            return customTrimmerConnection;
        }

        /// <summary>
        /// Takes StudCount, or StudCountRight for the right side when unsymmetric trimmers are on,
        /// and forces 0 when the type has no rows. Example: StudCount 2, StudCountRight 3,
        /// unsymmetric on gives left 2 and right 3; with RowCount 0 both are 0.
        /// </summary>
        private static int GetCount(TrimmerLayeredTypes<SerializedTrimmerItem> trimmerLayeredTypes, bool isRight, SerializedTrimmerItem trimmerLayeredType)
        {
            int count = trimmerLayeredType.StudCount;

            if (trimmerLayeredTypes.EnableUnsymetricLeftRightTrimmers & isRight)
            {
                count = trimmerLayeredType.StudCountRight;
            }

            if (trimmerLayeredType.RowCount == 0)
            {
                count = 0;
            }
            return count;
        }

        /// <summary>
        /// Picks the row position in order. The three-row flag gives HeaderToTopFrame; otherwise a
        /// differing second row gives InternalSecondRowTrimmerPossition; otherwise the main
        /// position is used. Every item built here is marked internal.
        /// </summary>
        private static CustomJoinItemWithType GetSecondOrThirdRowInternalCustomJoinItem(

            bool hasSecondRowWithDifferentTrimmerPossition, bool secondIsBottomToSillThirdIsHeaderToFrame, SerializedTrimmerItem trimmerLayeredType, int count)
        {
            CustomJoinItemWithType customJoinItemWithType;
            if (!(hasSecondRowWithDifferentTrimmerPossition || secondIsBottomToSillThirdIsHeaderToFrame))
            {
                customJoinItemWithType =
                    CreateCustomJoinItem(trimmerLayeredType, count, trimmerLayeredType.TrimmerPosition);
            }
            else if (secondIsBottomToSillThirdIsHeaderToFrame)
            {
                customJoinItemWithType = CreateCustomJoinItem(trimmerLayeredType, count, TrimmerType.HeaderToTopFrame);
            }
            else
                customJoinItemWithType = CreateCustomJoinItem(trimmerLayeredType, count,
                    trimmerLayeredType.InternalSecondRowTrimmerPossition);

            customJoinItemWithType.JoinItemDefinition.RotatedPosition =
                JoinItemRotatedPositionType.Internal;
            return customJoinItemWithType;
        }

        /// <summary>
        /// When user chose symetrical trimmers for openings, so Left and Right set of trimmers are the same
        /// we will use left part and skip right part.
        /// In other situation Right and left are defined separatly
        /// </summary>
        public bool IsSymetrical { get; set; }

        public CustomTrimmerConnection CustomTypeLeft { get; set; }

        public CustomTrimmerConnection CustomTypeRight { get; set; }

        /// <summary>
        /// Each call creates two separate SerializedTypeByDepth instances from the same layered
        /// type: one for the item and one for its join definition.
        /// </summary>
        private static CustomJoinItemWithType CreateCustomJoinItem(SerializedTrimmerItem trimmerLayeredType, int count, TrimmerType trimmerPosition)
        {
            return new CustomJoinItemWithType()
            {
                TypeDefinition = new SerializedTypeByDepth(trimmerLayeredType),

                JoinItemDefinition = new ItemInJoinVm()
                {
                    Count = count,
                    Position = JoinItemPossition.Standart,
                    DepthByLayer = trimmerLayeredType.IsDepthDefinedByExternalSources,
                    Rotate180 = trimmerLayeredType.Rotate180,
                    TypeDefinition = new SerializedTypeByDepth(trimmerLayeredType),
                    TrimmerData = new TrimmerData() { TrimmerType = trimmerPosition }
                }
            };
        }

        /// <summary>
        /// Any side other than Left reads the right connection, even on a symmetrical type;
        /// IsSymetrical is consulted only by GetCustomConnection.
        /// </summary>
        public bool IsExtendSillAndHeaderRequired(FrameSide side, StudType studType)
        {

            if (side == FrameSide.Left)
            {
                return CustomTypeLeft.GetExtend(studType);
            }

            return CustomTypeRight.GetExtend(studType);

        }

        public bool IsInsertSupportStudIfExtended(FrameSide side)
        {
            if (side == FrameSide.Left)
            {
                return CustomTypeLeft.InsertSupportStudIfExtended;
            }
            else return CustomTypeRight.InsertSupportStudIfExtended;
        }

        public bool IsInsertAdditionalStudIfExtended(FrameSide side)
        {
            if (side == FrameSide.Left)
            {
                return CustomTypeLeft.InsertAdditionalStudIfExtended;
            }
            else return CustomTypeRight.InsertAdditionalStudIfExtended;
        }

        /// <summary>
        /// Searches both sides' items, including the right items of a symmetrical type. Items
        /// without trimmer data are skipped, and any exception gives false.
        /// </summary>
        public bool ContainsTrimmerPosition(TrimmerType trimmerPosition)
        {
            try
            {
                IEnumerable<CustomJoinItemWithType> allItems = GetAllItems();

                return allItems.Where(item => item?.JoinItemDefinition?.TrimmerData != null)
                    .Any(item => item.JoinItemDefinition.TrimmerData.TrimmerType == trimmerPosition);
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Zero-count items are skipped, so a zero-count item of another position does not spoil
        /// the match. If nothing is left after filtering, All returns true, so an empty
        /// configuration reports true for every position.
        /// </summary>
        public bool ContainsOnlyTrimmerPosition(TrimmerType trimmerPosition)
        {
            try
            {
                IEnumerable<CustomJoinItemWithType> allItems = GetAllItems();
                return allItems.Where(item => item?.JoinItemDefinition?.TrimmerData != null && item.JoinItemDefinition.Count > 0)
                    .All(item => item.JoinItemDefinition.TrimmerData.TrimmerType == trimmerPosition);
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Left items come first, then right ones. A side with null or no items adds nothing, so
        /// the result may be empty but not null.
        /// </summary>
        private IEnumerable<CustomJoinItemWithType> GetAllItems()
        {
            var result = new List<CustomJoinItemWithType>();

            if (CustomTypeLeft?.Definition?.Items?.Any() == true)
            {
                result = result.Concat(CustomTypeLeft.Definition.Items).ToList();
            }

            if (CustomTypeRight?.Definition?.Items?.Any() == true)
            {
                result = result.Concat(CustomTypeRight.Definition.Items).ToList();
            }

            return result;
        }

        public void NulifyBeamCount()
        {
            CustomTypeLeft?.NullifyBeamCount();
            CustomTypeRight?.NullifyBeamCount();
        }


        /// <summary>
        /// Only the left width from CustomTypeLeftRightSideAnalyzer is returned; the right side is
        /// not measured here.
        /// </summary>
        public double GetWidth(Document doc, double currentLayerWidth, FrameVectorBase fv)
        {
            var analyzer = new CustomTypeLeftRightSideAnalyzer(this, currentLayerWidth, doc, fv);

            return analyzer.GetWidthLeft();
        }

        /// <summary>
        /// A null side or definition makes the lifted comparison false. The result is true only
        /// when at least one side has a positive total beam count.
        /// </summary>
        public bool HasTrimmers()
        {
            return (CustomTypeLeft?.Definition?.GetTotalBeamCount() > 0) || (CustomTypeRight?.Definition?.GetTotalBeamCount() > 0);
        }

        /// <summary>
        /// A symmetrical type answers with the left connection whichever side is asked for.
        /// </summary>
        public CustomConnectionBase GetCustomConnection(bool left)
        {
            if (!IsSymetrical && !left)
            {
                return CustomTypeRight;
            }

            return CustomTypeLeft;
        }
    }
}
