using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>
    /// The element (by its UniqueId) that a detail view of a makeshift assembly was made for,
    /// kept on the view.
    /// </summary>
    public class MakeshiftAssemblyIdentity
    {
        /// <summary>XmlSerializer needs a parameterless constructor to read it back.</summary>
        public MakeshiftAssemblyIdentity()
        {
        }

        public MakeshiftAssemblyIdentity(string uid)
        {
            Uid = uid;
        }

        public string Uid { get; set; }

        public void PersistOn(Element view)
        {
            MakeshiftAssemblyIdentityPersistance.Storage.SaveInfo(view, this);
        }

        /// <summary>The identity kept on the view; null when it keeps none.</summary>
        public static MakeshiftAssemblyIdentity GetPersisted(Element view)
        {
            return view == null ? null : MakeshiftAssemblyIdentityPersistance.Storage.GetInfo(view);
        }
    }
}
