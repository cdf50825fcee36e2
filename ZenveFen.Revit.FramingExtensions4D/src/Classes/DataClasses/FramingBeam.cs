using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// One beam placed by the framing: the unique id of its element, the pieces it was split into,
    /// and what its ends join to.
    /// </summary>
    public class FramingBeam
    {
        private static string START_SPLIT => SettingsConstants.StartSplitInfo;
        private static string END_SPLIT => SettingsConstants.EndSplitInfo;
        private static string TJOIN_SIMPLE_START_SPLIT => SettingsConstants.SimpleTSplitStartInfo;
        private static string TJOIN_SIMPLE_END_SPLIT => SettingsConstants.SimpleTSplitEndInfo;

        private List<FramingBeam> _splittedBeams = new List<FramingBeam>();
        private List<StringSetting> _settings = new List<StringSetting>();

        public FramingBeam()
        {
        }

        public FramingBeam(Element beam)
        {
            Initalize(beam, null);
        }

        public FramingBeam(Element beam, string tag)
        {
            Initalize(beam, tag);
        }

        /// <summary>
        /// A new beam in the place of previous: it keeps previous's settings and placing line, not
        /// its split pieces, which belong to the old element.
        /// </summary>
        public FramingBeam(Element beam, FramingBeam previous, string tag)
        {
            Initalize(beam, tag);
            if (previous != null)
            {
                Settings = previous.Settings?.ToList() ?? new List<StringSetting>();
                LocationCurve = previous.LocationCurve;
            }
        }

        /// <summary>Unique id of the beam element.</summary>
        public string UID { get; set; }

        /// <summary>Marks beams laid in the same row ("Row1", "Row2"...) of a plate.</summary>
        public string Tag { get; set; }

        /// <summary>The line the beam was placed on, where it is kept apart from the segment's curve.</summary>
        public SerializableCurve LocationCurve { get; set; }

        public List<FramingBeam> SplittedBeams
        {
            get => _splittedBeams;
            set => _splittedBeams = value;
        }

        public List<StringSetting> Settings
        {
            get => _settings;
            set => _settings = value;
        }

        [XmlIgnore]
        public PointAndElement JoinstoOnStart { get; set; }

        [XmlIgnore]
        public PointAndElement JoinstoOnEnd { get; set; }

        /// <summary>Takes the beam's uid; the tag stays as set.</summary>
        public void Initalize(Element beam)
        {
            UID = beam?.UniqueId;
        }

        public void Initalize(Element beam, string tag)
        {
            UID = beam?.UniqueId;
            Tag = tag;
        }

        public Element GetBeam(Document doc)
        {
            if (doc == null || string.IsNullOrEmpty(UID))
            {
                return null;
            }
            return doc.GetElement(UID);
        }

        /// <summary>This beam and its split pieces, this one first.</summary>
        public List<FramingBeam> GetFramingBeamAndSplittedFramingBeams()
        {
            var result = new List<FramingBeam> { this };
            if (_splittedBeams != null)
            {
                result.AddRange(_splittedBeams.Where(x => x != null));
            }
            return result;
        }

        /// <summary>
        /// The beam's element, and with includeSplittedBeams the elements of its split pieces; only
        /// those that stand in the document.
        /// </summary>
        public List<FamilyInstance> GetBeamAndSplittedBeams(Document doc, bool includeSplittedBeams = true)
        {
            var framingBeams = includeSplittedBeams ? GetFramingBeamAndSplittedFramingBeams() : new List<FramingBeam> { this };
            return framingBeams.Select(x => x.GetBeam(doc) as FamilyInstance).Where(x => x != null).ToList();
        }

        public bool IsBeamPresent(string uid)
        {
            if (string.IsNullOrEmpty(uid))
            {
                return false;
            }
            return GetFramingBeamAndSplittedFramingBeams().Any(x => x.UID == uid);
        }

        public bool IsRowBeam() => Tag != null && Tag.StartsWith("Row");

        /// <summary>True when the beam has been split into pieces.</summary>
        public bool HasSplits() => SplittedBeams != null && SplittedBeams.Count > 0;

        /// <summary>Deletes the beam and its split pieces from the document and forgets them.</summary>
        public void RemoveAll(Document doc)
        {
            foreach (FamilyInstance beam in GetBeamAndSplittedBeams(doc, true))
            {
                doc.Delete(beam.Id);
            }
            UID = null;
            _splittedBeams?.Clear();
        }

        public void SetSetting(string name, object value)
        {
            if (_settings == null)
            {
                _settings = new List<StringSetting>();
            }
            _settings.RemoveAll(x => x.Name == name);
            _settings.Add(new StringSetting { Name = name, Value = value?.ToString() });
        }

        public string GetSetting(string name) => _settings?.FirstOrDefault(x => x.Name == name)?.Value;

        public bool HasSetting(string name) => GetSetting(name) != null;

        public bool HasStartSplitInfo() => GetSetting(START_SPLIT) == true.ToString();

        public bool HasEndSplitInfo() => GetSetting(END_SPLIT) == true.ToString();

        public bool HasTJoinSimpleStartSplitInfo() => GetSetting(TJOIN_SIMPLE_START_SPLIT) == true.ToString();

        public bool HasTJoinSimpleEndSplitInfo() => GetSetting(TJOIN_SIMPLE_END_SPLIT) == true.ToString();

        /// <summary>A named value kept with the beam.</summary>
        public class StringSetting
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }
    }
}
