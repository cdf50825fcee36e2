using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile {
	public class FrameVectors : FrameVectorBase {
		/// <summary>Set when the vectors were mirrored to view the frame from its other face.</summary>
		public bool Fliped { get; set; }
		/// <summary>The transform the frame's members are parsed with; none applied by default.</summary>
		public Transform AppliedTransform { get; set; } = Transform.Identity;
		public FrameVectors() : base() {
		}
		public FrameVectors(Autodesk.Revit.DB.HostObject frameFrameHost):base(frameFrameHost) {
			
		}
		public FrameVectors(FramingHost frameFrameHost) : base(frameFrameHost.Fv) {
		}
		public FrameVectors(FrameVectorBase frameVectorBase) : base(frameVectorBase) {
		}
		public static new FrameVectors Create(XYZ n, XYZ leftToRight, XYZ bottomToTop) {
			var baseVector = FrameVectorBase.Create(n, leftToRight, bottomToTop);
			if (baseVector != null) {
				return new FrameVectors(baseVector);
			}
			return null;
		}

		/// <summary>
		/// The position vectors of a profile lying in the frame with the given normal: Left and
		/// Right against and along LeftToRight, Bottom and Top along BottomToTop, Back and Front
		/// against and along the normal.
		/// </summary>
		public PositionVectors GetPV(XYZ normal) {
			return new PositionVectors {
				Left = LeftToRight.Negate(), Right = LeftToRight,
				Bottom = BottomToTop.Negate(), Top = BottomToTop,
				Back = normal.Negate(), Front = normal
			};
		}

		/// <summary>
		/// Normal is taken as the external side and flipped by Rotate180. An explicit possition
		/// overrides the nogging AddToSide setting. ToInternalSide then flips it again.
		/// </summary>
		public XYZ PickInternalExternal(AdditionalElementCreateData createData, BraceAddPossiton possition = BraceAddPossiton.NONE) {
			XYZ externalVector = Normal;
			if (createData.Rotate180) {
				externalVector = externalVector.Negate();
			}
			BraceAddPossiton selectPossiton = createData.NoggingSettings.Settings.AddToSide;
			if (possition != BraceAddPossiton.NONE)
				selectPossiton = possition;
			externalVector = PickInternalExternal(selectPossiton, externalVector);
			return externalVector;
		}

		public XYZ PickInternalExternal(BraceAddPossiton possition, XYZ externalVector) {
			if (possition == BraceAddPossiton.ToInternalSide) {
				return externalVector.Negate();
			}
			return externalVector;
		}

		/// <summary>
		/// Walls map the axes in the order (LeftToRight, Normal, BottomToTop). Other host types put
		/// BottomToTop second and Normal third, per the global host type.
		/// </summary>
		public Transform GetTransformTo(FrameVectors to, XYZ origin) {
			if (GLOBAL_STATE.FRAME_HOST_TYPE == FRAME_HOST_TYPE.WALL) {
				return TransformUtils.GetTransformToXYZPlane(LeftToRight, Normal, BottomToTop, to.LeftToRight, to.Normal, to.BottomToTop, origin);
			} else {
				return TransformUtils.GetTransformToXYZPlane(LeftToRight, BottomToTop, Normal, to.LeftToRight, to.BottomToTop, to.Normal, origin);
			}
		}
	}
}
