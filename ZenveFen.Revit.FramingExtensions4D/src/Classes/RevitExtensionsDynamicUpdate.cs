/*
 * Turns off a dynamic-update setting kept in the document's extensible storage. The schema is
 * found by its fixed GUID and its entity is read from the project information element. The master
 * flag and four per-extension flags are set to false, and the entity is written back. A missing
 * schema or entity ends the method silently, and every exception is swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace ZenveFen.Revit.FramingExtensions4D.Classes
{
    public class RevitExtensionsDynamicUpdate
    {
        public static string ExtensionsDynamicUpdateSchemaGUID = "a374c6a6-0384-41a3-b052-7947262d222f";
        public static string FieldEnableDynamicUpdate = "EnableDynamicUpdate";
        public static string FieldEnableDynamicUpdateExtensions = "DynamicUpdateExtensions";

        /// <summary>
        /// Writing the entity changes the document, so under the Revit API this has to run inside
        /// an open transaction; an exception from a missing one is caught and ignored.
        /// </summary>
        public static void TurnOffRevitExtensionsDynamicUpdate(Document doc)
        {
            try
            {
                var schemaInformation = GetRevitExtensionsDynamicUpdateSchema();

                if (schemaInformation != null)
                {
                    if (doc != null)
                    {
                        if (doc.ProjectInformation != null)
                        {
                            Entity masterSchema = doc.ProjectInformation.GetEntity(schemaInformation);
                            if (masterSchema != null)
                            {
                                // GetEntity gives back an entity that is not valid when the
                                // element holds no data for this schema, so flags are only written
                                // where data already exists.
                                if (masterSchema.IsValid())
                                {
                                    masterSchema.Set<bool>(FieldEnableDynamicUpdate, false);

                                    // The whole dictionary field is replaced rather than edited,
                                    // so a stored key other than these four is dropped on save.
                                    IDictionary<string, bool> newDictionary = new Dictionary<string, bool>();

                                    newDictionary["DReinfBeam"] = false;
                                    newDictionary["DReinfColumn"] = false;
                                    newDictionary["DReinfFootingSpread"] = false;
                                    newDictionary["DReinfWall"] = false;

                                    masterSchema.Set<IDictionary<string, bool>>(FieldEnableDynamicUpdateExtensions, newDictionary);

                                    //Save it back
                                    doc.ProjectInformation.SetEntity(masterSchema);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                
            }
        }

        public static Schema GetRevitExtensionsDynamicUpdateSchema()
        {
            // Schema.Lookup returns null when the schema is not registered in the current session,
            // and the caller then does nothing.
            return Schema.Lookup(new Guid(ExtensionsDynamicUpdateSchemaGUID));
        }
    }
}
