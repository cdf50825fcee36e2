/*
 * Stores a bindable marking control code, which defaults to 12. It also exposes a flag, excluded
 * from XML, that is true only when Core.SawType is CncWb, Cnw or Cne.
 */
using System.Xml.Serialization;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.CncWood.ExporterConfiguration.ElementPosition
{
    public class ElementPositionMarking : BindableBase
    {
        #region Markings

        private int _markingControlCode = 12;

        public int MarkingControlCode
        {
            get { return _markingControlCode; }
            set { SetProperty(ref _markingControlCode, value); }
        }

        [XmlIgnore] public bool ElementPositionMarkingContriolCodeVisible =>
            Core.SawType == CncType.CncWb || Core.SawType == CncType.Cnw || Core.SawType == CncType.Cne;

        #endregion
    }
}
