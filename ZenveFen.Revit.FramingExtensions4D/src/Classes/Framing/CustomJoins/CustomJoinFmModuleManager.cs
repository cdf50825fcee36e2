/*
 * Writes the module marking parameters for the beams of one custom connection and sets their "FM
 * Module Preassembled" flag. The module type comes from the connection definition's configuration
 * name, and the mark is written as given. Each beam's flag is found by binding the beams to the
 * connection's join items; each bound entry gives an index into the beam list and that item's
 * PreAssembled setting.
 */
using System.Collections.Generic;
using ZenveFen.Repository;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public class CustomJoinFmModuleManager
    {
        private readonly CustomConnectionBase _customConnection;

        public CustomJoinFmModuleManager(CustomConnectionBase customConnection)
        {
            _customConnection = customConnection;
        }


        public void SetFmModuleParameters<T>(List<T> beams, string fmModuleMark)where T : Element
        {
            FmModuleWriter.SetFmModuleParameters(beams, GetCustomJoinFmModuleType(_customConnection), fmModuleMark);
            this.SetFmModulePreassembledParameter<T>(beams);
        }

        /// <summary>
        /// The attached elements get true only when the number of bound beams, counted whatever
        /// their own flag, equals the definition's total beam count. For example, 4 of 4 bound
        /// gives true and 3 of 4 gives false. The final step skips a null attachedElements list.
        /// </summary>
        public void SetFmModuleParameters<T>(List<T> beams, List<T> attachedElements, string fmModuleMark) where T : Element
        {
            var fmModuleType = GetCustomJoinFmModuleType(_customConnection);
            FmModuleWriter.SetFmModuleParameters(beams, fmModuleType, fmModuleMark);
            FmModuleWriter.SetFmModuleParameters(attachedElements, fmModuleType, fmModuleMark);
            var preassembledBeamCount = this.SetFmModulePreassembledParameter<T>(beams);
            var allEndBeamsArePreassembled = preassembledBeamCount == _customConnection.Definition.GetTotalBeamCount();
            attachedElements?.ForEach(x => SetPreassembledParameter<T>(x, allEndBeamsArePreassembled));
        }

  
        /// <summary>
        /// Counts every bound entry regardless of its flag. Any exception from binding or writing
        /// is swallowed, so the count covers only entries handled before the failure, and is 0 if
        /// binding itself fails.
        /// </summary>
        private int SetFmModulePreassembledParameter<T>(List<T> beams) where T : Element
        {
            var retVal = 0;
            //I must check if beams are preassembled
            try
            {
                var sg = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(beams, _customConnection);
                foreach (var itemInJoin in sg)
                {
                    SetPreassembledParameter(beams[itemInJoin.Key], itemInJoin.Value.PreAssembled);
                    retVal++;
                }
            }
            catch
            {
            }

            return retVal;
        }

        public static string GetCustomJoinFmModuleType(CustomConnectionBase customConnection)
        {

            return customConnection.Definition.GetConfigurationNameForMarking();
        }

        public static void SetPreassembledParameter<T>(T element, bool preassembled) where T:Element
        {
            FramingParameterUtils.SetParameterValue(element, "FM Module Preassembled", preassembled);
        }

        public static void SetPreassembledParameter<T>(List<T> elements, bool preassembled) where T : Element
        {
            elements?.ForEach(element=>
            FramingParameterUtils.SetParameterValue(element, "FM Module Preassembled", preassembled)
            );
        }

        /// <summary>
        /// Returns the beams whose bound join item is marked PreAssembled, in binder order. A
        /// failure stops the search and returns what was found so far, or an empty list if binding
        /// fails.
        /// </summary>
        public List<T> GetPreassembledElements<T>(List<T> beams) where T : Element
        {
            var retVal = new List<T>();
            //I must check if beams are preassembled
            try
            {
                var sg = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(beams, _customConnection);
                foreach (var itemInJoin in sg)
                {
                    if (itemInJoin.Value.PreAssembled)
                    {
                        retVal.Add(beams[itemInJoin.Key]);
                    }
                }
            }
            catch
            {
            }

            return retVal;

        }
    }
}
