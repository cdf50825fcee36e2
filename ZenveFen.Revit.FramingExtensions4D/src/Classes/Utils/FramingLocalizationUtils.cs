/*
 * Looks up a localized string, letting floor and roof frames replace the general text with keys
 * ending in "Floor" or "Roof".
 */
using Ac.Mui;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

using System.Runtime.CompilerServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils {
    public static class FramingLocalizationUtils {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key, string defaultValue = "") {

            if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.FloorFrame) {

                if (!string.IsNullOrWhiteSpace(defaultValue)) {
                    // The fallback is evaluated first. For key "Title", the plain "Title" text is
                    // fetched, and it is used only if "TitleFloor" has no entry.
                    return Localization.GetString(key + "Floor", Localization.GetString(key, defaultValue));
                } else {
                    return Localization.GetString(key + "Floor", Localization.GetString(key));
                }
            } else {

                if (GLOBAL_STATE.IsRoof()) {

                    // Roofs chain three levels: "TitleRoof", then "TitleFloor", then "Title" with
                    // defaultValue. Here defaultValue is passed even when it is blank.
                    var resultFloor = Localization.GetString(key + "Floor", Localization.GetString(key, defaultValue));
                    return Localization.GetString(key + "Roof", resultFloor);

                } else {
                    if (!string.IsNullOrWhiteSpace(defaultValue)) {
                        return Localization.GetString(key, defaultValue);
                    } else {
                        return Localization.GetString(key);
                    }
                }
            }
        }

      
    }
}
