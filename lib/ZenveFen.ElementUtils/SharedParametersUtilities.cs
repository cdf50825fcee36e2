using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Adds to a document the shared parameters that a shared parameter file defines (its
    /// "PARAM" lines: GUID, name, data type), bound to the given categories as instance or type
    /// parameters. A parameter the document already binds gets the categories it lacks.
    /// </summary>
    public static class SharedParametersUtilities
    {
        /// <summary>
        /// The parameters of the file in the folder, read without making the file the
        /// application's current shared parameter file.
        /// </summary>
        public static void CreateSharedParametersDoNotMakeCurrent(Document doc, string folder, string fileName,
            List<Category> categories, BuiltInParameterGroup parameterGroup, bool createAllAsTypeParameters = false)
        {
            CreateSharedParametersFromTemplateFile(doc, categories, Path.Combine(folder ?? string.Empty, fileName),
                parameterGroup, createAllAsTypeParameters);
        }

        /// <summary>
        /// The parameters of the file, as instance parameters.
        /// </summary>
        public static void CreateSharedParameters(Document doc, List<Category> categories, string filePath, BuiltInParameterGroup parameterGroup)
        {
            CreateSharedParametersFromTemplateFile(doc, categories, filePath, parameterGroup, false);
        }

        /// <summary>
        /// The parameters of the file (nothing when it does not exist).
        /// </summary>
        public static void CreateSharedParametersFromTemplateFile(Document doc, List<Category> categories, string filePath,
            BuiltInParameterGroup parameterGroup, bool createAllAsTypeParameters)
        {
            if (doc == null || string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
            {
                return;
            }

            var wanted = (categories ?? new List<Category>()).Where(x => x != null).ToList();
            foreach (var definition in ReadDefinitions(filePath))
            {
                Bind(doc, definition, wanted, parameterGroup, createAllAsTypeParameters);
            }
        }

        /// <summary>
        /// The parameters that the file defines.
        /// </summary>
        public static List<ExternalDefinition> ReadDefinitions(string filePath)
        {
            var result = new List<ExternalDefinition>();
            foreach (string line in File.ReadAllLines(filePath))
            {
                string[] cells = line.Split('\t');
                if (cells.Length < 4 || cells[0] != "PARAM" || !Guid.TryParse(cells[1], out Guid guid))
                {
                    continue;
                }

                var definition = new ExternalDefinition(cells[2], guid);
                switch (cells[3].Trim().ToUpperInvariant())
                {
                    case "LENGTH":
                        definition.ParameterType = ParameterType.ProjectLength;
                        break;
                    case "ANGLE":
                        definition.ParameterType = ParameterType.Angle;
                        break;
                    case "YESNO":
                        definition.ParameterType = ParameterType.YesNo;
                        break;
                }

                result.Add(definition);
            }

            return result;
        }

        private static void Bind(Document doc, ExternalDefinition definition, List<Category> categories,
            BuiltInParameterGroup parameterGroup, bool asType)
        {
            var iterator = doc.ParameterBindings.ForwardIterator();
            while (iterator.MoveNext())
            {
                if (iterator.Key?.Name == definition.Name && iterator.Current is ElementBinding existing)
                {
                    foreach (var category in categories)
                    {
                        existing.Categories.Insert(category);
                    }

                    return;
                }
            }

            var categorySet = new CategorySet();
            foreach (var category in categories)
            {
                categorySet.Insert(category);
            }

            Binding binding = asType ? (Binding)new TypeBinding(categorySet) : new InstanceBinding(categorySet);
            doc.ParameterBindings.Insert(definition, binding, parameterGroup);
        }
    }
}
