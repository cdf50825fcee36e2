using System;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.PersistanceUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The identity of an opening's element as stored on the element: its UniqueId when the frame
    /// was made, so that a copy of the element (which gets a new UniqueId) is matched to the
    /// opening it was copied from. Kept as XML in the element's extensible storage.
    /// </summary>
    [Serializable]
    public class FrameOpeningidentityInfo
    {
        private static readonly GeneralElementSchema<FrameOpeningidentityInfo> Storage = new GeneralElementSchema<FrameOpeningidentityInfo>(
            new Guid("6D2F8A41-3B7C-4E95-A0D1-7C8E9F0A1B2C"), "tools4Revit_FrameOpeningIdentity", "The UniqueId of a framed opening", "FrameOpeningIdentity");

        public string OpeningUID { get; set; } = "";

        /// <summary>Records on the opening's element its own UniqueId.</summary>
        public static void Persist(Element opening)
        {
            if (opening != null)
            {
                new FrameOpeningidentityInfo { OpeningUID = opening.UniqueId }.PersistOn(opening);
            }
        }

        /// <summary>The identity stored on the element; null when it holds none or it can't be read.</summary>
        public static FrameOpeningidentityInfo GetStudInfoFromElement(Element element)
        {
            try
            {
                return element == null ? null : Storage.GetInfo(element);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>Writes this identity on the element, over what it held (in an open transaction).</summary>
        public void PersistOn(Element element)
        {
            try
            {
                Storage.SaveInfo(element, this);
            }
            catch
            {
                // ignored
            }
        }
    }
}
