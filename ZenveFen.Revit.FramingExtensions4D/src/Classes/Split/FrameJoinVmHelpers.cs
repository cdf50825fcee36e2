/*
 * Builds the per-plate editing rows for one plate block and keeps the stored split settings
 * aligned with the block's items. PlateBlockSplitShortenVm pairs the nth definition item with the
 * nth FrameJoinSplitData in a PlateSplitShortenSettings. CreateSplitParameters must run first: it
 * picks the UI data and column visibility, resizes the settings list with Synch, then rebuilds the
 * rows. TopAndBottomPlateSplitShortenSettings seeds top and bottom plate settings from an end
 * connection's split info. PlateSplitShortenSettings answers whether any entry has an active split
 * or shorten, or whether all lengthen distances are zero.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ZenveFen.ElementExtentions.StorageClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    public class PlateBlockSplitShortenVm
    {
        private readonly PlateSettings _plateSettings;
        private readonly PlateSplitShortenSettings _plateSplitSettings;
        /// <summary>
        /// RefreshItems replaces this collection with a new one, and the class raises no change
        /// notification, so a binding sees the new rows only if it re-reads the property.
        /// </summary>
        public ObservableCollection<PlateItemAndSplitShortenSettings> PlateItems { get; set; }

        public CustomConnectionBaseUiData UiData { get; set; } = new CustomConnectionBaseUiData();
        public FrameJoinSplitDataVmColumnVisibility ColumnsVisibility { get; set; }
        public string GroupBoxName { get; set; }

        public PlateBlockSplitShortenVm(PlateSplitShortenSettings plateSplitSettings, PlateSettings plateSettings, 
            string groupBoxName)
        {
            this._plateSplitSettings = plateSplitSettings;
            this._plateSettings = plateSettings;
            
            GroupBoxName = groupBoxName;
        }

        public void CreateSplitParameters(bool isVJoin,
            bool isTJoin, CustomConnectionBaseUiData uiData, WallJoinType connectionType)
        {
            

            // UiData is taken from the plate block itself, or from the caller when the block has
            // none, and the caller's available types are used only when it has none.
            this.UiData = this._plateSettings.Block.UiData ?? uiData;
            // Runs when the chosen UiData has a null or empty type list. Assigning here writes
            // into the block's own UiData object when that one was chosen.
            if (UiData?.AllAvailableTypes?.Any() != true)
            {
                this.UiData.AllAvailableTypes = uiData?.AllAvailableTypes;
            }

            // Identity comes from the UiData chosen above (the block's, when it has one), so
            // column visibility follows the block.
            this.ColumnsVisibility = new FrameJoinSplitDataVmColumnVisibility(isTJoin, isVJoin, this.UiData?.Identity, connectionType);

            // Synch must come before RefreshItems, which indexes PlateSplitData by item position
            // and would go out of range if the list were shorter than the item list.
            this._plateSplitSettings.Synch(this._plateSettings.Block);
            RefreshItems(isTJoin);
        }

        /// <summary>
        /// Assumes PlateSplitData has at least as many entries as the block definition has items,
        /// which Synch guarantees.
        /// </summary>
        public void RefreshItems(bool isTJoin)
        {
            this.PlateItems = new  ObservableCollection<PlateItemAndSplitShortenSettings>();
            // The index pairs each definition item with the split data entry at the same position.
            int indx = 0;
            foreach (var pi in _plateSettings.Block.Definition.Items)
            {
                this.PlateItems.Add(new PlateItemAndSplitShortenSettings(pi, 
                  new FrameJoinSplitDataVm(  this._plateSplitSettings.PlateSplitData[indx], 
                    isTJoin)));

                indx++;
            }
        }

    }


    public class PlateItemAndSplitShortenSettings
    {
        public CustomJoinItemWithType Item { get; set; }
        public FrameJoinSplitDataVm SplitSettings { get; set; }

        public PlateItemAndSplitShortenSettings(CustomJoinItemWithType item, FrameJoinSplitDataVm splitSettings)
        {
            this.Item = item;
            this.SplitSettings = splitSettings;
        }
    }

    public class TopAndBottomPlateSplitShortenSettings
    {
        public bool IsExpanded { get; set; }
        public bool CutEndByConnectionAngle { get; set; }
        public PlateSplitShortenSettings TopPlate { get; set; }
        public PlateSplitShortenSettings BottomPlate { get; set; }

        public TopAndBottomPlateSplitShortenSettings()
        {
        }

        /// <summary>
        /// A null connection or one without split info falls back to a default FrameJoinSplitData.
        /// Each plate's list receives the result of a separate CloneXML call, not the connection's
        /// own object.
        /// </summary>
        public TopAndBottomPlateSplitShortenSettings(RotatableConnectionBase endConnection)
        {
            var fd = endConnection?.FrameJoinSpitInfo;
            if (fd == null)
            {
                fd = new FrameJoinSplitData();
            }

            this.TopPlate = new PlateSplitShortenSettings()
            {
                PlateSplitData = new System.Collections.Generic.List<FrameJoinSplitData>() { fd.CloneXML() }
            };


            this.BottomPlate = new PlateSplitShortenSettings()
            {
                PlateSplitData = new System.Collections.Generic.List<FrameJoinSplitData>() { fd.CloneXML() }
            };

            // Taken from the same source, so it is the default value when no split info exists.
            this.CutEndByConnectionAngle = fd.CutEndByConnectionAngle;
        }

        /// <summary>
        /// True only when both the top and the bottom plate report all-zero lengthen distances.
        /// </summary>
        public bool LengthenIsZero()
        {
            return TopPlate.LengthenIsZero() && BottomPlate.LengthenIsZero();
        }

    }

    public class PlateSplitShortenSettings
    {
        
        public System.Collections.Generic.List<FrameJoinSplitData> PlateSplitData { get; set; } = new System.Collections.Generic.List<FrameJoinSplitData>();

        public PlateSplitShortenSettings()
        {
        }

        /// <summary>
        /// Resizes the list to the block's item count while keeping existing entries at lower
        /// indexes. With 5 entries and 3 items, entries 3 and 4 are removed; with 1 entry and 3
        /// items, two defaults are appended. Any exception, for example from a null block, is
        /// swallowed and leaves the list as it stood.
        /// </summary>
        public void Synch(CustomConnectionBase plateBlock)
        {
            try
            {
                if (this.PlateSplitData == null)
                {
                    this.PlateSplitData = new System.Collections.Generic.List<FrameJoinSplitData>();
                }

                var c = plateBlock.Definition.Items.Count;

                if (this.PlateSplitData.Count > c)
                {
                    this.PlateSplitData.RemoveRange(c, PlateSplitData.Count - c);
                }
                else if (this.PlateSplitData.Count < c)
                {
                    // Runs from Count+1 to c inclusive, that is c − Count times, adding exactly
                    // the missing number of entries.
                    for (int i = this.PlateSplitData.Count + 1; i <= c; i++)
                    {
                        this.PlateSplitData.Add(new FrameJoinSplitData());
                    }
                }


            }
            catch
            {
            }

        }

        /// <summary>
        /// A null list gives false.
        /// </summary>
        public bool HasActiveSplits()
        {
            return this.PlateSplitData?.Any(item=>item.HasSplitAndValidStudNumber()) == true;
        }

        public bool HasActiveShorten()
        {
            return this.PlateSplitData?.Any(item => item.HasShortenAndValidStudNumber()) == true;
        }

        /// <summary>
        /// A null list gives false, but an empty list gives true because All holds vacuously.
        /// </summary>
        public bool LengthenIsZero()
        {
            return this.PlateSplitData?.All(item =>item.LengthenDistance.IsZero()) == true;
        }
    }
}
