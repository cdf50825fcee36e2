using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.BeamWithDivisionProfile
{
    public class DivisionProfileFromElementProvider : IValueProvider<Element, DivisionProfileData>
    {
        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <param name="element"> Input Element </param> 
        public  DivisionProfileData Provide(Element element)
        {
            return Get(element);
        }

        private DivisionProfileData Get(Element element)
        {
            var result = new DivisionProfileData();
            var elementType = element.GetObjectTypeAsElement();

            // The switch is read from the type only; the flip may come from the instance or the
            // type.
            result.ApplyDivisionProfile = elementType.GetParameterValueAsBooleanNotNullable("Division Profile");
            result.DivisionProfile = element.GetTypeParameterValueAsElementId("Division Profile Type");
            result.FlipAcross = element.GetParameterValueAsBooleanNotNullableInstanceOrType("Division Profile Flip");

            FixNestedElementDivisionProfile(result, element);

            return result;
        }
        /// <summary>
        /// Fixes the nested element division profile.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="element">The element.</param>
        private void FixNestedElementDivisionProfile(DivisionProfileData result, Element element)
        {
            // A family instance can name a nested family type, which is not a profile in the host
            // document. It is swapped for the document's profile family type with the same family
            // and type name, and is kept unchanged when none matches.
            if (result.DivisionProfile != ElementId.InvalidElementId && element is FamilyInstance)
            {
                // Nested elements needs to be madified to work with this functionallity.

                // We are finding the original type of Nested element, from Parent Family Instance (Ex. Nested Size)
                NestedFamilyTypeReference nestedDivisionProfile = CollectorUtils.GetElement(((FamilyInstance)element).Symbol.Family.Document, result.DivisionProfile) as NestedFamilyTypeReference;

                if (nestedDivisionProfile  != null)
                {
                    //We are collecting all Profile Families of our document (We don't have an open profile)
                    var listProfileFamilies = element.Document.GetElementTypesOfCategory(BuiltInCategory.OST_ProfileFamilies).Cast<FamilySymbol>()
                        .Where(x => x.Name == nestedDivisionProfile.TypeName && x.FamilyName == nestedDivisionProfile.FamilyName).ToList();

                    // and if they are same with Type Name and Family name of Nested element, Division Profile of element will change.
                    var collectedProfile = listProfileFamilies.FirstOrDefault();

                    if (collectedProfile  != null)
                    result.DivisionProfile = collectedProfile.Id;  
                }
            }
        }
    }
}
