/*
 * Holds vertical-hole settings and five lists of hole instances, and gathers the Revit beams
 * created for those holes. Setting VertHoleSettings, or using the three-argument constructor,
 * initializes the additional tabs of the settings from the stud type. The setter derives the flags
 * from StudsType, and the constructor takes them from its arguments.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles
{
    public class VerticalHolesManager
    {
        private VerticalHolesInfo _vertHoleSettings;
        public VerticalHolesInfo VertHoleSettings
        {
            get
            {
                return _vertHoleSettings;
            }
            set
            {
                // The value is stored before initialization, so it is kept even when
                // InitAdditionalTabs throws or the value is null.
                _vertHoleSettings = value;
                try
                {
                    // The first flag is true for DetailsOnHorizontal, the second for
                    // DetailsOnStud, and both are false for any other stud type.
                    _vertHoleSettings.InitAdditionalTabs
                       (_vertHoleSettings.StudsType == StudType.DetailsOnHorizontal,
                       _vertHoleSettings.StudsType == StudType.DetailsOnStud);
                }
                catch { }
            }
        }

        /// <summary>
        /// All five lists start empty but can be replaced with null through their setters.
        /// </summary>
        public List<VerticalHoleInstance> Holes { get; set; } = new List<VerticalHoleInstance>();
        public List<VerticalHoleInstance> Holes1 { get; set; } = new List<VerticalHoleInstance>();
        public List<VerticalHoleInstance> Holes2 { get; set; } = new List<VerticalHoleInstance>();
        public List<VerticalHoleInstance> Holes3 { get; set; } = new List<VerticalHoleInstance>();
        public List<VerticalHoleInstance> Holes4 { get; set; } = new List<VerticalHoleInstance>();
        /// <summary>
        /// Leaves the settings null and performs no tab initialization.
        /// </summary>
        public VerticalHolesManager()
        {
        }
        public VerticalHolesManager(VerticalHolesInfo verticalHolesInfo, bool isDetailsOnHorizontal, bool isDetailsOnStud)
        {
            _vertHoleSettings = verticalHolesInfo;
            try
            {
                _vertHoleSettings.InitAdditionalTabs(isDetailsOnHorizontal, isDetailsOnStud);
            }
            catch { }
        }

        /// <summary>
        /// Collects beams from the created segments of Holes, then Holes1 through Holes4, in that
        /// order. A single try covers all five lists, so a hole with a null CreatedSegment stops
        /// the walk, and only the beams gathered so far are returned.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            List<FamilyInstance> allBeams = new List<FamilyInstance>();
            try
            {
                // The null-conditional skips a list that was set to null, without stopping the
                // walk.
                Holes?.ForEach(x =>
                {
                    allBeams.AddRange(x.CreatedSegment.GetAllBeams(doc));
                });

                Holes1?.ForEach(x =>
                {
                    allBeams.AddRange(x.CreatedSegment.GetAllBeams(doc));
                });

                Holes2?.ForEach(x =>
                {
                    allBeams.AddRange(x.CreatedSegment.GetAllBeams(doc));
                });

                Holes3?.ForEach(x =>
                {
                    allBeams.AddRange(x.CreatedSegment.GetAllBeams(doc));
                });

                Holes4?.ForEach(x =>
                {
                    allBeams.AddRange(x.CreatedSegment.GetAllBeams(doc));
                });
            }
            catch { }
            return allBeams;
        }
    }
}
