using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A brace of the frame: its line, where it was added, the settings it was made with and the
    /// members it runs between at its start and end.
    /// </summary>
    public class DiagonalFrameSegment : IProfileCurve
    {
        public DiagonalFrameSegment()
        {
        }

        public DiagonalFrameSegment(Curve curve, int number, FrameSide side, BraceAddPossiton position, bool buildInPlace, BracingInfo bracingSettings)
        {
            ProfileCurve = new ProfileCurve(curve);
            Number = number;
            Side = side;
            Position = position;
            BuildInPlace = buildInPlace;
            BracingSettings = bracingSettings;
            UID = Guid.NewGuid().ToString();
        }

        public string UID { get; set; }

        public int Number { get; set; }

        public FrameSide Side { get; set; }

        public ProfileCurve ProfileCurve { get; set; }

        public BraceAddPossiton Position { get; set; }

        public bool BuildInPlace { get; set; }

        public BracingInfo BracingSettings { get; set; }

        /// <summary>The members that the brace was picked on at its start and end.</summary>
        public BracingPickedPointInfo StartInfo { get; set; }

        public BracingPickedPointInfo EndInfo { get; set; }

        public bool BraceDrawDirectionIsFromTopToBottom { get; set; }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return ProfileCurve?.GetAllBeams(doc, true) ?? new List<FamilyInstance>();
        }

        /// <summary>Deletes the brace's beams; the brace keeps their ids, by which Delete Brace then takes it off the frame.</summary>
        public void RemoveAllBeams(Document doc)
        {
            GetAllBeams(doc).ForEach(x => doc.Delete(x.Id));
        }

        /// <summary>
        /// The brace's own settings to change; a brace made without them starts from a copy of the
        /// frame's settings for its kind (corner or plain brace).
        /// </summary>
        public BracingInfo GetBraceSettings(TotalFrame frame)
        {
            if (BracingSettings == null)
            {
                BracingInfo frameSettings = frame?.BracingManager?.BracingSettings;
                BracingSettings = frameSettings == null ? null : ObjectCopier.CloneXML(frameSettings);
            }
            return BracingSettings;
        }

        /// <summary>Makes the brace's settings the frame's settings for braces of its kind.</summary>
        public void SetBraceSettings(TotalFrame frame)
        {
            if (frame?.BracingManager == null || BracingSettings == null)
            {
                return;
            }
            if (BracingSettings.IsCornerBrace)
            {
                frame.BracingManager.CornerBracingSettings = BracingSettings;
            }
            else
            {
                frame.BracingManager.BracingSettings = BracingSettings;
            }
        }
    }
}
