using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The rows of noggings of one kind that a frame's settings hold.
    /// </summary>
    public class NoggingsConfiguration
    {
        /// <summary>
        /// No rows; XML reading fills them.
        /// </summary>
        public NoggingsConfiguration()
        {
        }

        /// <summary>
        /// The rows of the kind asked for, made from the settings' older single nogging fields:
        /// the eight standard rows, or the vertical, the free vertical or the cut-opening row.
        /// </summary>
        public NoggingsConfiguration(DefaultFrameInfo owner, bool isVertical = false, bool isFreeVertical = false, bool isCutOpenings = false)
        {
            if (owner == null)
            {
                return;
            }

            if (isVertical)
            {
                Noggings.Add(new NoggingSettings(owner.DefaultVerticalNoggingInfo));
            }
            else if (isFreeVertical)
            {
                Noggings.Add(new NoggingSettings(owner.DefaultVerticalFreeNoggingInfo));
            }
            else if (isCutOpenings)
            {
                Noggings.Add(new NoggingSettings(owner.DefaultCutOpeningsInfo));
            }
            else
            {
                foreach (NoggingInfo info in new[]
                         {
                             owner.DefaultNoggingInfo, owner.DefaultNoggingInfo2, owner.DefaultNoggingInfo3, owner.DefaultNoggingInfo4,
                             owner.DefaultNoggingInfo5, owner.DefaultNoggingInfo6, owner.DefaultNoggingInfo7, owner.DefaultNoggingInfo8,
                         })
                {
                    Noggings.Add(new NoggingSettings(info));
                }
            }
        }

        public List<NoggingSettings> Noggings { get; set; } = new List<NoggingSettings>();
    }
}
