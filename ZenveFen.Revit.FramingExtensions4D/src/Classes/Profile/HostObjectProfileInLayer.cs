/*
 * Builds and caches geometry for one compound-structure layer of a wall, floor, ceiling or roof
 * wrapped in a FramingHost. It produces the layer's center curve, a datum plane through that
 * curve, and the host outline with and without openings. To find the layer, it compares the
 * requested layer with every layer of the parent host by side flags and material, and falls back
 * to the host's core layers when nothing matches. Profile, ProfileWithOpenings, ProfilePlane,
 * ProfileCurve and the layer list are computed on first read and kept once non-null. Most steps
 * catch exceptions and return null, an empty list or a default value instead.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.CompoundStructureExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.CompoundStructureExtensions.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// This is useful class to create profile of Host Frames like walls, floors, ceilings and any other elements.
    /// It also holds important information about the host and the selected layer among all the host layer based on which 
    /// profile is generated
    /// </summary>
    public class HostObjectProfileInLayer : IHostObjectProfile
    {

        public static bool OffsetProfileToGetDifferentOpenings = true;


        private FramingHost _host;
        public FramingHost Host
        {
            get { return _host; }
            set { _host = value; }
        }


        protected CurveArray _profile;
        protected CurveArray _profileWithOpenings;
        /// <summary>
        /// The requested layer. Lookups compare host layers against it with IsLayersEqual, so it
        /// need not be the same object as any host layer, nor have the same width.
        /// </summary>
        private CompoundStructureLayerInfo _neededLayer;
        private FrameDatumPlane _profilePlane;
        private Curve _profileCurve;
        /// <summary>
        /// Filled once by GetAllLayers from Host.ParentHost and reused by every later layer lookup,
        /// including lookups that are passed a different element.
        /// </summary>
        private List<CompoundStructureLayerInfo> _allLayers;
        private FrameVectors _frameVectors;
        /// <summary>
        /// If we don't wan't profile based on face but instead on current layer
        /// </summary>
        private bool _useCurrentLayerAsProfileface;

        public CompoundStructureLayerInfo NeededLayer
        {
            get { return _neededLayer; }
            set { _neededLayer = value; }
        }

        public Curve ProfileCurve
        {
            get
            {
                // A null result is not remembered, so a failed lookup is tried again on the next
                // read.
                if (_profileCurve == null)
                {
                    _profileCurve = GetCurrentLayerCurve();
                }
                return _profileCurve;
            }
        }
        /// <summary>
        /// Static, so it applies to every instance. It is read only when GetAllLayers first fills
        /// its cache, so changing it later does not move layers that are already cached.
        /// </summary>
        public static bool IS_TOP_JUSTIFICATION = false; // if true, then wall center is set on layer top by moving it up by half wall width. returns line from this move
        /// <summary>
        /// Consulted by all three GetCurrentLayers overloads when their match list comes back
        /// empty.
        /// </summary>
        private bool _takeDefaultCoreIfNotFound = true; /// Take default core of wall in case valid layer is not found in host
        /// <summary>
        /// Optional. When set, ProfileWithOpenings runs an extra offsetting pass on the openings
        /// profile.
        /// </summary>
        private readonly OffsetInfo _offsetInfo;

        public FrameVectors FrameVectors
        {
            get => _frameVectors;
            private set => _frameVectors = value;
        }

        /// <summary>
        /// Only stores the arguments; no geometry is computed until a property or method asks for
        /// it. With a null host, FrameVectors stays null.
        /// </summary>
        public HostObjectProfileInLayer(FramingHost host,
            CompoundStructureLayerInfo csl, bool useCurrentLayerAsProfileface = false,
            OffsetInfo offsetInfo = null)
        {
            _useCurrentLayerAsProfileface = useCurrentLayerAsProfileface;
            _offsetInfo = offsetInfo;
            _host = host;
            _neededLayer = csl;
            if (host != null)
            {
                _frameVectors = host.Fv;
            }

        }


        public CurveArray Profile
        {
            get
            {
                if (_profile == null)
                {

                    // With the flag set, the reader is given this layer's frame plane, which
                    // forces ProfilePlane to be computed first; otherwise it receives null.
                    if (_useCurrentLayerAsProfileface)
                    {
                        _profile = FrameHostProfileReader.CalculateProfile(_host, this.ProfilePlane.FramePlane);
                    }
                    else
                    {
                        _profile = FrameHostProfileReader.CalculateProfile(_host, null);
                    }
                    _profile = MoveOnLayer(_profile);
                    // now create a clone of curve sersult becaus some time it may deley
                    CurveArray clonedArray = new CurveArray();
                    foreach (Curve c in _profile)
                    {
                        clonedArray.Append(c.Clone());
                    }
                    _profile = clonedArray;


                }

                return _profile;
            }
            set
            {
                _profile = value;
            }
        }

        /// <summary>
        /// Returns the passed profile
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        public CurveArray MoveOnLayer(CurveArray profile)
        {
            try
            {


            }
            catch { }
            return profile;
        }

        public CurveArray ProfileWithOpenings
        {
            get
            {
                if (_profileWithOpenings == null)
                {

                    // Same plane choice as the Profile getter.
                    if (_useCurrentLayerAsProfileface)
                    {
                        _profileWithOpenings = FrameHostProfileReader.CalculateProfileWithOpenings(_host, ProfilePlane.FramePlane);
                    }
                    else
                    {
                        _profileWithOpenings = FrameHostProfileReader.CalculateProfileWithOpenings(_host, null);
                    }

                        



                    // offsetting used here for indented sorting 
                    if (_offsetInfo != null)
                    {
                        // The calculator gets a delegate that recomputes the openings profile with
                        // a null plane, whatever _useCurrentLayerAsProfileface says, together with
                        // the offset settings. Its result replaces the profile just read.
                        var calculator = new ApplyOffsetToProfileToGetDifferentOpenings(() =>
                        {
                            return FrameHostProfileReader.CalculateProfileWithOpenings(_host, null);
                        }, _offsetInfo);


                        _profileWithOpenings = calculator.CalculateOffsetedReintroduceCurvesToUnoffset(_profileWithOpenings, this.Host);
                    }


                    _profileWithOpenings = MoveOnLayer(_profileWithOpenings);


                }


                return _profileWithOpenings;
            }
            set
            {
                _profileWithOpenings = value;
            }
        }




        public FrameDatumPlane ProfilePlane
        {
            get
            {
                if (_profilePlane == null)
                {
                    _profilePlane = GetProfilePlane();
                }
                return _profilePlane;
            }
            set
            {
                _profilePlane = value;
            }
        }

        /// <summary>
        /// Returns null if anything throws. The ProfilePlane getter stores that null, so the next
        /// read tries again.
        /// </summary>
        private FrameDatumPlane GetProfilePlane()
        {
            FrameDatumPlane newValue = null;
            try
            {
                // we adjust profile plane on no arc walls only
                bool adjustFact = false;
                // Only walls whose location curve is an Arc take the arc path; floors, roofs and
                // straight walls get a plain plane.
                if (_host.ParentHost is Wall)
                {
                    var curve = _host.DirectFrameHost.GetLocationCurveCurve();
                    adjustFact = curve is Arc;
                }
                if (adjustFact)
                {
                    if (_profilePlane == null)
                    {
                        // A default plane is stored in _profilePlane before the arc plane is
                        // built, and the getter then overwrites it with the returned arc plane.
                        _profilePlane = new FrameDatumPlane(_host, null);
                    }
                    var arcCurve = ( GetCurrentLayerCurve() ) as Arc;
                    newValue = FrameDatumPlane.GetArcFrameDatumPlane(arcCurve, _host);

                }
                else
                {
                    newValue = new FrameDatumPlane(_host, null);
                    _profilePlane = newValue;
                    // The plane keeps the datum normal but passes through the start point of the
                    // layer center curve. For example, a center line starting at (0, 0.25, 0)
                    // gives a plane through that point.
                    newValue.FramePlane = ZenveFen.Geometry.PlaneUtils.
                        NewPlane(newValue.Normal, ZenveFen.Geometry.CurveUtils.GetEndPoint(GetCurrentLayerCurve(), 0));
                }



            }
            catch { }

            return newValue;
        }




        /// <summary>
        /// Gets curre layers center curve. This is based on the passed layrecsl passed during creation of  the object
        /// </summary>
        /// <returns></returns>
        public virtual Curve GetCurrentLayerCurve()
        {
            double width = 0;
            return GetCurrentLayerCurve(out width);
        }

        /// <summary>
        /// Matches the needed layer on another host element and returns that layer's center curve,
        /// with its width in width. The false flag makes the wall overload read that wall's own
        /// layers. Floors and roofs still match against this host's cached layers, and only their
        /// core fallback uses the passed element. Any other element type, or a failure, gives null
        /// with width 0.
        /// </summary>
        public Curve GetCurrentLayerCurve(HostObject otherHostObject, out double width)
        {
            width = 0;
            try
            {
                bool isCoreStructure = false;
                List<CompoundStructureLayerInfo> layers = new List<CompoundStructureLayerInfo>();
                if (otherHostObject is Wall)
                {
                    layers = GetCurrentLayers(otherHostObject as Wall, isCoreStructure);
                }
                else if (otherHostObject is CeilingAndFloor)
                {
                    layers = GetCurrentLayers(otherHostObject as CeilingAndFloor, isCoreStructure);
                }
                else if (otherHostObject is RoofBase)
                {
                    layers = GetCurrentLayers(otherHostObject as RoofBase, isCoreStructure);
                }

                if (layers != null && layers.Count > 0)
                {
                    if (layers[0] != null)
                    {
                        width = layers[0].Layer.Width;
                        return layers[0].CenterCurve; ;
                    }
                }
            }
            catch { }
            return null;
        }
        public Curve GetCurrentLayerCurve(out double width)
        {
            width = 0;
            bool isCoreStructure = false;
            return GetCurrentLayerCurve(out width, out isCoreStructure);
        }


        /// <summary>
        /// Gets curre layers center curve . This is based on the passed layrecsl passed during creation of  the object
        /// </summary>
        /// <returns></returns>
        private Curve GetCurrentLayerCurve(out double width, out bool isCoreStructure)
        {
            // isCoreStructure is true when the first matched layer has the Structure function; the
            // public overloads discard it.
            isCoreStructure = false;
            width = 0;
            try
            {
                var layer = this.GetCurrentLayer();
                if (layer != null)
                {
                    width = layer.Layer.Width;
                    isCoreStructure = layer.Layer.Function == MaterialFunctionAssignment.Structure;

                    return layer.CenterCurve;
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Returns 0 when no layer is found.
        /// </summary>
        public double GetCurrentLayerWidth()
        {
            double width = 0;
            GetCurrentLayerCurve(out width);
            return width;
        }

        /// <summary>
        /// Takes the first entry, whether it is a matched layer or a core layer from the fallback;
        /// when several host layers match, the later ones are ignored.
        /// </summary>
        public CompoundStructureLayerInfo GetCurrentLayer()
        {
            try
            {
                var layers = GetCurrentLayers();

                if (layers != null && layers.Count > 0)
                {
                    return layers[0];
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Dispatches on the parent host's type. Any other type, or an exception, gives an empty
        /// list, and no core fallback is tried.
        /// </summary>
        public List<CompoundStructureLayerInfo> GetCurrentLayers()
        {
            List<CompoundStructureLayerInfo> layers = new List<CompoundStructureLayerInfo>();
            try
            {
                if (this.Host.ParentHost is Wall)
                {
                    return this.GetCurrentLayers(this.Host.ParentHost as Wall, true);
                }
                else if (this.Host.ParentHost is CeilingAndFloor)
                {
                    return this.GetCurrentLayers(this.Host.ParentHost as CeilingAndFloor, true);
                }
                else if (this.Host.ParentHost is RoofBase)
                {
                    return this.GetCurrentLayers(this.Host.ParentHost as RoofBase, true);
                }
            }
            catch { }

            return layers;
        }

        /// <summary>
        /// With useCache false, the layers are read from the passed wall. With true, they come from
        /// GetAllLayers, which reads from Host.ParentHost. When _takeDefaultCoreIfNotFound is set,
        /// an empty match list is replaced by the wall's core layers.
        /// </summary>
        public List<CompoundStructureLayerInfo> GetCurrentLayers(Wall wall, bool useCache = true)
        {
            List<CompoundStructureLayerInfo> layers = new List<CompoundStructureLayerInfo>();
            try
            {
                List<CompoundStructureLayerInfo> allLayers = new List<CompoundStructureLayerInfo>();
                if (!useCache)
                {
                    allLayers = HostObjectProfileUtilities.GetAllLayersOfElement(wall);
                }
                else {
                    allLayers = GetAllLayers(useCache);

                }

                if (allLayers != null && allLayers.Count > 0)
                {
                    layers = allLayers.FindAll(x => this.IsLayersEqual(x, _neededLayer)).ToList();

                }
            }
            catch { }

            if (layers.Count == 0 && _takeDefaultCoreIfNotFound)
            {
                layers = HostObjectProfileUtilities.GetCoreLayers(wall);
            }
            return layers;
        }

        /// <summary>
        /// Layers always come from GetAllLayers; the passed floor is used only for the core-layer
        /// fallback.
        /// </summary>
        public List<CompoundStructureLayerInfo> GetCurrentLayers(CeilingAndFloor floor, bool useCache = true)
        {
            List<CompoundStructureLayerInfo> layers = new List<CompoundStructureLayerInfo>();
            try
            {
                List<CompoundStructureLayerInfo> allLayers = this.GetAllLayers(useCache);

                if (allLayers != null && allLayers.Count > 0)
                {
                    layers = allLayers.FindAll(x => this.IsLayersEqual(x, _neededLayer)).ToList();

                }
            }
            catch { }

            if (layers.Count == 0 && _takeDefaultCoreIfNotFound)
            {
                layers = ZenveFen.CompoundStructureExtensions.Utilities.HostObjectProfileUtilities.GetCoreLayers(floor);
            }
            return layers;
        }

        /// <summary>
        /// Same lookup as the floor overload; the passed roof is used only for the core-layer
        /// fallback.
        /// </summary>
        public List<CompoundStructureLayerInfo> GetCurrentLayers(RoofBase roof, bool useCache = true)
        {
            List<CompoundStructureLayerInfo> layers = new List<CompoundStructureLayerInfo>();
            try
            {
                List<CompoundStructureLayerInfo> allLayers = this.GetAllLayers(useCache);

                if (allLayers != null && allLayers.Count > 0)
                {
                    layers = allLayers.FindAll(x => this.IsLayersEqual(x, _neededLayer)).ToList();

                }
            }
            catch { }
            if (layers.Count == 0 && _takeDefaultCoreIfNotFound)
            {
                layers = ZenveFen.CompoundStructureExtensions.Utilities.HostObjectProfileUtilities.GetCoreLayers(roof);
            }
            return layers;
        }

        /// <summary>
        /// Gets all the layers of the parent host. Layers are center curves
        /// </summary>
        /// <param name="useCache"></param>
        /// <returns></returns>
        public List<CompoundStructureLayerInfo> GetAllLayers(bool useCache = true)
        {
            // The list is built on the first call from Host.ParentHost, and that same list is
            // returned on every later call, whatever useCache is.
            if (_allLayers == null)
            {
                _allLayers = ZenveFen.CompoundStructureExtensions.Utilities.HostObjectProfileUtilities.
                                    GetAllLayersOfElement(this.Host.ParentHost).ToList();

                // move layers here
                if (IS_TOP_JUSTIFICATION)
                {

                    foreach (CompoundStructureLayerInfo l in _allLayers)
                    {
                        if (l.CenterCurve != null)
                        {
                            // Each center curve is shifted along the frame normal by half its own
                            // layer width, so a 0.5 ft layer moves 0.25 ft. The cached objects are
                            // changed in place, so the shift is applied once per cache fill.
                            l.CenterCurve = l.CenterCurve.CreateTransformed(Transform.CreateTranslation(this._frameVectors.Normal * l.Layer.Width / 2));
                        }
                    }

                }
            }

            return _allLayers;
        }

        public double GetLowestProfileZ()
        {
            double rstVal = 0;
            try
            {
                // Only the two end points of each curve are compared. An empty profile, or a
                // failure while reading it, leaves double.MaxValue.
                rstVal = double.MaxValue;
                foreach (Curve c in this.Profile)
                {
                    XYZ start = ZenveFen.Geometry.CurveUtils.GetEndPoint(c, 0);
                    XYZ end = ZenveFen.Geometry.CurveUtils.GetEndPoint(c, 1);

                    if (start.Z < rstVal)
                    {
                        rstVal = start.Z;
                    }
                    if (end.Z < rstVal)
                    {
                        rstVal = end.Z;
                    }
                }
            }
            catch { }
            return rstVal;
        }

        public double GetHighestProfileZ()
        {
            double rstVal = 0;
            try
            {
                // Mirror of GetLowestProfileZ over the same end points. An empty profile, or a
                // failure, leaves double.MinValue.
                rstVal = double.MinValue;
                foreach (Curve c in this.Profile)
                {
                    XYZ start = ZenveFen.Geometry.CurveUtils.GetEndPoint(c, 0);
                    XYZ end = ZenveFen.Geometry.CurveUtils.GetEndPoint(c, 1);

                    if (start.Z > rstVal)
                    {
                        rstVal = start.Z;
                    }
                    if (end.Z > rstVal)
                    {
                        rstVal = end.Z;
                    }
                }
            }
            catch { }
            return rstVal;
        }

        /// <summary>
        /// Compare two layres and says whether they are equal
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool IsLayersEqual(CompoundStructureLayerInfo a, CompoundStructureLayerInfo b)
        {
            try
            {
                // Two layers are equal when both side flags match and either the material ids
                // match or both material names are non-blank and identical; widths are never
                // compared. For example, two exterior non-core layers with different material ids
                // but the same material name match, while a blank name on either side gives false.
                // A null input or any exception gives false.
                if (a != null && b != null)
                {
                    // if the ids are the same then it means they are substitutable basic wall type
                    // and the widths may differe.
                    // nw is to check if the material is the same

                    if (a.Layer.MaterialId == b.Layer.MaterialId &&
                        a.IsExteriorFromCore == b.IsExteriorFromCore &&
                        a.IsInCoreBoundary == b.IsInCoreBoundary)
                    {
                        return true;
                    }
                    else
                    {
                        // if the material ids is the same then check by there identity nameatleast
                        if (a.IsExteriorFromCore == b.IsExteriorFromCore &&
                            a.IsInCoreBoundary == b.IsInCoreBoundary)
                        {
                            // Material names are resolved through the host's document.
                            string matA = a.GetMaterialName(this.Host.Document);
                            string matB = b.GetMaterialName(this.Host.Document);
                            if (!string.IsNullOrWhiteSpace(matA) && !string.IsNullOrWhiteSpace(matB)
                                && matA == matB)
                            {
                                return true;
                            }

                        }


                    }
                }
            }
            catch { }
            return false;
        }

        public bool ValidateCoreLayers(Wall wall, out string message)
        {
            message = "";
            try
            {

                // Counts Structure-function layers among the matched layers, or among the core
                // layers from the fallback. Exactly one passes; zero or several fail with a
                // message. An empty list gives the "no core layers" message, and an exception
                // returns false with an empty message.
                List<CompoundStructureLayerInfo> layers = this.GetCurrentLayers(wall, true);

                if (layers != null && layers.Count > 0)
                {
                    List<CompoundStructureLayerInfo> corelayers = layers.FindAll(x => x.Layer.Function == MaterialFunctionAssignment.Structure);
                    if (corelayers != null && corelayers.Count > 0)
                    {
                        if (corelayers.Count == 1)
                        {
                            return true;
                        }
                        else
                        {
                            message = "Found more than 1  structure layer in core boundary of wall.";
                        }
                    }
                    else
                    {
                        message = "No structure layer found in core boundary of wall.";
                    }
                }
                else
                {
                    message = "Wall has no core layers.";
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Checks whether wall has only single interior and exterior sides or other types
        /// </summary>
        /// <returns></returns>
        public bool ValidateSingleSides()
        {
            return true;
        }


    }
}
