using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The king studs on the two sides of an opening. While symmetrical, the left side serves
    /// both.
    /// </summary>
    public class CustomKingType
    {
        public CustomKingType()
        {
        }

        /// <summary>
        /// Both sides from the older king settings: the outer king turned by rotate180First, the
        /// others (studCount - 1 of them, at spacing) by rotate180Second.
        /// </summary>
        public CustomKingType(string typeFamilyName, string typeName, string typeUid, double width, double depth,
            bool rotate180First, bool rotate180Second, bool useCoreData, int studCount, double spacing)
        {
            var type = new SerializedTypeByDepth(typeFamilyName, typeName, typeUid, width, depth, false, useCoreData);
            CustomKingTypeLeft = CreateSide(type, rotate180First, rotate180Second, studCount, spacing);
            CustomKingTypeRight = CreateSide(type, rotate180First, rotate180Second, studCount, spacing);
            IsSymetrical = true;
        }

        public CustomConnectionBase CustomKingTypeLeft { get; set; } = new CustomConnectionBase();

        public CustomConnectionBase CustomKingTypeRight { get; set; } = new CustomConnectionBase();

        public bool IsSymetrical { get; set; } = true;

        /// <summary>
        /// The kings of the side; while symmetrical, the left side for both.
        /// </summary>
        public CustomConnectionBase GetCustomConnection(FrameSide side)
        {
            return IsSymetrical || side == FrameSide.Left ? CustomKingTypeLeft : CustomKingTypeRight;
        }

        /// <summary>
        /// The kings of the left side or of the right, as the trimmer types take the side.
        /// </summary>
        public CustomConnectionBase GetCustomConnection(bool left)
        {
            return GetCustomConnection(left ? FrameSide.Left : FrameSide.Right);
        }

        /// <summary>
        /// Whether the side has any king stud.
        /// </summary>
        public bool HasCount(FrameSide side)
        {
            return GetCustomConnection(side)?.Definition?.GetTotalBeamCount() > 0;
        }

        private static CustomConnectionBase CreateSide(SerializedTypeByDepth type, bool rotate180First, bool rotate180Second, int studCount, double spacing)
        {
            var side = new CustomConnectionBase();
            side.Definition.ConfigurationName = CustomConnectionBase.EmptyConfigurationName;
            side.Definition.Items.Add(CreateItem(type, rotate180First, studCount > 0 ? 1 : 0, spacing));
            if (studCount > 1)
            {
                side.Definition.Items.Add(CreateItem(type, rotate180Second, studCount - 1, spacing));
            }

            return side;
        }

        private static CustomJoinItemWithType CreateItem(SerializedTypeByDepth type, bool rotate180, int count, double spacing)
        {
            return new CustomJoinItemWithType
            {
                TypeDefinition = new SerializedTypeByDepth(type),
                JoinItemDefinition = new ItemInJoinVm
                {
                    Count = count,
                    Spacing = spacing,
                    Position = JoinItemPossition.Standart,
                    DepthByLayer = type.IsDepthDefinedByExternalSources,
                    Rotate180 = rotate180,
                    TypeDefinition = new SerializedTypeByDepth(type),
                },
            };
        }
    }
}
