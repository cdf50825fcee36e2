using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.Updaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.View;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The ridge studs of a frame, where its top or bottom plates change slope: a block of studs
    /// for each kind of ridge (at a step of the plates, at a plain change of slope, and above or
    /// under an opening), the studs between, and the older counts that still give the corner
    /// cripples.
    /// </summary>
    public class FrameRidgeSettings
    {
        /// <summary>
        /// The older ridge counts, kept for the corner cripples that have no block of their own.
        /// </summary>
        public InsertRidgeStudsSettings RidgeSettings { get; set; }

        public RidgeBlock SteppedTopPlateRidge { get; set; }

        public RidgeBlock SimpleTopPlateRidge { get; set; }

        public RidgeBlock CrippleTopPlateRidge { get; set; }

        public RidgeBlock SteppedBottomPlateRidge { get; set; }

        public RidgeBlock SimpleBottomPlateRidge { get; set; }

        public RidgeBlock CrippledBottomPlateRidge { get; set; }

        public MiddleStudBlock MiddleStudRidge { get; set; }

        public OtherRidgeStudsSettings OtherSettings { get; set; }

        /// <summary>
        /// The ridge blocks made from the older counts, of the studs' type.
        /// </summary>
        public static FrameRidgeSettings MigrateFromOldSettings(InsertRidgeStudsSettings oldSettings, VerticalStudsFrameInfo studs)
        {
            var settings = new FrameRidgeSettings
            {
                RidgeSettings = oldSettings ?? new InsertRidgeStudsSettings(false),
            };
            SerializedTypeByDepth type = GetType(studs);
            settings.SteppedTopPlateRidge = CreateBlock(type, settings.RidgeSettings.TopCornerRidgeCount, settings.RidgeSettings);
            settings.SteppedBottomPlateRidge = CreateBlock(type, settings.RidgeSettings.BottomCornerRidgeCount, settings.RidgeSettings);
            MigrateSimpleAndCrippleRidges(settings, settings.RidgeSettings, type);
            settings.OtherSettings = new OtherRidgeStudsSettings { TopPlatesConnected = settings.RidgeSettings.TopPlatesConnected };
            return settings;
        }

        /// <summary>
        /// Whether older counts are here for which a block of plain or cripple ridges is missing.
        /// </summary>
        public bool IsUnMigratedSettingsPresent()
        {
            return RidgeSettings != null
                   && (SimpleTopPlateRidge == null || CrippleTopPlateRidge == null || SimpleBottomPlateRidge == null || CrippledBottomPlateRidge == null);
        }

        /// <summary>
        /// Makes the missing blocks of plain and cripple ridges from the older counts, of the
        /// given type; blocks already there are kept.
        /// </summary>
        public static void MigrateSimpleAndCrippleRidges(FrameRidgeSettings settings, InsertRidgeStudsSettings oldSettings, SerializedTypeByDepth type)
        {
            if (settings == null || oldSettings == null)
            {
                return;
            }

            settings.SimpleTopPlateRidge = settings.SimpleTopPlateRidge ?? CreateBlock(type, oldSettings.TopRidgeCount, oldSettings);
            settings.CrippleTopPlateRidge = settings.CrippleTopPlateRidge ?? CreateBlock(type, oldSettings.TopCrippleRidgeCount, oldSettings);
            settings.SimpleBottomPlateRidge = settings.SimpleBottomPlateRidge ?? CreateBlock(type, oldSettings.BottomRidgeCount, oldSettings);
            settings.CrippledBottomPlateRidge = settings.CrippledBottomPlateRidge ?? CreateBlock(type, oldSettings.BottomCrippleRidgeCount, oldSettings);
        }

        /// <summary>
        /// Whether any kind of ridge places a stud.
        /// </summary>
        public bool IsAnyRidges()
        {
            return SteppedTopPlateRidge.HasRidges() || SimpleTopPlateRidge.HasRidges() || CrippleTopPlateRidge.HasRidges()
                   || SteppedBottomPlateRidge.HasRidges() || SimpleBottomPlateRidge.HasRidges() || CrippledBottomPlateRidge.HasRidges()
                   || IsAnyCornerRidges();
        }

        /// <summary>
        /// Whether a ridge at a step of the plates (a corner) places a stud.
        /// </summary>
        public bool IsAnyCornerRidges()
        {
            return SteppedTopPlateRidge.HasRidges() || SteppedBottomPlateRidge.HasRidges()
                   || RidgeSettings?.TopCornerCrippleRidgeCount > 0 || RidgeSettings?.BottomCornerCrippleRidgeCount > 0;
        }

        /// <summary>Whether a ridge at a step of the top plates places a stud.</summary>
        public bool IsTopCornerRidges() => SteppedTopPlateRidge.HasRidges();

        /// <summary>Whether a ridge at a step of the bottom plates places a stud.</summary>
        public bool IsBottomCornerRidges() => SteppedBottomPlateRidge.HasRidges();

        /// <summary>Whether a top ridge above an opening places a cripple, or the older counts a corner cripple.</summary>
        public bool IsTopCrippleOrCornerCripple() => CrippleTopPlateRidge.HasRidges() || RidgeSettings?.TopCornerCrippleRidgeCount > 0;

        /// <summary>Whether a bottom ridge under an opening places a cripple, or the older counts a corner cripple.</summary>
        public bool IsBottomCrippleOrCornerCripple() => CrippledBottomPlateRidge.HasRidges() || RidgeSettings?.BottomCornerCrippleRidgeCount > 0;

        /// <summary>Makes every block of ridges that places no stud place one.</summary>
        public void SetRidgeCountsToOneIfZero()
        {
            foreach (RidgeBlock block in new[] { SteppedTopPlateRidge, SimpleTopPlateRidge, CrippleTopPlateRidge, SteppedBottomPlateRidge, SimpleBottomPlateRidge, CrippledBottomPlateRidge })
            {
                block.SetAtLeastOneBeamIfNoBeamsSet();
            }
        }

        /// <summary>
        /// The block of studs of the kind of ridge: at a step of the top or bottom plates, or at a
        /// plain change of their slope; null for another kind or none.
        /// </summary>
        public CustomConnectionBase Pick(RidgeType? ridgeType)
        {
            switch (ridgeType)
            {
                case RidgeType.SteepedTopRidge: return SteppedTopPlateRidge?.Block;
                case RidgeType.SteepedBottomRidge: return SteppedBottomPlateRidge?.Block;
                case RidgeType.NonSteepedTop: return SimpleTopPlateRidge?.Block;
                case RidgeType.NonSteepedBottom: return SimpleBottomPlateRidge?.Block;
                default: return null;
            }
        }

        private static SerializedTypeByDepth GetType(VerticalStudsFrameInfo studs)
        {
            foreach (CustomJoinItemWithType item in studs?.Block?.Definition?.Items ?? new WPFStyles.ObservableCollections.ObservableCollectionEx<CustomJoinItemWithType>())
            {
                if (item.TypeDefinition != null)
                {
                    return item.TypeDefinition;
                }
            }

            return studs == null
                ? new SerializedTypeByDepth()
                : new SerializedTypeByDepth(studs.TypeFamilyName, studs.TypeName, studs.TypeUID, studs.Width, studs.Depth, studs.Rotate180, studs.UseCoreData);
        }

        /// <summary>
        /// A block of count studs of the type: the first turned as the older first stud, the
        /// others as the older second one.
        /// </summary>
        private static RidgeBlock CreateBlock(SerializedTypeByDepth type, int count, InsertRidgeStudsSettings oldSettings)
        {
            var block = new CustomConnectionBase();
            block.Definition.ConfigurationName = CustomConnectionBase.EmptyConfigurationName;
            block.Definition.Items.Add(CreateItem(type, count > 0 ? 1 : 0, oldSettings.Rotate180));
            if (count > 1)
            {
                block.Definition.Items.Add(CreateItem(type, count - 1, oldSettings.Rotate180Second));
            }

            return new RidgeBlock { Block = block };
        }

        private static CustomJoinItemWithType CreateItem(SerializedTypeByDepth type, int count, bool rotate180)
        {
            return new CustomJoinItemWithType
            {
                TypeDefinition = new SerializedTypeByDepth(type ?? new SerializedTypeByDepth()),
                JoinItemDefinition = new ItemInJoinVm
                {
                    Count = count,
                    Position = JoinItemPossition.Standart,
                    DepthByLayer = type?.IsDepthDefinedByExternalSources ?? false,
                    Rotate180 = rotate180,
                    TypeDefinition = new SerializedTypeByDepth(type ?? new SerializedTypeByDepth()),
                },
            };
        }
    }
}
