/*
 * Holds the straight-bar dimensioning options for rebars on top of a base settings class, and
 * raises a change notification from each setter. The instance subscribes to its own
 * PropertyChanged so the base Horizontal and Vertical flags control whether straight-bar
 * dimensioning is enabled. The outside-host-faces flag in turn enables or clears the base
 * IncludeHostElementFaces options. GetCopy gives a clone whose handler acts on the clone.
 */
using System.ComponentModel;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class RebarsStraightBarDimensioningSettings : RebarsBarDimensioningSettings
    {
        public double DistanceFromElementFactor
        {
            get => _distanceFromElementFactor;
            set
            {
                _distanceFromElementFactor = value;
                OnPropertyChanged("DistanceFromElementFactor");
            }
        }

        private bool _putDimensionOnStraigthBarOutsideHostFaces;

        private bool _putDimensionOnStraigthBarEnabled;
        /// <summary>
        /// Defaults to 3.0 for every new instance.
        /// </summary>
        private double _distanceFromElementFactor = 3.0;

        public bool PutDimensionOnStraigthBarEnabled
        {
            get => _putDimensionOnStraigthBarEnabled;
            set
            {
                _putDimensionOnStraigthBarEnabled = value;
                OnPropertyChanged("PutDimensionOnStraigthBarEnabled");
            }
        }

        public bool PutDimensionOnStraigthBarOutsideHostFaces
        {
            get => _putDimensionOnStraigthBarOutsideHostFaces;
            set
            {
                _putDimensionOnStraigthBarOutsideHostFaces = value;
                // Setting false disables and clears IncludeHostElementFaces, but setting true only
                // enables it and leaves its value as it was.
                IncludeHostElementFacesEnabled = value;
                if (!value) IncludeHostElementFaces = false;

                OnPropertyChanged("PutDimensionOnStraigthBarOutsideHostFaces");
            }
        }

        public RebarsStraightBarDimensioningSettings()
        {
            PropertyChanged += PropertyChangedEventHandler;

            // Sets the starting enablement from the base flags; later flag changes reach this
            // class only through the handler.
            IncludeHostElementFacesEnabled = Vertical || Horizontal;
        }

        public void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            // Exceptions thrown by the setters or their listeners are discarded, so they never
            // reach the code that changed Horizontal or Vertical.
            try
            {
                if (e.PropertyName == "Horizontal" || e.PropertyName == "Vertical")
                {
                    // With both flags off, both options are cleared, which also disables host
                    // faces; turning either flag back on restores only the enabled flag, and the
                    // outside-faces option stays false.
                    if (!Horizontal && !Vertical)
                    {
                        PutDimensionOnStraigthBarOutsideHostFaces = false;
                        PutDimensionOnStraigthBarEnabled = false;
                    }
                    else
                        PutDimensionOnStraigthBarEnabled = true;
                }
            }
            catch
            {
                // ignored
            }
        }

        public RebarsStraightBarDimensioningSettings GetCopy()
        {
            // Shallow copy: reference-type fields are shared with the original, except that the
            // copy's own handler replaces the original's among its PropertyChanged subscribers.
            var sett = (RebarsStraightBarDimensioningSettings) MemberwiseClone();
            sett.PropertyChanged -= PropertyChangedEventHandler;
            // Without this swap, changes on the clone would run the original's handler and update
            // the original instead.
            sett.PropertyChanged += sett.PropertyChangedEventHandler;
            return sett;
        }
    }
}
