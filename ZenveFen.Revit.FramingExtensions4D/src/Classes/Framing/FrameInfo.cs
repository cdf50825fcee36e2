/*
 * Holds pitch angle lists for a left and a right profile side, together with point and numeric
 * settings, and derives half-angle lists from them. Callers set the pitch lists through
 * properties. HalfPitch, HalfPitchForVerticalL and HalfPitchForVerticalR are recomputed on every
 * read by clearing and refilling a backing list, so they reflect the pitch lists at read time, and
 * the same list instance is returned on each read. Exceptions inside these getters are swallowed,
 * and whatever the list holds at that point is returned.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Utilities;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing
{
    public class FrameInfo
    {
        public FrameVectorBase Fv;
        public bool DisableDLRCalculation;
        private XYZ center = XYZ.Zero;
        public XYZ Left = XYZ.Zero;
        public XYZ Right = XYZ.Zero;
        private List<double> l_L = new List<double>();
        private List<double> l_R = new List<double>();
        private List<double> l_L_Drop = new List<double>();
        private List<double> l_R_Drop = new List<double>();

        private double l_ML;
        private double l_MR;
        private double l_ML_Drop;
        private double l_MR_Drop;
        /// <summary>
        /// SPLM, DGL1 and DGR1 start at 2 until a caller assigns them through their properties.
        /// </summary>
        private double _sPLM = 2;
        private double dGL1 = 2;
        private double dGR1 = 2;

        private List<double> dL = new List<double>();
        private List<double> dR = new List<double>();
        private List<double> halfPitchForVerticalL = new List<double>();
        private List<double> halfPitchForVerticalR = new List<double>();
        private List<double> pitchL = new List<double>();
        private List<double> pitchR = new List<double>();
        private List<double> pitchLonZplane = new List<double>();
        private List<double> _pitchRonZplane = new List<double>();
        private List<double> _halfPitch = new List<double>();
        /// <summary>
        /// Set only in the constructor; when it is false, the perpendicular-angle test below always
        /// returns false.
        /// </summary>
        private bool isRidgeOn;

        public FrameInfo(bool isRidgeOn)
        {
            this.isRidgeOn = isRidgeOn;
        }

        public double SPLM
        {
            get { return _sPLM; }
            set { _sPLM = value; }
        }

        public List<double> PitchL
        {
            set { pitchL = value; }
            get { return pitchL; }
        }

        public List<double> PitchR
        {
            set { pitchR = value; }

            get { return pitchR; }
        }

        /// <summary>
        /// Returns PitchL[i] while another element follows it, otherwise the last element; PitchR
        /// is not read. An empty list or a negative index throws inside the try and yields 0.
        /// Example: PitchL [0.5, 0.3] gives 0.5 for i=0, and 0.3 for i=1 or i=5.
        /// </summary>
        private double GetAlfa(List<double> PitchL, List<double> PitchR, int i)
        {
            try
            {
                return (i + 1 <= PitchL.Count() - 1) ? PitchL[i] : PitchL.Last();
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Returns PitchL[i] whenever i is a valid index, and falls back to the last right-side
        /// pitch once i runs past the left list. Example: with PitchL [0.5, 0.3] and PitchR [0.1,
        /// 0.2], i=1 gives 0.3 and i=2 gives 0.2. An empty PitchR past the end, or a negative i,
        /// throws and yields 0.
        /// </summary>
        private double GetAlfa2(List<double> PitchL, List<double> PitchR, int i)
        {
            try
            {
                return (i <= PitchL.Count() - 1) ? PitchL[i] : PitchR.Last();
            }
            catch
            {
            }

            return 0;
        }

        public List<double> HalfPitch
        {
            get
            {
                try
                {
                    // The left list is used by reference. Only the right list is copied, so
                    // reversing it leaves PitchRonZplane untouched.
                    List<double> pitchForLeftProfile = pitchLonZplane;
                    List<double> pitchForRightProfile = PitchRonZplane.ToList();
                    // After reversal the right list runs from its last stored pitch to its first,
                    // so the walk continues across the join from the last left pitch.
                    pitchForRightProfile.Reverse();
                    _halfPitch.Clear();

                    // Each entry is half the difference of neighbouring pitches, and the last left
                    // pitch pairs with the first reversed right pitch. Example: left [0.6, 0.4]
                    // and right stored as [0.2, 0.1] (reversed [0.1, 0.2]) give [0.1, 0.15,
                    // -0.05]. That is left plus right minus one entries when both sides are
                    // non-empty.
                    for (int i = 0; i < pitchForLeftProfile.Count; i++)
                    {
                        if (i + 1 <= pitchForLeftProfile.Count() - 1)
                        {
                            _halfPitch.Add(pitchForLeftProfile[i] / 2 - pitchForLeftProfile[i + 1] / 2);
                        }
                        else if (pitchForRightProfile.Count > 0)
                        {
                            _halfPitch.Add(pitchForLeftProfile.Last() / 2 - pitchForRightProfile.First() / 2);
                        }
                    }

                    // The right side adds only its inner pairs, because its junction with the left
                    // side was already added above. A single right pitch adds nothing here.
                    for (int j = 0; j < pitchForRightProfile.Count; j++)
                    {
                        if (j + 1 <= pitchForRightProfile.Count() - 1)
                        {
                            _halfPitch.Add(pitchForRightProfile[j] / 2 - pitchForRightProfile[j + 1] / 2);
                        }
                    }
                }
                catch
                {
                }

                return _halfPitch;
            }
        }

        /// <summary>
        /// With the ridge on, both angles are taken as absolute values, and the result is true if
        /// either one equals π/2 or 3π/2 within IsDoublesEqual tolerance. For example, a current
        /// pitch of -π/2 and a next pitch of 0.3 give true. With the ridge off, the result is
        /// false.
        /// </summary>
        private bool CurrentAndNextPithMakesPerpendiculaAngle(double currentPitch, double nextPitch)
        {
            try
            {
                if (isRidgeOn)
                {
                    currentPitch = Math.Abs(currentPitch);
                    nextPitch = Math.Abs(nextPitch);

                    bool currentIsTrue =
                        (currentPitch.IsDoublesEqual(Math.PI) || currentPitch.IsDoublesEqual(0)) ? true : false;
                    bool nextIsTrue =
                        (nextPitch.IsDoublesEqual(Math.PI) || nextPitch.IsDoublesEqual(0)) ? true : false;

                    bool currentIsTrue2 =
                        (currentPitch.IsDoublesEqual(Math.PI / 2) || currentPitch.IsDoublesEqual(3 * Math.PI / 2)) ? true : false;
                    bool nextIsTrue2 =
                        (nextPitch.IsDoublesEqual(Math.PI / 2) || nextPitch.IsDoublesEqual(3 * Math.PI / 2)) ? true : false;

                    return (currentIsTrue2 || nextIsTrue2) ? true : false;
                }
            }
            catch
            {
            }

            return false;
        }

        public List<double> HalfPitchForVerticalL
        {
            set { halfPitchForVerticalL = value; }

            // Reading rebuilds the list from PitchL, so a list assigned through the setter is
            // cleared and refilled on the next read rather than returned as given.
            get
            {
                try
                {
                    halfPitchForVerticalL.Clear();
                    // Adds one entry per left pitch: half the drop to the next left pitch. The
                    // last entry is half the difference from the last right pitch, or 0 when there
                    // is no right pitch. Example: PitchL [0.8, 0.4] and PitchR [0.2] give [0.2,
                    // 0.1].
                    for (int i = 0; i < PitchL.Count(); i++)
                    {
                        if (i + 1 <= PitchL.Count() - 1)
                        {
                            double halfAlfa = (PitchL[i] - PitchL[i + 1]) / 2;
                            halfPitchForVerticalL.Add(halfAlfa);
                        }
                        else if (PitchL.Count > 0 && PitchR.Count > 0)
                        {
                            double halfAlfa = (PitchL.Last() - PitchR.Last()) / 2;
                            halfPitchForVerticalL.Add(halfAlfa);
                        }
                        else
                        {
                            halfPitchForVerticalL.Add(0);
                        }
                    }
                }
                catch
                {
                }

                return halfPitchForVerticalL;
            }
        }

        public List<double> HalfPitchForVerticalR
        {
            set { halfPitchForVerticalR = value; }

            get
            {
                try
                {
                    halfPitchForVerticalR.Clear();
                    // Mirrors the left version with the sides swapped. When both lists are
                    // non-empty, its last entry is the negative of the left list's last entry.
                    // Example: PitchR [0.2] and PitchL [0.8, 0.4] give [-0.1].
                    for (int i = 0; i < PitchR.Count(); i++)
                    {
                        if (i + 1 <= PitchR.Count() - 1)
                        {
                            double halfAlfa = (PitchR[i] - PitchR[i + 1]) / 2;
                            halfPitchForVerticalR.Add(halfAlfa);
                        }
                        else if (PitchR.Count > 0 && PitchL.Count > 0)
                        {
                            double halfAlfa = (PitchR.Last() - PitchL.Last()) / 2;
                            halfPitchForVerticalR.Add(halfAlfa);
                        }
                        else
                        {
                            halfPitchForVerticalR.Add(0);
                        }
                    }
                }
                catch
                {
                }

                return halfPitchForVerticalR;
            }
        }

        public double DGL1
        {
            get { return dGL1; }
            set { dGL1 = value; }
        }

        public double DGR1
        {
            get { return dGR1; }
            set { dGR1 = value; }
        }

        public XYZ Center
        {
            get { return center; }
            set { center = value; }
        }

        public List<double> L_L
        {
            get { return l_L; }
            set { l_L = value; }
        }

        public List<double> L_R
        {
            get { return l_R; }
            set { l_R = value; }
        }

        public List<double> PitchLonZplane
        {
            get { return pitchLonZplane; }
            set { pitchLonZplane = value; }
        }

        public List<double> PitchRonZplane
        {
            get { return _pitchRonZplane; }
            set { _pitchRonZplane = value; }
        }

        /// <summary>
        /// Compares the raw value without taking its absolute value, so -π/2 is not matched here,
        /// unlike in the ridge test above.
        /// </summary>
        public bool IsPerpendicular(double d)
        {
            return d.IsDoublesEqual(Math.PI / 2) || d.IsDoublesEqual(3 * Math.PI / 2);
        }
    }
}
