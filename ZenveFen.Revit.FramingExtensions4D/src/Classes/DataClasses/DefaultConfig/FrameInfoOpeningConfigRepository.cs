/*
 * Loads opening framing configurations from XML. After each reload it narrows them to one opening
 * type, then migrates and validates each one for the current structural material. Instances come
 * from the two GeRepository factories, which pass a construction lambda to the global cache under
 * the directory path. The constructor stores the stud block, material, beam cache and opening
 * type, then runs AfterReload itself so that filtering and validation see those values.
 * Configurations is the shared collection that AfterReload replaces and then walks.
 */
using System.Linq;
using ZenveFen.Repository.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
   public class FrameInfoOpeningConfigRepository<T> : XmlConfigurationRepositoryBase<T>
      where T : FrameInfoOpeningConfig
   {
      private readonly CustomConnectionBase _studBlock;
      public StructuralMaterialType CurrentMaterialType;
      public WallOpeningType CurrentOpeningType = WallOpeningType.Undefined;
      /// <summary>
      /// Starts as a fresh cache, but the constructor overwrites it with the passed one, which
      /// AfterReload uses for the validity checks.
      /// </summary>
      public BeamTypesCahce beamCache = new BeamTypesCahce();

      public FrameInfoOpeningConfigRepository(string path, CustomConnectionBase studBlock, StructuralMaterialType materialType, BeamTypesCahce beamCache,
          WallOpeningType openingType,
          bool createDirecotryIfNotExists = true) : base(path, createDirecotryIfNotExists)
      {
         _studBlock = studBlock;
         CurrentMaterialType = materialType;
         this.beamCache = beamCache;
         CurrentOpeningType = openingType;
         // Runs after every field is assigned. With the opening type left Undefined, no
         // configurations are filtered out.
         AfterReload();
      }

      public static FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig> GeRepository(string path, TotalFrame frame)
      {
         // The null-conditional chain yields a null stud block when the frame or any link in it is
         // null. The repository is built with an Undefined opening type, so nothing is filtered,
         // and with the directory-creation flag set to false.
         var opening = GlobalCache.CacheManager.Get(path, () =>
             new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(
                 path,
                frame?.DefaultFrameInfo?.DefaultVerticalStudsInfo?.Block,
                 GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                 GLOBAL_SETTINGS.GlobalBeamsCache,
                 WallOpeningType.Undefined,
                 false
                 ));
         return opening;
      }

      public static FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig> GeRepository(string path,
          CustomConnectionBase studBlock)
      {
         // Same construction as the frame overload, but the stud block is passed in directly.
         var opening = GlobalCache.CacheManager.Get(path, () =>
             new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(
                 path,
                  studBlock,
                 GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                 GLOBAL_SETTINGS.GlobalBeamsCache,
                 WallOpeningType.Undefined,
                 false
                 ));
         return opening;
      }

      public void LoadDefaultConfigIfNoConfiguraionsFound()
      {
      }

      public override void AfterReload()
      {
         try
         {
            if (CurrentOpeningType != WallOpeningType.Undefined)
            {
               // ToList snapshots the current items and Where is lazy, so Configurations becomes a
               // deferred query over that snapshot that is evaluated on each enumeration. For
               // example, with two configurations of different opening types, only the one
               // matching CurrentOpeningType remains.
               Configurations = Configurations
                   .ToList()
                   .Where(x =>
                      x.Item.OpeningType == CurrentOpeningType);
            }
         }
         catch
         {
            // ignored
         }

         try
         {
            foreach (var deserializedObjectFromFile in Configurations)
            {
               // The material type does not change inside the loop, so Undefined skips every
               // configuration: nothing is migrated and IsValid stays as loaded.
               if (CurrentMaterialType == StructuralMaterialType.Undefined) continue;
               {
                  MigrateTopBottomCripplesToCustomJoins.Migrate(deserializedObjectFromFile.Item, _studBlock);
                  CustomConnectionLinkToConfiguration.OnOpeningConfigurationDeserialized(deserializedObjectFromFile.Item);
                  // Validity is computed after the cripple migration and connection linking but
                  // before the header and sill migration below, so it reflects that intermediate
                  // state. Any exception ends the whole loop and leaves later configurations
                  // unprocessed.
                  deserializedObjectFromFile.Item.IsValid = deserializedObjectFromFile.Item.IsAllOpeningTypesValid(CurrentMaterialType, 
                      beamCache,
                      deserializedObjectFromFile.Item.GetFullPath(PathToDirectory, ""));

                  MigrateOldOpeningHeadersSillsToCustomJoins.Migrate(deserializedObjectFromFile.Item);
               }
            }
         }
         catch
         {
            // ignored
         }
      }
   }
}
