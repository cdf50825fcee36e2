/*
 * Pairs a cutting plane for a plate end with the way that plane was obtained, plus optional
 * serializable settings that are created on first use.
 */
using Autodesk.Revit.DB;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public class EndLengthen
    {
        /// <summary>
        /// Only the type can change after construction; the plane stays fixed.
        /// </summary>
        public EndLengthenType LengthenType;
        public readonly Plane Plane;

        public AdditionalSerializableSettingsBase Settings { get; set; }

        public EndLengthen(Plane plane, EndLengthenType lengthenType = EndLengthenType.AutoCalculatedFromProfile)
        {
            this.Plane = plane;
            this.LengthenType = lengthenType;
        }

        /// <summary>A plane taken as the lengthen of an end, worked out from the profile.</summary>
        public static implicit operator EndLengthen(Plane plane)
        {
            // A null plane converts to null, not to an instance holding a null plane.
            return plane == null ? null : new EndLengthen(plane);
        }

        public EndLengthen(XYZ normal, XYZ origin, EndLengthenType lengthenType = EndLengthenType.AutoCalculatedFromProfile)
        {
            this.Plane = Plane.CreateByNormalAndOrigin(normal, origin);
            this.LengthenType = lengthenType;
        }

        public static EndLengthen CreateOrSetToPoint(EndLengthen endLengthen, XYZ origin, XYZ normal, double distance)
        {
            // Moves the origin by distance along normal and marks the result as externally
            // lengthened, for example origin (0,0,0), normal (1,0,0) and distance 2 give a plane
            // through (2,0,0) facing +X; a new instance is returned on every call.
            return new EndLengthen(normal, origin + normal * distance, EndLengthenType.ExternallyLengthenedByOtherElements);

        }


        public void SetSetting<T>(string key, T value)
        {
            // Settings is created lazily, so it stays null until the first setting is stored.
            if (this.Settings == null)
            {
                this.Settings = new AdditionalSerializableSettingsBase();
            }
            this.Settings.SetSerializedSetting(key, value);
        }



    }
}
