/*
 * Binds shared parameters to document categories, taking each parameter's GUID from a shared
 * parameter file and appending missing parameters to that file. CreateSharedParametersNew points
 * the application at the file and reads it once. For each definition it then takes the file's
 * entry, or has AddToFile write a new one, and hands it to Bind. Bind leaves alone a binding that
 * the document already has under that name and otherwise inserts a new one. Because the file is
 * read only once, before the loop, lines that AddToFile appends are not in inFile for later
 * definitions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.Extentions.Utilities
{
    /// <summary>
    /// Creates shared parameters by name in a shared parameter file (the application is pointed at
    /// that file) and binds them to the categories of a document.
    /// </summary>
    public static class SharedParameters
    {
        /// <summary>A parameter to create: its name, data type, categories and group.</summary>
        public class Definition
        {
            /// <summary>
            /// Values are held as passed; IsTypeParameter and IsHidden are combined by OR with the
            /// method-wide asTypeParameters and hidden flags.
            /// </summary>
            public Definition(string name, ParameterType parameterType, CategorySet categories, BuiltInParameterGroup parameterGroup,
                bool isTypeParameter, bool isHidden)
            {
                Name = name;
                ParameterType = parameterType;
                Categories = categories;
                ParameterGroup = parameterGroup;
                IsTypeParameter = isTypeParameter;
                IsHidden = isHidden;
            }

            public string Name { get; }
            public ParameterType ParameterType { get; }
            public CategorySet Categories { get; }
            public BuiltInParameterGroup ParameterGroup { get; }
            public bool IsTypeParameter { get; }
            public bool IsHidden { get; }
        }

        /// <summary>
        /// Binds each definition to its categories. A parameter that the file holds keeps its GUID;
        /// with addMissingToFile one that it lacks is written to the file under groupName. A
        /// parameter the document binds already is left as it is, unless replaceExistingBindings
        /// gives it the definition's categories. asTypeParameters and hidden apply to all
        /// definitions. An error in one definition stops the rest only with throwOnError. The
        /// application stays pointed at the file unless restoreSharedParametersFile.
        /// </summary>
        public static void CreateSharedParametersNew(Document doc, string sharedParametersFile, string groupName,
            Dictionary<string, Definition> definitions, bool replaceExistingBindings, bool asTypeParameters,
            bool addMissingToFile, bool hidden, bool throwOnError, bool restoreSharedParametersFile)
        {
            // The old file name is saved before the switch, so the finally block can restore it
            // even when a definition throws with throwOnError.
            string previousFile = doc.Application.SharedParametersFilename;
            doc.Application.SharedParametersFilename = sharedParametersFile;
            try
            {
                // A missing file gives an empty list, so every definition counts as absent, and
                // with addMissingToFile the first AddToFile creates the file.
                var inFile = File.Exists(sharedParametersFile)
                    ? SharedParametersUtilities.ReadDefinitions(sharedParametersFile)
                    : new List<ExternalDefinition>();
                foreach (var definition in definitions.Values)
                {
                    try
                    {
                        // Entries are matched by exact, case-sensitive name; the first entry with
                        // that name wins.
                        var external = inFile.FirstOrDefault(x => x.Name == definition.Name);
                        if (external == null)
                        {
                            // Without addMissingToFile, a definition that the file lacks is
                            // neither written nor bound.
                            if (!addMissingToFile)
                            {
                                continue;
                            }
                            external = new ExternalDefinition(definition.Name, Guid.NewGuid());
                            AddToFile(sharedParametersFile, groupName, external, definition.ParameterType, !(hidden || definition.IsHidden));
                        }
                        // The definition's type replaces whatever the file entry carried, before
                        // binding.
                        external.ParameterType = definition.ParameterType;
                        Bind(doc, external, definition, replaceExistingBindings, asTypeParameters || definition.IsTypeParameter,
                            hidden || definition.IsHidden);
                    }
                    catch
                    {
                        // Otherwise the error is dropped, and the loop goes on to the next
                        // definition.
                        if (throwOnError)
                        {
                            throw;
                        }
                    }
                }
            }
            finally
            {
                if (restoreSharedParametersFile)
                {
                    doc.Application.SharedParametersFilename = previousFile;
                }
            }
        }

        private static void Bind(Document doc, ExternalDefinition external, Definition definition, bool replaceExisting, bool asType, bool hidden)
        {
            var iterator = doc.ParameterBindings.ForwardIterator();
            while (iterator.MoveNext())
            {
                // Bindings are found by definition name, not by GUID, and the first match ends the
                // search. With replaceExisting only the categories change; the binding's kind and
                // group stay, and hidden is not applied to it.
                if (iterator.Key?.Name == definition.Name)
                {
                    if (replaceExisting && iterator.Current is ElementBinding existing)
                    {
                        existing.Categories = definition.Categories;
                    }
                    return;
                }
            }

            Binding binding = asType ? (Binding)new TypeBinding(definition.Categories) : new InstanceBinding(definition.Categories);
            doc.ParameterBindings.Insert(external, binding, definition.ParameterGroup);
            if (hidden)
            {
                // The bindings are walked again after Insert to reach the document's own
                // definition for the new name, on which Visible is set; every key with that name
                // is hidden.
                iterator = doc.ParameterBindings.ForwardIterator();
                while (iterator.MoveNext())
                {
                    if (iterator.Key?.Name == definition.Name && iterator.Key is InternalDefinition bound)
                    {
                        bound.Visible = false;
                    }
                }
            }
        }

        /// <summary>Writes the parameter to the file under the group (made when missing), as Revit lays the file out.</summary>
        private static void AddToFile(string file, string groupName, ExternalDefinition external, ParameterType parameterType, bool visible)
        {
            var lines = File.Exists(file)
                ? File.ReadAllLines(file).ToList()
                : new List<string>
                {
                    "# This is a Revit shared parameter file.",
                    "*META\tVERSION\tMINVERSION",
                    "META\t2\t1",
                    "*GROUP\tID\tNAME",
                    "*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\tUSERMODIFIABLE",
                };
            // GROUP rows are split on tabs into marker, id and name; rows with fewer than three
            // fields are ignored.
            var groups = lines.Select(x => x.Split('\t')).Where(x => x.Length >= 3 && x[0] == "GROUP").ToList();
            string groupId = groups.FirstOrDefault(x => x[2] == groupName)?[1];
            if (groupId == null)
            {
                // Example: group ids 1 and 3 give 4; a non-numeric id counts as 0, and a file with
                // no groups gives 1.
                groupId = (groups.Select(x => int.TryParse(x[1], out int id) ? id : 0).DefaultIfEmpty(0).Max() + 1).ToString();
                // The new group goes after the last GROUP or *GROUP line, so groups stay ahead of
                // the PARAM rows; with neither line, FindLastIndex gives -1 and the group goes
                // first.
                int at = lines.FindLastIndex(x => x.StartsWith("GROUP\t") || x.StartsWith("*GROUP"));
                lines.Insert(at + 1, "GROUP\t" + groupId + "\t" + groupName);
            }
            // The fields follow the header order: PARAM, GUID, name, data type, empty data
            // category, group id, visible 1 or 0, empty description, and user-modifiable 1. The
            // row is appended at the end.
            lines.Add(string.Join("\t", "PARAM", external.GUID.ToString(), external.Name, DataType(parameterType), "", groupId,
                visible ? "1" : "0", "", "1"));
            // The whole file is rewritten for each added parameter.
            File.WriteAllLines(file, lines);
        }

        /// <summary>
        /// Only length, angle and yes/no map to their own names; any other type, such as Number, is
        /// written as TEXT.
        /// </summary>
        private static string DataType(ParameterType parameterType)
        {
            switch (parameterType)
            {
                case ParameterType.ProjectLength:
                    return "LENGTH";
                case ParameterType.Angle:
                    return "ANGLE";
                case ParameterType.YesNo:
                    return "YESNO";
                default:
                    return "TEXT";
            }
        }
    }
}
