/*
 * When the common framing settings turn panel framing off, V-joint configurations are marked to
 * cut plate ends by the connection angle. The DefaultFrameInfo overload marks the default wall
 * frame's four V connection configs. The TotalFrame overload does the same through its default
 * info and then marks each side segment whose join type is a V join. Null inputs and configs
 * without plate split info are skipped, and the flag is only ever set to true, never cleared.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.V
{
    public class IfDoNotMakePanelsThenVIsCutEnds
    {
        //For default frame info
        public void Process(DefaultFrameInfo defaultsFrameInfo)
        {
            if (defaultsFrameInfo?.DefaultWallFrame == null) { return; }

            if (!defaultsFrameInfo.DefaultCommonFramingSettings.FramePanels)
            {
                SetVJoinCutEndByConnectionAngle(defaultsFrameInfo.DefaultWallFrame.VConnectionConfig);
                SetVJoinCutEndByConnectionAngle(defaultsFrameInfo.DefaultWallFrame.VConnectionConfigFreeInner);
                SetVJoinCutEndByConnectionAngle(defaultsFrameInfo.DefaultWallFrame.VConnectionConfigFreeOutter);
                SetVJoinCutEndByConnectionAngle(defaultsFrameInfo.DefaultWallFrame.VConnectionConfigInternal);
            }
        }

        private void SetVJoinCutEndByConnectionAngle(RotatableConnectionBase vJoinConfig)
        {
            // A config with no plate split info has nowhere to hold the flag, so it is left
            // unchanged.
            if (vJoinConfig?.PlatesSplitInfo == null) { return; }

            vJoinConfig.PlatesSplitInfo.CutEndByConnectionAngle = true;
        }

        //For updating frame end segments
        public void Process(TotalFrame totalWallFrame)
        {
            if (totalWallFrame?.DefaultFrameInfo?.DefaultCommonFramingSettings == null) { return; }

            if (!totalWallFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels)
            {
                Process(totalWallFrame.DefaultFrameInfo);

                if (totalWallFrame.SideSegments != null)
                {
                    // Only side segments with V join types get their own connection config marked;
                    // other segments keep their current flag.
                    var vsForSet = totalWallFrame.SideSegments.FindAll(x => x.JoinType.IsVJoin());

                    foreach (var vs in vsForSet)
                    {
                        SetVJoinCutEndByConnectionAngle(vs.ConnectionConfig);
                    }
                }
            }
        }

      
    }
}
