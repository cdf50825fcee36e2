using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.Extentions.GravityPoint
{
    /// <summary>
    /// Weighs elements and assemblies: an element's mass is the volume of each of its materials
    /// times that material's density; an assembly's mass is the sum over its members and its
    /// gravity point the mass-weighted centre of their volumes. The gravity point can be marked by
    /// an instance of the gravity-center family, which then joins the assembly.
    /// </summary>
    public class GravityPointManager
    {
        /// <summary>What kept an element from being weighed.</summary>
        public enum GravityPointMissinCommponent
        {
            Material,
            Density,
            Volume,
            GravityPointFamily,
        }

        /// <summary>The text an error report shows for an element that could not be weighed.</summary>
        public class GravityPointErroLogItemTextData
        {
            public GravityPointErroLogItemTextData(string text)
            {
                Text = text;
            }

            public string Text { get; }

            public override string ToString() => Text;
        }

        /// <summary>The gravity point of an element or assembly and the mass around it.</summary>
        public class GravityPointData
        {
            public XYZ Point { get; set; }

            public double Mass { get; set; }
        }

        public static readonly string[] GravityPointFamilyNames = { "M_Gravity_Center", "I_Gravity_Center" };

        /// <summary>True for an instance of the gravity-center family.</summary>
        public static bool IsElementPelreLiaGravityPoint(Element element)
        {
            var name = (element as FamilyInstance)?.Symbol?.Family?.Name ?? (element as FamilyInstance)?.Symbol?.FamilyName;
            return name != null && GravityPointFamilyNames.Contains(name);
        }

        /// <summary>
        /// Weighs the element and writes its mass into its parameter of the given name (when it
        /// has one); returns the mass, 0 when the element can't be weighed.
        /// </summary>
        public static double CalculateAndSetElementMass(Element element, UIApplication uiApp, string massParameterName)
        {
            var errors = new List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>();
            var data = CalculateElementMass(element, errors);
            if (data == null)
            {
                return 0;
            }
            SetMass(element, massParameterName, data.Mass);
            return data.Mass;
        }

        /// <summary>
        /// Weighs the assembly's members (those the filter allows; gravity points and excluded ids
        /// left out), writes each member's mass and the assembly's total, and, when asked, marks
        /// the gravity point with a gravity-center instance added to the assembly (its family
        /// loaded from libraryPath when the project lacks it). The members
        /// that could not be weighed are given back with the reason, paired with the assembly.
        /// </summary>
        public static GravityPointData CalculateAssemblyMass(AssemblyInstance assembly, Element gravityPoint, ref List<Element> errorElements,
            UIApplication uiApp, ref Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>> missingItems,
            List<View> views, bool insertGravityPoint, string libraryPath, string elementMassParameterName, string assemblyMassParameterName,
            bool setElementsMass, bool setAssemblyMass, bool showGravityPointInViews, List<ElementId> excludedIds,
            Func<Element, bool> isMassCalculationAllowed)
        {
            var errors = new List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>();
            var data = WeighAssembly(assembly, insertGravityPoint, libraryPath, elementMassParameterName, assemblyMassParameterName,
                setElementsMass, setAssemblyMass, excludedIds, isMassCalculationAllowed, errors);
            errorElements = errors.Select(e => e.Item2).Where(e => e != null).ToList();
            missingItems = Tuple.Create(assembly, errors);
            return data;
        }

        /// <summary>
        /// As the other overload; the members that could not be weighed come back in the result,
        /// paired with the assembly, and the weighed members in <paramref name="assemblyMembers"/>.
        /// </summary>
        public static Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>> CalculateAssemblyMass(
            AssemblyInstance assembly, Element gravityPoint, ref List<Element> assemblyMembers, UIApplication uiApp, ref List<View> viewsToDelete,
            bool showGravityPointInViews, bool insertGravityPoint, string libraryPath, string elementMassParameterName, string assemblyMassParameterName,
            bool setElementsMass, bool setAssemblyMass, bool keepExistingGravityPoint, List<ElementId> excludedIds,
            Func<Element, bool> isMassCalculationAllowed)
        {
            var errors = new List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>();
            WeighAssembly(assembly, insertGravityPoint, libraryPath, elementMassParameterName, assemblyMassParameterName,
                setElementsMass, setAssemblyMass, excludedIds, isMassCalculationAllowed, errors);
            assemblyMembers = GetMembers(assembly).Where(m => !IsElementPelreLiaGravityPoint(m)).ToList();
            return Tuple.Create(assembly, errors);
        }

        /// <summary>The gravity point and mass of one element; null when it can't be weighed.</summary>
        public GravityPointData CalculateGravityPoint(Document doc, Transaction transaction, bool regenerate, Element element,
            ref List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>> errors)
        {
            if (errors == null)
            {
                errors = new List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>>();
            }
            if (regenerate)
            {
                doc?.Regenerate();
            }
            return CalculateElementMass(element, errors);
        }

        private static GravityPointData WeighAssembly(AssemblyInstance assembly, bool insertGravityPoint, string libraryPath,
            string elementMassParameterName, string assemblyMassParameterName, bool setElementsMass, bool setAssemblyMass,
            List<ElementId> excludedIds, Func<Element, bool> isMassCalculationAllowed,
            List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>> errors)
        {
            if (assembly?.Document == null)
            {
                return null;
            }
            var doc = assembly.Document;
            var members = GetMembers(assembly)
                .Where(m => !IsElementPelreLiaGravityPoint(m))
                .Where(m => excludedIds == null || !excludedIds.Contains(m.Id))
                .Where(m => isMassCalculationAllowed == null || isMassCalculationAllowed(m))
                .ToList();

            double mass = 0;
            XYZ moment = XYZ.Zero;
            foreach (var member in members)
            {
                var data = CalculateElementMass(member, errors);
                if (data == null)
                {
                    continue;
                }
                if (setElementsMass)
                {
                    SetMass(member, elementMassParameterName, data.Mass);
                }
                mass += data.Mass;
                moment += data.Point * data.Mass;
            }

            var result = new GravityPointData { Mass = mass, Point = mass > 0 ? moment / mass : null };
            if (setAssemblyMass)
            {
                SetMass(assembly, assemblyMassParameterName, mass);
            }

            // The old mark is removed so an assembly keeps one gravity point.
            var oldMarks = GetMembers(assembly).Where(IsElementPelreLiaGravityPoint).Select(m => m.Id).ToList();
            if (insertGravityPoint && result.Point != null)
            {
                var symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                    .FirstOrDefault(s => GravityPointFamilyNames.Contains(s.Family?.Name ?? s.FamilyName));
                // A project without the family gets it from the library folder that the caller names ("<family>.rfa").
                symbol = symbol ?? GravityPointFamilyNames.Select(n => Path.Combine(libraryPath ?? string.Empty, n + ".rfa")).Where(File.Exists)
                    .Select(f => doc.LoadFamily(f, out Family family) ? doc.GetElement(family.GetFamilySymbolIds().FirstOrDefault() ?? ElementId.InvalidElementId) as FamilySymbol : null)
                    .FirstOrDefault(s => s != null);
                symbol?.Activate();
                if (symbol == null)
                {
                    errors.Add(Tuple.Create(assembly.Id, (Element)assembly, GravityPointMissinCommponent.GravityPointFamily,
                        new GravityPointErroLogItemTextData("The gravity center family is not loaded.")));
                }
                else
                {
                    if (oldMarks.Count > 0)
                    {
                        assembly.RemoveMemberIds(oldMarks);
                        doc.Delete(oldMarks);
                    }
                    var mark = doc.Create.NewFamilyInstance(result.Point, symbol, null, null, StructuralType.NonStructural);
                    assembly.AddMemberIds(new List<ElementId> { mark.Id });
                }
            }
            return result;
        }

        private static List<Element> GetMembers(AssemblyInstance assembly)
        {
            return assembly.GetMemberIds().Select(assembly.Document.GetElement).Where(e => e != null).ToList();
        }

        /// <summary>
        /// The element's mass (each material's volume times its density) and the centre of its
        /// solids; records why when it has no material, no density or no volume.
        /// </summary>
        private static GravityPointData CalculateElementMass(Element element,
            List<Tuple<ElementId, Element, GravityPointMissinCommponent, GravityPointErroLogItemTextData>> errors)
        {
            if (element?.Document == null)
            {
                return null;
            }
            var doc = element.Document;
            var solids = GetSolids(element.get_Geometry(new Options())).Where(s => s.Volume > 1e-9).ToList();
            if (solids.Count == 0)
            {
                errors.Add(Tuple.Create(element.Id, element, GravityPointMissinCommponent.Volume,
                    new GravityPointErroLogItemTextData("The element has no volume.")));
                return null;
            }
            var materialIds = element.GetMaterialIds(false);
            if (materialIds.Count == 0)
            {
                errors.Add(Tuple.Create(element.Id, element, GravityPointMissinCommponent.Material,
                    new GravityPointErroLogItemTextData("The element has no material.")));
                return null;
            }
            double mass = 0;
            foreach (var materialId in materialIds)
            {
                var material = doc.GetElement(materialId) as Material;
                var asset = (doc.GetElement(material?.StructuralAssetId ?? ElementId.InvalidElementId) as PropertySetElement)?.GetStructuralAsset();
                if (asset == null || asset.Density <= 0)
                {
                    errors.Add(Tuple.Create(element.Id, element, GravityPointMissinCommponent.Density,
                        new GravityPointErroLogItemTextData("The material " + (material?.Name ?? string.Empty) + " has no density.")));
                    return null;
                }
                mass += element.GetMaterialVolume(materialId) * asset.Density;
            }
            double volume = solids.Sum(s => s.Volume);
            XYZ centre = solids.Aggregate(XYZ.Zero, (sum, s) => sum + s.ComputeCentroid() * s.Volume) / volume;
            return new GravityPointData { Mass = mass, Point = centre };
        }

        private static IEnumerable<Solid> GetSolids(GeometryElement geometry)
        {
            if (geometry == null)
            {
                yield break;
            }
            foreach (var obj in geometry)
            {
                if (obj is Solid solid)
                {
                    yield return solid;
                }
                else if (obj is GeometryInstance instance)
                {
                    foreach (var s in GetSolids(instance.GetInstanceGeometry()))
                    {
                        yield return s;
                    }
                }
            }
        }

        private static void SetMass(Element element, string parameterName, double mass)
        {
            if (string.IsNullOrEmpty(parameterName))
            {
                return;
            }
            var parameter = element.LookupParameter(parameterName);
            if (parameter != null && !parameter.IsReadOnly)
            {
                parameter.Set(mass);
            }
        }
    }
}
