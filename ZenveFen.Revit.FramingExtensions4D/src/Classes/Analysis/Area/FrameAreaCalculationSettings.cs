/*
 * Keeps the user's default frame area calculation type in an XML file under application data; Get
 * reads it and Persist writes it.
 */
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public class FrameAreaCalculationSettings
    {
        private const string _fileName = "FrameAreaCalculationSettings.xml";

        /// <summary>
        /// This value applies whenever Get falls back to a new instance.
        /// </summary>
        public FrameAreaCalculationType DefaultCalculationType { get; set; } = FrameAreaCalculationType.AreaByLengthAndHeight;

        public FrameAreaCalculationSettings()
        {
        }

        public static FrameAreaCalculationSettings Get()
        {
            try
            {
                var res = AppDomainUtils.ApplicationData.DeserializeXml(typeof(FrameAreaCalculationSettings), _fileName) as FrameAreaCalculationSettings;
                if (res != null)
                {
                    return res;
                }
            }
            catch
            {
            }
            // Any read failure, or a result of another type, ends here and gives the initial
            // default.
            return new FrameAreaCalculationSettings();
        }

        public void Persist()
        {
            try
            {
                // Errors are swallowed, so a failed write only means the choice is not remembered
                // next time.
                AppDomainUtils.ApplicationData.SerializeXml(this, _fileName);
            }
            catch
            {
            }
        }
    }
}
