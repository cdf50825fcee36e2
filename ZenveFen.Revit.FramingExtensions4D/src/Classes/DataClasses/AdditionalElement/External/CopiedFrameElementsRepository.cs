/*
 * Stores framing beams, each paired with a stud type, and answers beam queries for a frame. Add
 * skips an element already stored as a beam or as one of its split pieces. The GetAllBeams
 * overloads expand each entry into its beam and split beams in the given document, optionally
 * filtered by stud type. SetFramingMark hands each entry and its stud type to a FrameMarker, and
 * Remove drops matching entries before removing the element from StudInfo.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services;

using Autodesk.Revit.DB;

using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External
{
    public class CopiedFrameElementsRepository : IBeamProvider<FamilyInstance>
    {
        #region . Properties .

        /// <summary>
        /// Collection of Studs and joined splitters.
        /// </summary>
        public List<CopiedFramingBeam> CopiedFrameElements { get; set; } = new List<CopiedFramingBeam>();
        
        #endregion

        internal void Add(Element copiedFrameElement, StudType studType)
        {
            // Each stored beam is checked together with its split pieces, so adding a piece of a
            // beam that is already stored does nothing.
            var contains = CopiedFrameElements.Any(x => x.FrameElement.GetFramingBeamAndSplittedFramingBeams().Any(y => y.UID == copiedFrameElement.UniqueId));

            if (contains == false)
            {
                CopiedFrameElements.Add(new CopiedFramingBeam { FrameElement = new FramingBeam(copiedFrameElement), StudsType = studType });
            }
        }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return CopiedFrameElements.SelectMany(x => x.FrameElement.GetBeamAndSplittedBeams(doc,  true)).ToList();
        }

        public List<FamilyInstance> GetAllBeams(Document doc, List<StudType> studTypes)
        {
            // Results are joined in list order, so a stud type listed twice yields its beams
            // twice, and an empty list yields an empty result.
            return studTypes.SelectMany(st => GetAllBeams(doc, st)).ToList();
        }

        public List<FamilyInstance> GetAllBeams(Document doc, StudType studType)
        {
            return CopiedFrameElements.Where(x => x.StudsType == studType).SelectMany(x => x.FrameElement.GetBeamAndSplittedBeams(doc, true)).ToList();
        }

        public void SetFramingMark(FrameMarker frameMarker)
        {
            CopiedFrameElements.ForEach(x => frameMarker.SetFramingMark(x.FrameElement, x.StudsType));
        }

        /// <summary>
        /// Remove element from storage
        /// </summary>
        public void Remove(Element singleSelected)
        {
            CopiedFrameElements.RemoveAll(x => x.FrameElement.IsBeamPresent(singleSelected.UniqueId));
            StudInfo.Remove(singleSelected);
        }

        public bool ContainsElement(Element element)
        {
            try
            {
                // Only each entry's own UID is compared, not its split pieces as in Add; any
                // exception is swallowed and reported as false.
                return CopiedFrameElements.Any(x => x.FrameElement?.UID == element?.UniqueId);
            }
            catch { }

            return false;
        }
    }

    public class CopiedFramingBeam
    {
        #region . Properties .
        /// <summary>
        /// Entries start as INVALID, and Add always replaces this with the given stud type.
        /// </summary>
        public StudType StudsType { get; set; } = StudType.INVALID;
        public FramingBeam FrameElement { get; set; }
        #endregion
    }
}
