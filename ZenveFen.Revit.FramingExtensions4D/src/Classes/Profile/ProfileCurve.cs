using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// The curve of a frame segment together with the framing beams that were placed along it.
    /// </summary>
    public class ProfileCurve
    {
        private SerializableCurve _curve = new SerializableCurve();
        private FramingBeamsManager _framingBeamsMngr = new FramingBeamsManager(true);

        public ProfileCurve()
        {
        }

        public ProfileCurve(Curve curve)
        {
            SetCurve(curve);
        }

        public SerializableCurve Curve
        {
            get => _curve;
            set => _curve = value;
        }

        public FramingBeamsManager FramingBeamsMngr
        {
            get => _framingBeamsMngr;
            set => _framingBeamsMngr = value;
        }

        /// <summary>Set once a frame copy has moved this curve, so that it is moved only once.</summary>
        public bool CopyFrameFixedThis { get; set; }

        public void SetCurve(Curve curve)
        {
            if (_curve == null)
            {
                _curve = new SerializableCurve();
            }
            _curve.SetCurve(curve);
        }

        public Curve GetCurve() => _curve?.GetCurve();

        public Line GetLine() => _curve?.GetLine();

        public XYZ GetStartPoint() => GetCurve()?.GetEndPoint(0);

        public XYZ GetEndPoint() => GetCurve()?.GetEndPoint(1);

        /// <summary>Unit vector from the start point to the end point.</summary>
        public XYZ GetVector()
        {
            XYZ start = GetStartPoint();
            XYZ end = GetEndPoint();
            if (start == null || end == null)
            {
                return null;
            }
            return (end - start).Normalize();
        }

        /// <summary>
        /// The beams placed along the curve that still stand in the document; with
        /// includeSplittedBeams, the pieces that the beams were split into too.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc, bool includeSplittedBeams = false)
        {
            var result = new List<FamilyInstance>();
            if (_framingBeamsMngr?.FramingBeams == null)
            {
                return result;
            }
            foreach (FramingBeam framingBeam in _framingBeamsMngr.FramingBeams.Where(x => x != null))
            {
                result.AddRange(framingBeam.GetBeamAndSplittedBeams(doc, includeSplittedBeams));
            }
            return result;
        }

        /// <summary>The places of the beams along the curve (a beam not placed yet included).</summary>
        public List<FramingBeam> GetAllFramingBeams()
        {
            return _framingBeamsMngr?.FramingBeams?.Where(x => x != null).ToList() ?? new List<FramingBeam>();
        }

        public bool HasFramingBeams() => GetAllFramingBeams().Count > 0;

        /// <summary>Whether a beam of the curve stands in the document.</summary>
        public bool HasBeams(Document doc) => GetAllBeams(doc).Count > 0;

        /// <summary>Whether a beam of the curve was split into pieces.</summary>
        public bool HasSplits() => GetAllFramingBeams().Any(x => x.SplittedBeams != null && x.SplittedBeams.Count > 0);

        public double GetLength() => GetCurve()?.Length ?? 0;

        /// <summary>The curve moved offset along direction (an arc keeps its radius).</summary>
        public Curve GetCurvePushed(XYZ direction, double offset)
        {
            Curve curve = GetCurve();
            if (curve == null || direction == null)
            {
                return curve;
            }
            return curve.CreateTransformed(Transform.CreateTranslation(direction.Normalize() * offset));
        }

        /// <summary>Deletes the beams placed along the curve from the document and forgets them.</summary>
        public void RemoveAllBeams(Document doc)
        {
            var framingBeams = _framingBeamsMngr?.FramingBeams;
            if (framingBeams == null)
            {
                return;
            }
            foreach (FramingBeam framingBeam in framingBeams)
            {
                framingBeam?.RemoveAll(doc);
            }
            framingBeams.Clear();
        }

        /// <summary>A copy of this curve that carries the beams placed along existing (when it has them).</summary>
        public ProfileCurve CopyWithBeamsOf(ProfileCurve existing)
        {
            var copy = new ProfileCurve(GetCurve());
            if (existing?.FramingBeamsMngr != null)
            {
                copy.FramingBeamsMngr = existing.FramingBeamsMngr;
            }
            return copy;
        }
    }
}
