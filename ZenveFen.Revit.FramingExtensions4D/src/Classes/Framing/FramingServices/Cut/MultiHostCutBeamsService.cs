using System;
using System.Collections.Generic;
using System.Linq;
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZenveFen.ElementUtils.SelectionFilter;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Cut
{
    /// <summary>The cuts that beams make with their ends in the members they meet there.</summary>
    public static class MultiHostCutBeamsService
    {
        /// <summary>The structural framing beams the user picks; none when the pick is cancelled.</summary>
        public static IEnumerable<FamilyInstance> GetBeams(UIDocument uiDoc, string prompt)
        {
            var filter = new PredicatesSelectionFilter(new List<Predicate<Element>> { IsFraming });
            try
            {
                return uiDoc.Selection.PickObjects(ObjectType.Element, filter, prompt)
                    .Select(x => uiDoc.Document.GetElement(x) as FamilyInstance)
                    .Where(x => x != null)
                    .ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return new List<FamilyInstance>();
            }
        }

        /// <summary>The other structural framing members whose boxes meet the beam's box.</summary>
        public static List<Element> GetBeamsInBBox(FamilyInstance beam)
        {
            BoundingBoxXYZ box = beam?.get_BoundingBox(null);
            if (box == null)
            {
                return new List<Element>();
            }
            var filter = new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max));
            return new FilteredElementCollector(beam.Document).OfCategory(BuiltInCategory.OST_StructuralFraming)
                .WhereElementIsNotElementType().WherePasses(filter)
                .Where(x => x.Id != beam.Id)
                .ToList();
        }

        /// <summary>Of the members given, those whose boxes hold an end of the beam's location line.</summary>
        public static List<Element> GetBemsIntersectingEnds(UIDocument uiDoc, FamilyInstance beam, List<Element> elements)
        {
            Curve curve = (beam?.Location as LocationCurve)?.Curve;
            if (curve == null || elements == null)
            {
                return new List<Element>();
            }
            var ends = new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) };
            return elements.Where(x =>
            {
                BoundingBoxXYZ box = x.get_BoundingBox(null);
                return box != null && ends.Any(p => p.X >= box.Min.X && p.X <= box.Max.X && p.Y >= box.Min.Y && p.Y <= box.Max.Y && p.Z >= box.Min.Z && p.Z <= box.Max.Z);
            }).ToList();
        }

        /// <summary>
        /// Takes away the cuts and copings between each beam and the members at its ends; Cancelled
        /// when the user stops the progress.
        /// </summary>
        public static Result Uncut(List<Tuple<FamilyInstance, List<Element>>> data)
        {
            foreach (var item in data)
            {
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }
                FamilyInstance beam = item.Item1;
                foreach (Element other in item.Item2)
                {
                    if (SolidSolidCutUtils.CutExistsBetweenElements(beam, other, out _))
                    {
                        SolidSolidCutUtils.RemoveCutBetweenSolids(beam.Document, beam, other);
                    }
                    if (other is FamilyInstance instance && instance.GetCopingIds().Contains(beam.Id))
                    {
                        instance.RemoveCoping(beam);
                    }
                }
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Cuts the members at each beam's ends with the beam (with inverse, the beam with them);
        /// with cope, by a coping instead of a solid cut. Cancelled when the user stops the progress.
        /// </summary>
        public static Result Cut(List<Tuple<FamilyInstance, List<Element>>> data, bool inverse, bool cope)
        {
            foreach (var item in data)
            {
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }
                foreach (Element other in item.Item2)
                {
                    Element toBeCut = inverse ? item.Item1 : other;
                    Element cutting = inverse ? other : item.Item1;
                    if (cope && toBeCut is FamilyInstance instance && cutting is FamilyInstance copingWith)
                    {
                        if (!instance.GetCopingIds().Contains(cutting.Id))
                        {
                            instance.AddCoping(copingWith);
                        }
                    }
                    else if (SolidSolidCutUtils.CanElementCutElement(cutting, toBeCut, out _) && !SolidSolidCutUtils.CutExistsBetweenElements(toBeCut, cutting, out _))
                    {
                        SolidSolidCutUtils.AddCutBetweenSolids(toBeCut.Document, toBeCut, cutting);
                    }
                }
            }
            return Result.Succeeded;
        }

        private static bool IsFraming(Element element)
        {
            return element is FamilyInstance && element.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming;
        }
    }
}
