using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    /// <summary>
    /// The trimmers above an opening's header or under its sill, on the left and on the right.
    /// While symmetrical, the left side serves both.
    /// </summary>
    public class CustomTopBottomTrimmerType
    {
        public CustomTopBottomTrimmerType()
        {
        }

        /// <summary>
        /// Both sides of studCount studs of the given type, side by side.
        /// </summary>
        public CustomTopBottomTrimmerType(SerializedTypeByDepthAndCount type, bool isPreassembled, int studCount)
        {
            Left = CreateSide(type, studCount, 1, false);
            Right = CreateSide(type, studCount, 1, false);
            IsSymetrical = true;
            IsPreassembled = isPreassembled;
        }

        /// <summary>
        /// The sides that an opening's older trimmer counts describe: each side has the manager's
        /// count of studs in each of its rows.
        /// </summary>
        public CustomTopBottomTrimmerType(SerializedTypeByDepthAndCount type, TrimmerStudManager manager)
        {
            Left = CreateSide(type, manager.CountLeft, manager.RowCount, manager.Rotate180First);
            Right = CreateSide(type, manager.CountRight, manager.RowCount, manager.Rotate180First);
            IsSymetrical = manager.CountLeft == manager.CountRight;
        }

        public CustomConnectionBase Left { get; set; } = new CustomConnectionBase();

        public CustomConnectionBase Right { get; set; } = new CustomConnectionBase();

        public bool IsSymetrical { get; set; } = true;

        public bool IsPreassembled { get; set; }

        /// <summary>
        /// The trimmers of the side; while symmetrical, the left side for both.
        /// </summary>
        public CustomConnectionBase GetCustomConnection(bool left)
        {
            return IsSymetrical || left ? Left : Right;
        }

        /// <summary>
        /// Removes the trimmers of one side only; a symmetrical type first gets its own right
        /// side (a copy of the left) so that the other side keeps its trimmers.
        /// </summary>
        public void NullifyBeamCount(FrameSide side)
        {
            if (IsSymetrical)
            {
                Right = Left.CloneXML();
                IsSymetrical = false;
            }

            (side == FrameSide.Left ? Left : Right)?.NullifyBeamCount();
        }

        private static CustomConnectionBase CreateSide(SerializedTypeByDepthAndCount type, int count, int rowCount, bool rotate180)
        {
            var side = new CustomConnectionBase();
            side.Definition.ConfigurationName = CustomConnectionBase.EmptyConfigurationName;
            for (int row = 0; row < System.Math.Max(rowCount, 1); row++)
            {
                side.Definition.Items.Add(new CustomJoinItemWithType
                {
                    TypeDefinition = new SerializedTypeByDepth(type),
                    JoinItemDefinition = new ItemInJoinVm
                    {
                        Count = count,
                        Position = JoinItemPossition.Standart,
                        DepthByLayer = type.IsDepthDefinedByExternalSources,
                        Rotate180 = rotate180 || type.Rotate180,
                        TypeDefinition = new SerializedTypeByDepth(type),
                        AllignType = row == 0 ? JoinItemAllignType.None : JoinItemAllignType.JoinWithPrevious,
                    },
                });
            }

            return side;
        }
    }
}
