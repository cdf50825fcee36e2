using System;
using ZenveFen.ElementUtils.PersistanceUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>
    /// Where a detail view of a makeshift assembly keeps the identity of the element it was made
    /// for: a schema of its own, so the views can be found by it.
    /// </summary>
    public static class MakeshiftAssemblyIdentityPersistance
    {
        public static readonly Guid SchemaGuid = new Guid("6C1E5A7B-2F4D-4B8E-9A31-7D0C5E2B8F14");

        public static readonly GeneralElementSchema<MakeshiftAssemblyIdentity> Storage =
            new GeneralElementSchema<MakeshiftAssemblyIdentity>(SchemaGuid, "MakeshiftAssemblyIdentity",
                "The element a makeshift assembly's detail view was made for.", "Identity");
    }
}
