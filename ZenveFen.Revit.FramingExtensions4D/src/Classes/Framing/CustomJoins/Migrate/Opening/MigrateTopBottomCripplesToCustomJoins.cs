/*
 * Adds top and bottom cripple blocks to opening configurations that lack them. Each block's
 * settings are filled from the configuration's older flat cripple fields, and its connection from
 * a CloneXML of a stud block. Migrate runs at three levels: a whole frame, passing its default
 * vertical studs block to each opening; an opening, together with every opening in its join; and a
 * single configuration. Each Migrate overload returns at once when EnableMigrate is false.
 * Existing blocks are left alone and failures are swallowed, while MigrateNoFrame instead sets
 * both blocks to empty defaults without either check.
 */
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening
{
    public class MigrateTopBottomCripplesToCustomJoins
    {
        /// <summary>
        /// A static switch shared by all callers. The three Migrate overloads read it on entry, but
        /// MigrateNoFrame does not.
        /// </summary>
        public static bool EnableMigrate = true;
        public static void Migrate(TotalFrame frame)
        {
            if (!MigrateTopBottomCripplesToCustomJoins.EnableMigrate)
            {
                return;
            }
            try
            {
                // The try wraps the whole loop, so an exception outside the per-opening call stops
                // the remaining openings. One example is reading the frame's default studs block.
                foreach (FrameOpening item in frame.FrameOpenings)
                {
                    MigrateTopBottomCripplesToCustomJoins.Migrate(item, frame.DefaultFrameInfo.DefaultVerticalStudsInfo.Block);
                }
            }
            catch
            { }
        }
        public static void Migrate(FrameOpening fOpening, CustomConnectionBase studBlock)
        {
            if (!MigrateTopBottomCripplesToCustomJoins.EnableMigrate)
            {
                return;
            }

            try
            {
                // The opening's own settings go first, then each opening listed in the join
                // through this same overload, all with the same stud block.
                MigrateTopBottomCripplesToCustomJoins.Migrate(fOpening.OpeningSettings, studBlock);
                if (fOpening.IsJoinedOpening())
                {
                    foreach (FrameOpening item in fOpening.JoinedOpening.OpeningsInJoin)
                    {
                        MigrateTopBottomCripplesToCustomJoins.Migrate(item, studBlock);
                    }
                }
            }
            catch
            { }
        }

        public static void Migrate(DefaultOpeningFrameInfoBase openingConfig, CustomConnectionBase studBlock)
        {
            if (!MigrateTopBottomCripplesToCustomJoins.EnableMigrate)
            {
                return;
            }
            try
            {
                // An existing TopCrippleBlock is kept as is, so its settings and connection are
                // never replaced here.
                if (openingConfig.TopCrippleBlock == null)
                {
                    openingConfig.TopCrippleBlock = new TopCrippleBlock()
                    {
                        Settings = new TopCrippleSettings()
                        {
                            DiagonalOffset = openingConfig.TopCrippleDiagonalOffset,
                            PanelType = openingConfig.TopCriplePanelType,
                            DiagonalPlacing = openingConfig.DiagonalPlacingTopCripple,
                            DistributeBySpacing = openingConfig.TopCrippleDistributeBySpacing,
                            Rotate180 = openingConfig.Rotate180TopCripple,
                            SpacingType = openingConfig.CripleSpacingType,
                            StudCount = openingConfig.TopCrippleStudCount, Spacing = openingConfig.TopCrippleStudSpacing,
                            UseTrimmerFamilyForTopCripples = openingConfig.UseTrimmerFamilyForTopCripples
                        },
                    };
                    // Without a stud block, the connection is cloned from the left custom king
                    // type instead.
                    if (studBlock != null)
                    {
                        openingConfig.TopCrippleBlock.CustomConnection = ObjectCopier.CloneXML(studBlock);
                    }
                    else
                    {
                        openingConfig.TopCrippleBlock.CustomConnection = ObjectCopier.CloneXML(openingConfig.CustomKingType.CustomKingTypeLeft);
                    }

                    // When the flag is set, every item's type is replaced with one built from the
                    // first item of the left top trimmer type. The null-conditional chain passes
                    // null if any part of it is missing.
                    if (openingConfig.TopCrippleBlock.Settings.UseTrimmerFamilyForTopCripples)
                    {
                        SetTrimmerTypesForStudBlock(openingConfig.TopCrippleBlock.CustomConnection, openingConfig?.CustomTopTrimmerType?.Left?.Definition?.Items?.FirstOrDefault()
                            ?.TypeDefinition);
                    }
                }

                // Shares the try with the top block, so a failure while building the top block
                // leaves the bottom block unset.
                if (openingConfig.BottomCrippleBlock == null)
                {
                    openingConfig.BottomCrippleBlock = new BottomCrippleBlock()
                    {
                        CustomConnection = ObjectCopier.CloneXML(studBlock),
                        Settings = new BottomCrippleSettings()
                        {
                            DistributeBySpacing = openingConfig.BottomCrippleDistributeBySpacing, Rotate180First = openingConfig.Rotate180BottomCripple,
                            StudCount = openingConfig.BottomCrippleStudCount, Spacing = openingConfig.BottomCrippleStudSpacing,
                            SpacingType = openingConfig.CripleSpacingType,
                            UseTrimmerFamilyForTopCripples = openingConfig.UseTrimmerFamilyForBottomCripples
                        },
                    };
                    // Uses the same fallback as the top block: the stud block if given, otherwise
                    // the left custom king type.
                    if (studBlock != null)
                    {
                        openingConfig.BottomCrippleBlock.CustomConnection = ObjectCopier.CloneXML(studBlock);
                    }
                    else
                    {
                        openingConfig.BottomCrippleBlock.CustomConnection = ObjectCopier.CloneXML(openingConfig.CustomKingType.CustomKingTypeLeft);
                    }

                    // The flag is copied from UseTrimmerFamilyForBottomCripples, and the type
                    // again comes from the left top trimmer, as for the top block.
                    if (openingConfig.BottomCrippleBlock.Settings.UseTrimmerFamilyForTopCripples)
                    {
                        SetTrimmerTypesForStudBlock(openingConfig.BottomCrippleBlock.CustomConnection, openingConfig?.CustomTopTrimmerType?.Left?.Definition?.Items?.FirstOrDefault()?.TypeDefinition);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Errors are caught here, so the caller continues and the new block stays assigned even if
        /// the type replacement fails.
        /// </summary>
        private static void SetTrimmerTypesForStudBlock(CustomConnectionBase block, SerializedTypeByDepth topBottomTrimmerType)
        {
            try
            {
                block.Definition.Items.ForEachExt(x => x.TypeDefinition = new SerializedTypeByDepth(topBottomTrimmerType));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces both blocks unconditionally, dropping any existing ones, with default settings
        /// and empty connections.
        /// </summary>
        public static void MigrateNoFrame(DefaultOpeningFrameInfo openingConfig)
        {
            try
            {
                openingConfig.TopCrippleBlock = new TopCrippleBlock()
                {
                    Settings = new TopCrippleSettings(),
                    CustomConnection = new CustomConnectionBase()
                };
                openingConfig.BottomCrippleBlock = new BottomCrippleBlock()
                {
                    Settings = new BottomCrippleSettings(),
                    CustomConnection = new CustomConnectionBase()
                };
            }
            catch
            {
            }
        }


    }
}
