/*
 * Takes a snapshot of a host element: its unique id, curve length, connector profile shape, width,
 * height and volume. Later it compares that snapshot with the element's current state to decide
 * whether the details inserted on the host must be reinserted. The constructor reads each value in
 * its own try block, so one failed lookup leaves only that field at its default: -1 length,
 * Invalid shape, or 0. IsReinsertNeeded checks the shape first. If the shape is unchanged, it
 * compares length, width, height, the inserted elements and then volume, and returns true at the
 * first difference.
 */
using ZenveFen.Revit.Extentions.MEP.Common;
using ZenveFen.Repository.Configuration;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.ElementUtils.GeometryUtils;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model {
	public class InsertedHostInfo {
		public string UId {
			get {
				return _uId;
			}
			set {
				_uId = value;
			}
		}
		public double Length {
			get {
				return _length;
			}
			set {
				_length = value;
			}
		}
		public ConnectorProfileType Shape {
			get {
				return _shape;
			}
			set {
				_shape = value;
			}
		}
		private double _width;
		private double _height;
		private double _volume;
		public double Volume {
			get {
				return _volume;
			}
			set {
				_volume = value;
			}
		}

		public double Height {
			get {
				return _height;
			}
			set {
				_height = value;
			}
		}

		public double Width {
			get {
				return _width;
			}
			set {
				_width = value;
			}
		}

		/// <summary>
		/// -1 marks a length that was never recorded, for example when reading the location curve
		/// threw or the parameterless constructor was used. While it is -1, IsReinsertNeeded skips
		/// every geometry comparison.
		/// </summary>
		double _length = -1;
		string _uId = string.Empty;
		/// <summary>
		/// Invalid makes IsShapeUnChanged accept any current shape, so a shape that could not be
		/// read never counts as a shape change.
		/// </summary>
		ConnectorProfileType _shape = ConnectorProfileType.Invalid;

		//Host
		public InsertedHostInfo() {
		}

		public InsertedHostInfo(Element host) {
			UId = host.UniqueId;
			try {
				Length = host.GetLocationCurveCurveRecalculated().Length;
			} catch {
			}
			try {
				Shape=HangersManager.GetShape(host);
			} catch {
			}
			try {
				Width = GetWidth(host);
			} catch {
			}
			try {
				Height = GetHeight(host);
			} catch {
			}
			try {
				Volume = GetVolume(host);
			} catch {
			}
		}

		/// <summary>
		/// Tries the localized label of the built-in curve width parameter first. If that value is
		/// missing or does not parse as a double, it falls back to a parameter named "Width". A
		/// failed TryParse leaves val at 0, so the result is 0 when neither lookup yields a number.
		/// </summary>
		private double GetWidth(Element host) {
			double val = 0.0;
			try {
				object obj = host.GetParameterValueInstaceOrType(LabelUtils.GetLabelFor(BuiltInParameter.RBS_CURVE_WIDTH_PARAM));
				if(obj==null || double.TryParse(obj.ToString(),out val)==false) {
					obj = host.GetParameterValueInstaceOrType("Width");
					if(obj!=null) {
						double.TryParse(obj.ToString(), out val);
					}
				}
			} catch {
			}
			return val;
		}

		/// <summary>
		/// For a HostObject, tries the computed volume, then section area, then a parameter named
		/// "Volume", and reads the value only when it is stored as a double. Any other element
		/// returns GetBeamH's result instead.
		/// </summary>
		private double GetVolume(Element host) {
			double val = 0.0;
			try {
				if(host is HostObject) {
					var el = host as HostObject;
					Parameter param = el.GetParameter(BuiltInParameter.HOST_VOLUME_COMPUTED);
					if(param==null) {
						param = el.GetParameter(BuiltInParameter.STRUCTURAL_SECTION_AREA); //Dependent on building material
						if(param==null) {
							param = el.GetParameter("Volume"); //Dependent on building material
						}
					}
					if(param!=null && param.StorageType==StorageType.Double) {
							val = param.AsDouble();
					}
				}
				else {
					val = host.GetBeamH();
				}
			} catch {
			}
			return val;
		}

		/// <summary>
		/// The casts unbox the parameter value, so a missing or non-double value throws inside the
		/// try and the method returns 0.
		/// </summary>
		private double GetHeight(Element host) {
			double val = 0.0;
			try {
				if(host is Wall) {
					val = (double)host.GetParameterValue(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
				}
				else if(host is Duct) {
					val = (double)host.GetParameterValue(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
				}
				else {
					val = host.GetBeamH();
				}
			} catch {
			}
			return val;
		}
			   
		public bool IsReinsertNeeded(Element host, UIApplication uiApplication) {
			bool hostCategoryChanged=false;
			return IsReinsertNeeded(host, out hostCategoryChanged, uiApplication);
		}

		/// <summary>
		/// A changed shape is reported only through shapeChanged while the method returns false, so
		/// callers must check the out flag. Any exception also yields false.
		/// </summary>
		public bool IsReinsertNeeded(Element host, out bool shapeChanged, UIApplication uiApplication) {
			shapeChanged = false;
			try {
				if(host != null && Length != -1) {
					if(IsShapeUnChanged(host)) {
						//Length changed
						if(!DoubleUtilities.IsDoublesEqual(Length, host.GetLocationCurveCurveRecalculated().Length)) {
							return true;
						}

						//Width changed
						if(!DoubleUtilities.IsDoublesEqual(Width, GetWidth(host))) {
							return true;
						}

						//Height changed
						if(!DoubleUtilities.IsDoublesEqual(Height, GetHeight(host))) {
							return true;
						}
						//Created element changed
						if(IsEqualElementInRuleAndHost(host, uiApplication)) {
							return true;
						}

						//Volume
						if(!DoubleUtilities.IsDoublesEqual(Volume, GetVolume(host))) {
							return true;
						}
					}
					else {
						shapeChanged = true;
					}
				}
				else if(host is Part) {
					//Created element changed
					if(IsEqualElementInRuleAndHost(host, uiApplication)) {
						return true;
					}
				}
			} catch {
			}
			return false;
		}

		/// <summary>
		/// Reads the host's persisted detail data and walks every inserted element id across all
		/// inserted configurations. It returns true as soon as an id is no longer in the active
		/// document, or a family instance has no host or a different host. It also returns true
		/// when some ids resolve to non-family-instance elements. Example: 3 ids, two family
		/// instances hosted here and one other element give countIn 3 and countInEls 2, so it
		/// returns true. It returns false when there is no host info.
		/// </summary>
		private bool IsEqualElementInRuleAndHost(Element host, UIApplication uiApplication) {
			int countIn = 0;
			int countInEls = 0;
			var instanceHostData = IHInfo.GetPersisteDetailHost(host);
			if(instanceHostData.HostInfo == null) {
				return false;
			}
			foreach(var insertedDetailsByConfig in instanceHostData.HostInfo.GetAllInsertedConfigurations()) {
				foreach(InsertedRulesList insertedRules in insertedDetailsByConfig.InsertedElementsToHost) {
					countIn += insertedRules.InsertedElementGUIDS.Count;
					foreach(var uid in insertedRules.InsertedElementGUIDS) {
						Element el = CollectorUtils.GetElement(uiApplication.ActiveUIDocument.Document, uid);
						if(el == null) {
							return true;
						}
						if(el is FamilyInstance) {
							var fi = el as FamilyInstance;
							if(fi.Host == null) {
								return true;
							}
							if(fi.Host.Id != host.Id) {
								return true;
							}
							countInEls++;
						}
					}
				}
			}
			if(countInEls != countIn) {
				return true;
			}
			return false;
		}

		bool IsShapeUnChanged(Element host) {
			return Shape == HangersManager.GetShape( host) || Shape == ConnectorProfileType.Invalid;
		}

	}
}
