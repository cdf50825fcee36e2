/*
 * Maps a part's join type and role to the configuration object that governs it. The two
 * GetPartEndConnectionSettings overloads pick connection settings for one end of a part. The
 * overload for SheathingConfigurationVM additionally chooses between outer and inner sheathing
 * entries by IsOuter, while the one for PartConfigurationVM has a single entry per corner kind.
 * GetSheathingLayout, GetSheathingOpeningOffsetAdditional and GetSheathingMarks share one
 * selection: IsFirst picks FirstLayer or SecondLayer, and IsOuter picks OuterSheathing or
 * InnerSheathing. Every method returns null when a lookup throws.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing
{
   public static class SheatingSettingsByJoin
   {
      /// <summary>
      /// L, V, LI and VI use the corner settings directly. The FLE, VFE, FLI, VFI, FTI and FE cases
      /// read the same kind of settings but pass true as the extra GetSettings argument, while FS
      /// does not. For example, FLE with IsOuter false resolves to
      /// LConnectionSettings.OuterCornerInnerSheatingSettings.GetSettings(partJoinInfo, true).
      /// </summary>
      internal static PartConnectionSettings GetPartEndConnectionSettings(SheathingConfigurationVM sheathingConfig, PartJoinInfo partJoinInfo, WallJoinType joinType, bool isStartJoin)
      {
         try
         {
            switch (joinType)
            {
               case WallJoinType.L:
                  if (partJoinInfo.IsOuter)
                  {
                     return sheathingConfig.LConnectionSettings.OuterCornerOuterSheatingSettings.GetSettings(partJoinInfo);
                  }
                  return sheathingConfig.LConnectionSettings.OuterCornerInnerSheatingSettings.GetSettings(partJoinInfo);
               case WallJoinType.V:
                  if (partJoinInfo.IsOuter)
                  {
                     return sheathingConfig.VConnectionSettings.OuterCornerOuterSheatingSettings.GetSettings(partJoinInfo);
                  }
                  return sheathingConfig.VConnectionSettings.OuterCornerInnerSheatingSettings.GetSettings(partJoinInfo);
               // A T join ignores IsOuter, so outer and inner sheathing share one settings entry.
               case WallJoinType.T:
                  return sheathingConfig.TConnectionSettings.Settings.GetSettings(partJoinInfo);
               // F and FTS depend on which end is asked for: the end side reads
               // FreeEndEndConnectionSheatingSettings and the start side
               // FreeEndConnectionSheatingSettings. In both, an outer part passes true to
               // GetSettings and an inner part does not.
               case WallJoinType.F:
               case WallJoinType.FTS:
                  var isEnd = !isStartJoin;
                  if (isEnd)
                  {
                     if (partJoinInfo.IsOuter)
                     {
                        return sheathingConfig.FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings.GetSettings(partJoinInfo, true);
                     }
                     return sheathingConfig.FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings.GetSettings(partJoinInfo);
                  }
                  if (partJoinInfo.IsOuter)
                  {
                     return sheathingConfig.FreeEndConnectionSettings.FreeEndConnectionSheatingSettings.GetSettings(partJoinInfo, true);
                  }
                  return sheathingConfig.FreeEndConnectionSettings.FreeEndConnectionSheatingSettings.GetSettings(partJoinInfo);
               case WallJoinType.LI:
                  if (partJoinInfo.IsOuter)
                  {
                     return sheathingConfig.LConnectionSettings.InnerCornerOuterSheatingSettings.GetSettings(partJoinInfo);
                  }
                  return sheathingConfig.LConnectionSettings.InnerCornerInnerSheatingSettings.GetSettings(partJoinInfo);
               case WallJoinType.VI:
                  if (partJoinInfo.IsOuter)
                  {
                     return sheathingConfig.VConnectionSettings.InnerCornerOuterSheatingSettings.GetSettings(partJoinInfo);
                  }
                  return sheathingConfig.VConnectionSettings.InnerCornerInnerSheatingSettings.GetSettings(partJoinInfo);
               // FE and FS read the same StartEndConnection outer or inner settings and differ
               // only in the extra true that FE passes.
               case WallJoinType.FE:
                  if (partJoinInfo.IsOuter)
                  {
                     return sheathingConfig.FreeEndConnectionSettings.StartEndConnectionOuterSheatingSettings.GetSettings(partJoinInfo, true);
                  }
                  return sheathingConfig.FreeEndConnectionSettings.StartEndConnectionInnerSheatingSettings.GetSettings(partJoinInfo, true);
               case WallJoinType.FS:
                  if (partJoinInfo.IsOuter)
                  {
                     return sheathingConfig.FreeEndConnectionSettings.StartEndConnectionOuterSheatingSettings.GetSettings(partJoinInfo);
                  }
                  return sheathingConfig.FreeEndConnectionSettings.StartEndConnectionInnerSheatingSettings.GetSettings(partJoinInfo);
               // FLI and VFI reuse the inner-corner settings of L and V joins, and FLE and VFE
               // reuse the outer-corner settings, each adding the true argument.
               case WallJoinType.FLI:
                  if (partJoinInfo.IsOuter)
                  {
                     return sheathingConfig.LConnectionSettings.InnerCornerOuterSheatingSettings.GetSettings(partJoinInfo, true);
                  }
                  return sheathingConfig.LConnectionSettings.InnerCornerInnerSheatingSettings.GetSettings(partJoinInfo, true);
               case WallJoinType.VFI:
                  if (partJoinInfo.IsOuter)
                  {
                     return sheathingConfig.VConnectionSettings.InnerCornerOuterSheatingSettings.GetSettings(partJoinInfo, true);
                  }
                  return sheathingConfig.VConnectionSettings.InnerCornerInnerSheatingSettings.GetSettings(partJoinInfo, true);
               case WallJoinType.FLE:
                  if (partJoinInfo.IsOuter)
                  {
                     return sheathingConfig.LConnectionSettings.OuterCornerOuterSheatingSettings.GetSettings(partJoinInfo, true);
                  }
                  return sheathingConfig.LConnectionSettings.OuterCornerInnerSheatingSettings.GetSettings(partJoinInfo, true);
               case WallJoinType.VFE:
                  if (partJoinInfo.IsOuter)
                  {
                     return sheathingConfig.VConnectionSettings.OuterCornerOuterSheatingSettings.GetSettings(partJoinInfo, true);
                  }
                  return sheathingConfig.VConnectionSettings.OuterCornerInnerSheatingSettings.GetSettings(partJoinInfo, true);
               case WallJoinType.FTI:
                  return sheathingConfig.TConnectionSettings.Settings.GetSettings(partJoinInfo, true);
            }
         }
         catch
         {
         }
         // Reached for any join type without a case, or after a swallowed exception. Callers then
         // receive null connection settings.
         return null;
      }
      /// <summary>
      /// Follows the same join-type mapping without an outer/inner split. L and FLE use
      /// OuterCorner, LI and FLI use InnerCorner, and likewise for V. T and FTI call
      /// TConnectionSettings.GetSettings directly.
      /// </summary>
      internal static PartConnectionSettings GetPartEndConnectionSettings(PartConfigurationVM sheathingConfig, PartJoinInfo partJoinInfo, WallJoinType joinType, bool isStartJoin)
      {
         try
         {
            switch (joinType)
            {
               case WallJoinType.L:
                  return sheathingConfig.LConnectionSettings.OuterCorner.GetSettings(partJoinInfo);
               case WallJoinType.V:
                  return sheathingConfig.VConnectionSettings.OuterCorner.GetSettings(partJoinInfo);
               case WallJoinType.T:
                  return sheathingConfig.TConnectionSettings.GetSettings(partJoinInfo);
               // For F and FTS this overload returns the free-end settings objects themselves
               // rather than calling GetSettings on them, choosing the end or start object by
               // isStartJoin.
               case WallJoinType.F:
               case WallJoinType.FTS:
                  var isEnd = !isStartJoin;
                  if (isEnd)
                  {
                     return sheathingConfig.FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings;
                  }
                  return sheathingConfig.FreeEndConnectionSettings.FreeEndConnectionSheatingSettings;
               case WallJoinType.LI:
                  return sheathingConfig.LConnectionSettings.InnerCorner.GetSettings(partJoinInfo);
               case WallJoinType.VI:
                  return sheathingConfig.VConnectionSettings.InnerCorner.GetSettings(partJoinInfo);
               case WallJoinType.FE:
                  return sheathingConfig.FreeEndConnectionSettings.StartEndConnectionSheatingSettings.GetSettings(partJoinInfo,true);
               case WallJoinType.FS:
                  return sheathingConfig.FreeEndConnectionSettings.StartEndConnectionSheatingSettings.GetSettings(partJoinInfo);
               case WallJoinType.FLI:
                  return sheathingConfig.LConnectionSettings.InnerCorner.GetSettings(partJoinInfo, true);
               case WallJoinType.VFI:
                  return sheathingConfig.VConnectionSettings.InnerCorner.GetSettings(partJoinInfo,true);
               case WallJoinType.FLE:
                  return sheathingConfig.LConnectionSettings.OuterCorner.GetSettings(partJoinInfo,true);
               case WallJoinType.VFE:
                  return sheathingConfig.VConnectionSettings.OuterCorner.GetSettings(partJoinInfo,true);
               case WallJoinType.FTI:
                  return sheathingConfig.TConnectionSettings.GetSettings(partJoinInfo,true);
            }
         }
         catch
         {
         }
         return null;
      }


      /// <summary>
      /// With the default IsFirst true and IsOuter false, the result is InnerSheathing.FirstLayer.
      /// With IsFirst false and IsOuter true, it is OuterSheathing.SecondLayer.
      /// </summary>
      internal static SheathingLayout GetSheathingLayout(SheathingConfigurationVM sheathingConfig, PartJoinInfo partJoinInfo)
      {
         SheathingLayout sheathingLayout = null;
         try
         {
            if (partJoinInfo.IsFirst)
            {
               if (partJoinInfo.IsOuter)
               {
                  sheathingLayout = sheathingConfig.SheatingLayoutSettings.OuterSheathing.FirstLayer;
               }
               else
               {
                  sheathingLayout = sheathingConfig.SheatingLayoutSettings.InnerSheathing.FirstLayer;
               }
            }
            else
            if (partJoinInfo.IsOuter)
            {
               sheathingLayout = sheathingConfig.SheatingLayoutSettings.OuterSheathing.SecondLayer;
            }
            else
            {
               sheathingLayout = sheathingConfig.SheatingLayoutSettings.InnerSheathing.SecondLayer;
            }
         }
         catch
         {
         }
         return sheathingLayout;
      }
      /// <summary>
      /// Uses the same first/second and outer/inner selection as GetSheathingLayout, but reads from
      /// AdditionalOpeningOffsets.
      /// </summary>
      internal static SheathingOpeningOffset  GetSheathingOpeningOffsetAdditional(SheathingConfigurationVM sheathingConfig, PartJoinInfo partJoinInfo)
      {
         SheathingOpeningOffset sheathingLayout = null;
         try
         {
            if (partJoinInfo.IsFirst)
            {
               if (partJoinInfo.IsOuter)
               {
                  sheathingLayout = sheathingConfig.AdditionalOpeningOffsets.OuterSheathing.FirstLayer;
               }
               else
               {
                  sheathingLayout = sheathingConfig.AdditionalOpeningOffsets.InnerSheathing.FirstLayer;
               }
            }
            else
            if (partJoinInfo.IsOuter)
            {
               sheathingLayout = sheathingConfig.AdditionalOpeningOffsets.OuterSheathing.SecondLayer;
            }
            else
            {
               sheathingLayout = sheathingConfig.AdditionalOpeningOffsets.InnerSheathing.SecondLayer;
            }
         }
         catch
         {
         }
         return sheathingLayout;
      }

      /// <summary>
      /// Uses the same selection again, reading from SheatingMarkSettings, and returns null if that
      /// path throws.
      /// </summary>
      internal static SheathingMarks GetSheathingMarks(SheathingConfigurationVM sheathingConfig, PartJoinInfo partJoinInfo)
      {
         SheathingMarks result = null;
         try
         {
            if (partJoinInfo.IsFirst)
            {
               if (partJoinInfo.IsOuter)
               {
                  result = sheathingConfig.SheatingMarkSettings.OuterSheathing.FirstLayer;
               }
               else
               {
                  result = sheathingConfig.SheatingMarkSettings.InnerSheathing.FirstLayer;
               }
            }
            else
            if (partJoinInfo.IsOuter)
            {
               result = sheathingConfig.SheatingMarkSettings.OuterSheathing.SecondLayer;
            }
            else
            {
               result = sheathingConfig.SheatingMarkSettings.InnerSheathing.SecondLayer;
            }
         }
         catch
         {
         }
         return result;
      }
   }
}
