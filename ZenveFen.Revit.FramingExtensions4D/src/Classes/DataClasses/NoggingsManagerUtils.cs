using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>The nogging sets of a frame, kept one to each row of noggings of its configuration.</summary>
    public static class NoggingsManagerUtils
    {
        /// <summary>
        /// Gives the frame a nogging set for each row of noggings of the configuration (the
        /// horizontal, vertical, free vertical and cut opening ones); with updateSettings the sets
        /// the frame has take the configuration's settings, else only the missing ones are made.
        /// </summary>
        public static void InitAllNoggingsManagers(FramingHost frameHost, TotalFrame frame, DefaultFrameInfo defaults, Document doc, bool updateSettings = true)
        {
            if (frame == null || defaults == null)
            {
                return;
            }
            if (frame.NoggingManagers == null || updateSettings)
            {
                frame.NoggingManagers = Sync(frame, frame.NoggingManagers, defaults.NoggingsConfiguration);
            }
            if (frame.VerticalNoggingManagers == null || updateSettings)
            {
                frame.VerticalNoggingManagers = Sync(frame, frame.VerticalNoggingManagers, defaults.VerticalNoggingsConfiguration);
            }
            if (frame.CutOpeningNoggingManagers == null || updateSettings)
            {
                frame.CutOpeningNoggingManagers = Sync(frame, frame.CutOpeningNoggingManagers, defaults.CutOpeningsConfiguration);
            }
            if (frame.VerticalFreeNoggingManager == null || updateSettings)
            {
                NoggingSettings free = defaults.VerticalFreeNoggingsConfiguration?.Noggings?.FirstOrDefault()
                                       ?? new NoggingSettings(defaults.DefaultVerticalFreeNoggingInfo);
                if (frame.VerticalFreeNoggingManager == null)
                {
                    frame.VerticalFreeNoggingManager = new NoggingsManager(free);
                }
                else
                {
                    frame.VerticalFreeNoggingManager.Settings = free;
                }
            }
        }

        /// <summary>
        /// A set for each row of the configuration: the set standing at that row keeps its pieces
        /// and takes the row's settings; a missing one is made.
        /// </summary>
        private static NoggingManagers Sync(TotalFrame frame, NoggingManagers existing, NoggingsConfiguration configuration)
        {
            var result = new NoggingManagers();
            var rows = configuration?.Noggings ?? new List<NoggingSettings>();
            for (int i = 0; i < rows.Count; i++)
            {
                NoggingsManager manager = existing?.Managers != null && i < existing.Managers.Count ? existing.Managers[i] : null;
                if (manager == null)
                {
                    manager = new NoggingsManager(rows[i]);
                }
                else
                {
                    manager.Settings = rows[i];
                }
                result.Managers.Add(manager);
            }
            return result;
        }

        /// <summary>
        /// Makes the nogging sets of a frame read from its host whole: a frame kept before the
        /// lists of sets gets its single sets (NoggingManager to NoggingManager8) as its list of
        /// horizontal sets, and a set kept with only its nogging settings gets them as its row.
        /// </summary>
        public static void RefreshNoggingsManagers(TotalFrame frame, FramingHost frameHost)
        {
            if (frame == null)
            {
                return;
            }
            if (frame.NoggingManagers == null || frame.NoggingManagers.Managers.Count == 0)
            {
                var single = new[] { frame.NoggingManager, frame.NoggingManager2, frame.NoggingManager3, frame.NoggingManager4,
                    frame.NoggingManager5, frame.NoggingManager6, frame.NoggingManager7, frame.NoggingManager8 }.Where(x => x != null).ToList();
                if (single.Count > 0)
                {
                    frame.NoggingManagers = new NoggingManagers { Managers = single };
                }
            }
            if (frame.VerticalNoggingManagers == null && frame.VerticalNoggingManager != null)
            {
                frame.VerticalNoggingManagers = new NoggingManagers { Managers = new List<NoggingsManager> { frame.VerticalNoggingManager } };
            }
            if (frame.CutOpeningNoggingManagers == null && frame.CutOpeningsManager != null)
            {
                frame.CutOpeningNoggingManagers = new NoggingManagers { Managers = new List<NoggingsManager> { frame.CutOpeningsManager } };
            }
            foreach (NoggingsManager manager in frame.GetNoggingManagers())
            {
                if (manager.Settings == null && manager.NoggingSettings != null)
                {
                    manager.Settings = new NoggingSettings(manager.NoggingSettings);
                }
            }
        }

        /// <summary>
        /// As many horizontal nogging sets as the frame's configuration has rows: the sets past
        /// that lose their members and go; missing ones are made.
        /// </summary>
        public static void SyncCount(Document doc, TotalFrame frame)
        {
            var rows = frame?.DefaultFrameInfo?.NoggingsConfiguration?.Noggings;
            if (rows == null)
            {
                return;
            }
            frame.NoggingManagers = frame.NoggingManagers ?? new NoggingManagers();
            var managers = frame.NoggingManagers.Managers;
            while (managers.Count > rows.Count)
            {
                NoggingsManager extra = managers[managers.Count - 1];
                FrameDeleter.Delete(extra, doc);
                managers.RemoveAt(managers.Count - 1);
            }
            for (int i = managers.Count; i < rows.Count; i++)
            {
                managers.Add(new NoggingsManager(rows[i]));
            }
        }

        public static NoggingsManager GetNoggingManagerByBeam(TotalFrame frame, Element beam)
        {
            return frame?.GetNoggingManagerByBeam(beam);
        }

        /// <summary>The array of the set's settings that the beam's row belongs to: the first for the pieces of the first array.</summary>
        public static ArrayNoggings GetArraySettingsByBeam(NoggingsManager manager, Element beam)
        {
            string uid = beam?.UniqueId;
            NoggingInfo settings = manager?.Settings?.Settings;
            if (uid == null || settings == null)
            {
                return null;
            }
            if (manager.Noggings2?.Any(x => x?.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(uid) == true) == true)
            {
                return settings.Array2;
            }
            return settings.Array1;
        }
    }
}
