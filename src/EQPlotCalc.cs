/*
 * Computes equalizer frequency responses in decibels and turns them into WPF polyline points on a
 * plot with a logarithmic frequency axis and a linear dB axis. InitPlotFrequency must run first.
 * It fills a static table of log-spaced frequencies from 18 Hz to 50 kHz across EQWidth pixels,
 * and every Calc method and DrawEq reads that table. CalcEQ evaluates one filter at the first 300
 * table entries and either overwrites or adds into a caller's gain array, so several bands can be
 * summed into one curve. DrawEq maps that array to pixels through GetFrequencyPixel and
 * GetGainPixel and hands the points to a PolyLineSegment.
 */
using System;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Numerics;

namespace SyroLia
{
    public class EQPlotCalc
    {
        /// <summary>
        /// Number of evaluated curve points. The frequency table and the point arrays hold one more
        /// entry, for the right edge at EQWidth.
        /// </summary>
        public const int PLOTPOINTS = 300;

        /// <summary>
        /// Gain limits in dB. GetGainPixel clamps to both limits, while GetGain scales by GainMax
        /// alone.
        /// </summary>
        public int GainMin = -16;
        public int GainMax= +16;
        /// <summary>
        /// dB value drawn at the vertical middle of the plot; it stays 0 unless a caller sets it.
        /// </summary>
        public int GainMiddle;

        /// <summary>
        /// Natural logs of the plot's frequency limits in Hz. The x axis is linear in ln f between
        /// them.
        /// </summary>
        double MaxLog = Math.Log(50000);
        double MinLog = Math.Log(18);

        /// <summary>
        /// Plot size in pixels. Set these before InitPlotFrequency and before mapping any values,
        /// because the frequency scale divides by EQWidth and GetGain divides by half of EQHeight.
        /// </summary>
        public double EQWidth;
        public double EQHeight;

        /// <summary>
        /// Static, so the frequency table is computed once per process. The first instance that
        /// calls InitPlotFrequency builds it with its own EQWidth, and later calls on any instance
        /// return at once.
        /// </summary>
        static bool Init = false;
        static double[] PlotFrequency = new double[PLOTPOINTS + 1];

        /// <summary>
        /// Point buffers for curve numbers 0 to 3. DrawEq reuses them, together with the matching
        /// collections, on each redraw of that curve.
        /// </summary>
        Point[] EQ0Points;
        Point[] EQ1Points;
        Point[] EQ2Points;
        Point[] EQ3Points;

        PointCollection EQ0PointCollection;
        PointCollection EQ1PointCollection;
        PointCollection EQ2PointCollection;
        PointCollection EQ3PointCollection;

        public EQPlotCalc()
        {
            EQ0Points = new Point[PLOTPOINTS + 1];
            EQ1Points = new Point[PLOTPOINTS + 1];
            EQ2Points = new Point[PLOTPOINTS + 1];
            EQ3Points = new Point[PLOTPOINTS + 1];
            EQ0PointCollection = new PointCollection();
            EQ1PointCollection = new PointCollection();
            EQ2PointCollection = new PointCollection();
            EQ3PointCollection = new PointCollection();
        }



        /// <summary>
        /// Fills PlotFrequency and the X of each point buffer at evenly spaced pixels. With EQWidth
        /// 600, delta is 2 px, so entry 150 sits at x = 300, the middle, where the frequency is
        /// sqrt(18 · 50000), about 949 Hz.
        /// </summary>
        public void InitPlotFrequency()
        {
            if (!Init)
            {
                Init = true;
                double delta = EQWidth / (PLOTPOINTS);
                double x;
                for (int i = 0; i < PLOTPOINTS; i++)
                {
                    x = i * delta;
                    PlotFrequency[i] = GetFrequency(x);
                    EQ0Points[i].X = EQ1Points[i].X = EQ2Points[i].X = EQ3Points[i].X = x;
                }
                // The last entry uses EQWidth directly, so the table ends at the right edge, about
                // 50 kHz.
                PlotFrequency[PLOTPOINTS] = GetFrequency(EQWidth);
                EQ0Points[PLOTPOINTS].X = EQ1Points[PLOTPOINTS].X = EQ2Points[PLOTPOINTS].X = EQ3Points[PLOTPOINTS].X = EQWidth;
            }
        }
        /// <summary>
        /// Dispatches on Type to the matching Calc method, which writes the first PLOTPOINTS
        /// entries of a scratch array. AddValue then either adds that array into Gains or replaces
        /// Gains with it. Adding in dB corresponds to multiplying magnitudes, so summing every band
        /// gives the response of the bands in series. ALLPASS and any other type return without
        /// touching Gains, so a replace call with them keeps the old curve. Gains needs at least
        /// PLOTPOINTS entries.
        /// </summary>
        public static void CalcEQ(ref double[] Gains, EQTYPE Type, int EQNumber, double Frequency, double Gain, double Q, bool AddValue)
        {
            // Fresh on each call and zero-filled, so a branch that writes nothing (a Quality 0
            // shelf with Gain exactly 0) yields a flat 0 dB curve.
            double[] GainTemp = new double[PLOTPOINTS];
            switch (Type)
            {
                case EQTYPE.HIGHSHELF:
                    CalcHighShelf(Gain, Frequency, Q, ref GainTemp);
                    CopyOrSetGainArray(ref Gains, ref GainTemp, AddValue);
                    break;
                case EQTYPE.LOWSHELF:
                    CalcLowShelf(Gain, Frequency, Q, ref GainTemp);
                    CopyOrSetGainArray(ref Gains, ref GainTemp, AddValue);
                    break;
                case EQTYPE.HIGHPASS:
                    CalcHighPass(Q, Frequency, ref GainTemp);
                    CopyOrSetGainArray(ref Gains, ref GainTemp, AddValue);
                    break;
                case EQTYPE.LOWPASS:
                    CalcLowPass(Q, Frequency, ref GainTemp);
                    CopyOrSetGainArray(ref Gains, ref GainTemp, AddValue);
                    break;
                case EQTYPE.NOTCH:
                    CalcNotchFilter(Q, Frequency, Gain, ref GainTemp);
                    CopyOrSetGainArray(ref Gains, ref GainTemp, AddValue);
                    break;

                case EQTYPE.PEAK:
                    CalcBellFilter(Q, Frequency, Gain, ref GainTemp);
                    CopyOrSetGainArray(ref Gains, ref GainTemp, AddValue);
                    break;

                case EQTYPE.ALLPASS:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only the first PLOTPOINTS entries are touched; any further entries of Gains keep their
        /// values.
        /// </summary>
        private static void CopyOrSetGainArray(ref double[] Gains, ref double[] GainsTemp, bool AddValue)
        {
            if (AddValue)
            {
                for (int i = 0; i < PLOTPOINTS; i++)
                {
                    Gains[i] += GainsTemp[i];
                }
            }
            else
            {
                for (int i = 0; i < PLOTPOINTS; i++)
                {
                    Gains[i] = GainsTemp[i];
                }

            }
        }

        /// <summary>
        /// Rebuilds the polyline for one curve number. StartPoint goes at x = 0 at the height of
        /// Gains[0], and each of the first PLOTPOINTS gains becomes a point at its frequency's
        /// pixel column. Curve numbers outside 0 to 3 share the buffers of curve 0. The same
        /// PointCollection object is cleared, refilled and assigned to LineSegment.Points on every
        /// call.
        /// </summary>
        public void DrawEq(ref PolyLineSegment LineSegment, ref PathFigure Path, ref double[] Gains, int EQNumber)
        {
            PointCollection collection;
            Point[] Points;

            switch (EQNumber)
            {
                case 0:
                    collection = EQ0PointCollection;
                    Points = EQ0Points;
                    break;
                case 1:
                    collection = EQ1PointCollection;
                    Points = EQ1Points;
                    break;
                case 2:
                    collection = EQ2PointCollection;
                    Points = EQ2Points;
                    break;
                case 3:
                    collection = EQ3PointCollection;
                    Points = EQ3Points;
                    break;
                default:
                    collection = EQ0PointCollection;
                    Points = EQ0Points;
                    break;
            }
            Path.StartPoint = new Point(0, GetGainPixel(Gains[0]));
            collection.Clear();

            for (int i = 0; i < PLOTPOINTS; i++)
            {
                // X is recomputed from the frequency table on each call, so it follows the current
                // EQWidth even though the table was built with the width seen at first
                // initialization.
                Points[i].X = GetFrequencyPixel(PlotFrequency[i]);
                Points[i].Y = GetGainPixel(Gains[i]);
                // Point is a struct, so Add stores a copy of the value just set.
                collection.Add(Points[i]);
            }
            LineSegment.Points = collection;
        }

        /// <summary>
        /// Linear in ln f: f = exp(MinLog + X · (MaxLog − MinLog) / EQWidth). X = 0 gives 18 Hz and
        /// X = EQWidth gives 50 kHz; an X beyond either edge extrapolates.
        /// </summary>
        public double GetFrequency(double X)
        {
            double width = EQWidth;
            double xmi = MinLog;
            double dx = (MaxLog - xmi) / width;
            double freq = xmi + (dx * X);
            return Math.Pow(Math.E, freq);
        }

        /// <summary>
        /// Inverse of GetFrequency, truncated toward zero. With EQWidth 600, 1000 Hz gives 303.99,
        /// which truncates to 303.
        /// </summary>
        public int GetFrequencyPixel(double Freq)
        {
            double width = EQWidth;
            double xmi = MinLog;
            double dx = (MaxLog - xmi) / width;
            return (int)((Math.Log(Freq) - xmi) / dx);
        }

        /// <summary>
        /// Maps a pixel row to dB, with the vertical middle as 0 dB and GainMax at the top. With a
        /// height of 320 and GainMax 16, the step is 0.1 dB per pixel, so Y = 60 gives +10 dB. The
        /// top row, Y = 0, gives GainMax.
        /// </summary>
        public double GetGain(double Y)
        {
            double BorderH = (EQHeight) * 0.5;
            double dg = GainMax / BorderH;
            double Gain = 0;
            if (Y == 0)
            {
                Gain = GainMax;
            }
            else if (Y < (BorderH))
            {
                Gain = (BorderH - Y) * dg;
            }
            else
            {
                // Below the middle the same step gives negative gain, so with a height of 320, Y =
                // 260 gives −10 dB.
                Gain = -((Y - BorderH) * dg);
            }
            return Gain;
        }


        /// <summary>
        /// Clamps Gain to the range GainMin to GainMax, then places GainMiddle at the vertical
        /// middle with EQHeight / (GainMax − GainMin) pixels per dB. With a height of 320 and the
        /// default ±16 dB, that is 10 px per dB, so +10 dB maps to 60 and −16 dB maps to 320, the
        /// bottom edge. All three branches amount to BorderH − (gain − GainMiddle) · diff, and the
        /// result is truncated toward zero.
        /// </summary>
        public int GetGainPixel(double Gain)
        {
            double gain = Gain;
            if (Gain > GainMax)
            {
                gain = GainMax;
            }
            else if (Gain < GainMin)
            {
                gain = GainMin;
            }
            double height = EQHeight;
            double BorderH = (height) * 0.5;
            double diff = height / (GainMax - GainMin);
            int Koord;

            if (gain > GainMiddle)
            {
                Koord = (int)(BorderH - ((gain - GainMiddle) * diff));
            }
            else if (gain == GainMiddle)
            {
                Koord = (int)BorderH;
            }
            else
            {
                Koord = (int)(BorderH + ((-gain + GainMiddle) * diff));
            }
            return Koord;
        }

        /// <summary>
        /// Second-order peaking response evaluated at s = j·f/Frequency: H = (s² + β·s + 1) / (s² +
        /// s/α + 1), with A = 10^(|Gain|/40), α = A·Q/2 and β = A/(Q/2). At f = Frequency, s² = −1,
        /// so H = α·β = A², which is exactly |Gain| dB; with Gain 6, A is about 1.413 and the
        /// centre point is about 6 dB. Gain 0 gives A = 1, equal numerator and denominator, and a
        /// flat 0 dB line. Quality and Frequency must be nonzero.
        /// </summary>
        public static void CalcBellFilter(double Quality, double Frequency, double Gain, ref double[] Gains)
        {
            bool inverted = false;
            double gain = Gain;
            // The curve is built for the positive gain and negated afterwards. For this form that
            // equals using 1/A, because swapping A for 1/A swaps the numerator and the
            // denominator.
            if (Gain < 0) {
                inverted = true;
                gain = -Gain;
            }

            double A = Math.Pow(10, gain / (40));
            double alpha = A * (Quality / 2);
            double beta = A / (Quality / 2);

            for (int i = 0; i < PLOTPOINTS; i++)
            {
                double omega = PlotFrequency[i] / Frequency;
                System.Numerics.Complex jomega = new System.Numerics.Complex(0, omega);
                System.Numerics.Complex squaredjomega = System.Numerics.Complex.Pow(jomega, new System.Numerics.Complex(2, 0));
                System.Numerics.Complex inner1 = System.Numerics.Complex.Multiply(jomega, new System.Numerics.Complex(beta, 0));
                System.Numerics.Complex inner2 = System.Numerics.Complex.Divide(jomega, new System.Numerics.Complex(alpha, 0));
                System.Numerics.Complex dividend = System.Numerics.Complex.Add(System.Numerics.Complex.Add(squaredjomega, inner1), new System.Numerics.Complex(1, 0));
                System.Numerics.Complex divisor = System.Numerics.Complex.Add(System.Numerics.Complex.Add(squaredjomega, inner2), new System.Numerics.Complex(1, 0));
                System.Numerics.Complex H = System.Numerics.Complex.Divide(dividend, divisor);

                // The result takes the magnitude of H.
                double gain2 = 20d * (System.Math.Log(H.Magnitude) / 2.3025850929);
                if (inverted) {
                    gain2 = -gain2;
                }
                Gains[i] = gain2;
            }
        }

        /// <summary>
        /// Has two shapes. Quality 0 selects a first-order shelf. Any other Quality selects a
        /// second-order shelf with A = 10^(|Gain|/40) and α = √A / Quality, H = A·(A·s² + α·s + 1)
        /// / (s² + α·s + A) at s = j·f/Frequency. That curve runs from 0 dB at low frequencies to
        /// |Gain| dB at high ones and passes |Gain|/2 dB at f = Frequency, so Gain 6 gives 3 dB
        /// there.
        /// </summary>
        public static void CalcHighShelf(double Gain, double Frequency, double Quality, ref double[] Gains)
        {
            // With Quality 0, a Gain of exactly 0 matches neither branch and writes nothing, so
            // Gains keeps its contents.
            if (Quality == 0)
            {
                // First-order cut with g = 10^(−Gain/20) > 1 and the corner term F = Frequency·√2.
                // Both terms are imaginary, so H = (f + F)/(F + g·f) is real and positive, which
                // is why H.Real is used. H is 1 (0 dB) at low f and approaches 1/g, i.e. Gain dB,
                // at high f.
                if (Gain < 0)
                {
                    double gain = Math.Pow(10, -Gain / 20);
                    for (int i = 0; i < PLOTPOINTS; i++)
                    {
                        double omega = (PlotFrequency[i]);
                        System.Numerics.Complex jomega = new System.Numerics.Complex(0, omega);
                        double Freq = (Frequency * Math.Sqrt(2));
                        System.Numerics.Complex jFreq = new System.Numerics.Complex(0, Freq);
                        System.Numerics.Complex divisor = System.Numerics.Complex.Add(jomega, jFreq);
                        System.Numerics.Complex dividend = System.Numerics.Complex.Add(jFreq, System.Numerics.Complex.Multiply(new System.Numerics.Complex(gain, 0), jomega));
                        System.Numerics.Complex H = System.Numerics.Complex.Divide(divisor, dividend);
                        double gain2 = 20d * (System.Math.Log(H.Real) / 2.3025850929);
                        Gains[i] = gain2;
                    }
                }
                else if (Gain > 0)
                {
                    // First-order boost in the reciprocal form H = (F + g·f)/(f + F), rising from
                    // 0 dB to Gain dB. At f = F it equals (1 + g)/2, about 3.5 dB for Gain 6.
                    double gain = Math.Pow(10, Gain / 20);
                    for (int i = 0; i < PLOTPOINTS; i++)
                    {
                        double omega = (PlotFrequency[i]);
                        System.Numerics.Complex jomega = new System.Numerics.Complex(0, omega);
                        double Freq = (Frequency * Math.Sqrt(2));
                        System.Numerics.Complex jFreq = new System.Numerics.Complex(0, Freq);
                        System.Numerics.Complex divisor = System.Numerics.Complex.Add(jFreq, System.Numerics.Complex.Multiply(new System.Numerics.Complex(gain, 0), jomega));
                        System.Numerics.Complex dividend = System.Numerics.Complex.Add(jomega, jFreq);
                        System.Numerics.Complex H = System.Numerics.Complex.Divide(divisor, dividend);
                        double gain2 = 20d * (System.Math.Log(H.Real) / 2.3025850929);
                        Gains[i] = gain2;
                    }

                }
            }
            else
            {
                // A negative gain is computed as the matching boost and negated in dB, which
                // mirrors the curve about 0 dB.
                bool inverted = false;
                double gain = Gain;
                if (Gain < 0) {
                    inverted = true;
                    gain = -Gain;
                }

                double A = Math.Pow(10, gain / 40);
                System.Numerics.Complex complexA = new System.Numerics.Complex(A,0);
                double alpha = Math.Sqrt(A) / Quality;
                System.Numerics.Complex complexAlpha = new System.Numerics.Complex(alpha,0);
                
                
                for (int i = 0; i < PLOTPOINTS; i++)
                {
                    double omega = (PlotFrequency[i]);
                    double Freq = Frequency;
                    double omegaDivFreq = omega / Freq;
                    System.Numerics.Complex jomegaDivFreq = new System.Numerics.Complex(0, omegaDivFreq);
                    System.Numerics.Complex jomegaDivFreqsquared= System.Numerics.Complex.Pow(jomegaDivFreq, new System.Numerics.Complex(2,0));

                    System.Numerics.Complex complexAsquared = System.Numerics.Complex.Multiply(complexA, jomegaDivFreqsquared);
                    System.Numerics.Complex complexAlphatimesjomegaDivFreq = System.Numerics.Complex.Multiply(complexAlpha,jomegaDivFreq);
                    System.Numerics.Complex numerator = System.Numerics.Complex.Multiply(complexA, System.Numerics.Complex.Add(System.Numerics.Complex.Add(complexAsquared,complexAlphatimesjomegaDivFreq), new System.Numerics.Complex(1,0)));
                    System.Numerics.Complex denominator = System.Numerics.Complex.Add(complexA, System.Numerics.Complex.Add(jomegaDivFreqsquared, complexAlphatimesjomegaDivFreq));
                    System.Numerics.Complex H = System.Numerics.Complex.Divide(numerator, denominator);
                    double gain2 = 20d * (System.Math.Log(H.Magnitude) / 2.3025850929);

                    if (inverted) {
                        gain2 = -gain2;
                    }

                    Gains[i] = gain2;
                }
            }
        }

        /// <summary>
        /// Mirror of CalcHighShelf. The second-order form H = A·(s² + α·s + A) / (A·s² + α·s + 1)
        /// gives |Gain| dB at low frequencies, 0 dB at high ones and |Gain|/2 dB at f = Frequency.
        /// The Quality 0 branches use a first-order shelf with the corner at Frequency/√2, and Gain
        /// 0 there writes nothing.
        /// </summary>
        public static void CalcLowShelf(double Gain, double Frequency, double Quality, ref double[] Gains)
        {
            if (Quality == 0)
            {
                // First-order cut: H = (f + F)/(f + g·F) is real and positive, running from 1/g
                // (Gain dB) at low f to 1 (0 dB) at high f.
                if (Gain < 0)
                {
                    double gain = Math.Pow(10, -Gain / 20);
                    for (int i = 0; i < PLOTPOINTS; i++)
                    {
                        double omega = (PlotFrequency[i]);
                        System.Numerics.Complex jomega = new System.Numerics.Complex(0, omega);
                        double Freq = (Frequency / Math.Sqrt(2));
                        System.Numerics.Complex jFreq = new System.Numerics.Complex(0, Freq);
                        System.Numerics.Complex dividend = System.Numerics.Complex.Add(jomega, jFreq);
                        System.Numerics.Complex divisor = System.Numerics.Complex.Add(jomega, System.Numerics.Complex.Multiply(new System.Numerics.Complex(gain, 0), jFreq));
                        System.Numerics.Complex H = System.Numerics.Complex.Divide(dividend, divisor);
                        double gain2 = 20d * (System.Math.Log(H.Real) / 2.3025850929);
                        Gains[i] = gain2;
                    }
                }
                else if (Gain > 0)
                {
                    // First-order boost: H = (f + g·F)/(f + F) runs from g at low f to 1 at high
                    // f.
                    double gain = Math.Pow(10, Gain / 20);
                    for (int i = 0; i < PLOTPOINTS; i++)
                    {
                        double omega = (PlotFrequency[i]);
                        System.Numerics.Complex jomega = new System.Numerics.Complex(0, omega);
                        double Freq = (Frequency / Math.Sqrt(2));
                        System.Numerics.Complex jFreq = new System.Numerics.Complex(0, Freq);
                        System.Numerics.Complex dividend = System.Numerics.Complex.Add(jomega, System.Numerics.Complex.Multiply(new System.Numerics.Complex(gain, 0), jFreq));
                        System.Numerics.Complex divisor = System.Numerics.Complex.Add(jomega, jFreq);
                        System.Numerics.Complex H = System.Numerics.Complex.Divide(dividend, divisor);
                        double gain2 = 20d * (System.Math.Log(H.Real) / 2.3025850929);
                        Gains[i] = gain2;
                    }
                }
            }
            else
            {
                bool inverted = false;
                double gain = Gain;
                if (Gain < 0) {
                    inverted = true;
                    gain = -Gain;
                }

                double A = Math.Pow(10, gain / 40);
                System.Numerics.Complex complexA = new System.Numerics.Complex(A, 0);
                double alpha = Math.Sqrt(A) / Quality;
                System.Numerics.Complex complexAlpha = new System.Numerics.Complex(alpha, 0);


                for (int i = 0; i < PLOTPOINTS; i++)
                {
                    double omega = (PlotFrequency[i]);
                    double Freq = Frequency;
                    double omegaDivFreq = omega / Freq;
                    System.Numerics.Complex jomegaDivFreq = new System.Numerics.Complex(0, omegaDivFreq);
                    System.Numerics.Complex jomegaDivFreqsquared = System.Numerics.Complex.Pow(jomegaDivFreq, new System.Numerics.Complex(2, 0));

                    System.Numerics.Complex complexAsquared = System.Numerics.Complex.Multiply(complexA, jomegaDivFreqsquared);
                    System.Numerics.Complex complexAlphatimesjomegaDivFreq = System.Numerics.Complex.Multiply(complexAlpha, jomegaDivFreq);
                    System.Numerics.Complex numerator = System.Numerics.Complex.Multiply(complexA, System.Numerics.Complex.Add(System.Numerics.Complex.Add(jomegaDivFreqsquared, complexAlphatimesjomegaDivFreq), complexA));
                    System.Numerics.Complex denominator = System.Numerics.Complex.Add(System.Numerics.Complex.Add(complexAsquared, complexAlphatimesjomegaDivFreq), new System.Numerics.Complex(1, 0));                    
                    System.Numerics.Complex H = System.Numerics.Complex.Divide(numerator, denominator);
                    double gain2 = 20d * (System.Math.Log(H.Magnitude) / 2.3025850929);
                    if (inverted) {
                        gain2 = -gain2;
                    }
                    Gains[i] = gain2;
                }
            }
        }

        /// <summary>
        /// Quality 0 gives a first-order low-pass whose −3 dB point lies at Frequency/1.08. At f =
        /// Frequency the ratio is 1.08 and the level is about −3.4 dB.
        /// </summary>
        public static void CalcLowPass(double Quality, double Frequency, ref double[] Gains)
        {
            if (Quality == 0)
            {
                for (int i = 0; i < PLOTPOINTS; i++)
                {
                    double omega = (PlotFrequency[i]);
                    double omegaDivFreqCutOff = omega / (Frequency / 1.08);
                    System.Numerics.Complex jomegaDivFreq = new System.Numerics.Complex(0, omegaDivFreqCutOff);
                    System.Numerics.Complex dividend = new System.Numerics.Complex(1, 0);
                    System.Numerics.Complex divisor = System.Numerics.Complex.Add(jomegaDivFreq, new System.Numerics.Complex(1, 0));
                    System.Numerics.Complex H = System.Numerics.Complex.Divide(dividend, divisor);
                    double gain2 = 20d * (System.Math.Log(H.Magnitude) / 2.3025850929);
                    Gains[i] = gain2;
                }
            }
            else
            {
                bool inverted = false;
                // Otherwise the code evaluates the second-order magnitude 1/√((1 − x²)² + x²/Q²)
                // with x = f/Frequency, written out expanded. At x = 1 it equals Q, so Q 2 peaks
                // at about +6 dB and Q 0.707 sits near −3 dB.
                double QPow2 = Math.Pow(Quality, 2);
                int EqualCounter = 0;
                // Walks from the highest frequency down, towards the 0 dB passband. Once two
                // evaluated points have come out as exactly 0 dB, every lower point is set to 0
                // without evaluation. The counter never resets, so those two points need not be
                // adjacent.
                for (long i = (PLOTPOINTS - 1); i >= 0; i--)
                {
                    double omega = (PlotFrequency[i]);                    
                    if (EqualCounter >= 2)
                    {
                        Gains[i] = 0;
                    }
                    else
                    {
                        double omegaDivFreq = omega / Frequency;
                        double H = 1 / Math.Sqrt(Math.Pow(omegaDivFreq, 4) - 2 * Math.Pow(omegaDivFreq, 2) + (Math.Pow(omegaDivFreq, 2) / QPow2) + 1);

                        // Both branches below yield 20·log10 of the original H: a value under 1 is
                        // inverted and its dB value negated.
                        if (H < 1)
                        {
                            inverted = true;
                            H = 1 / H;
                        }
                        else
                        {
                            inverted = false;
                        }

                        if (inverted)
                        {
                            Gains[i] = -20d * Math.Log10(H);
                        }
                        else
                        {
                            Gains[i] = 20d * Math.Log10(H);

                        }
                        if (Gains[i] == 0)
                        {
                            EqualCounter++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Quality 0 gives a first-order high-pass, |H| = x/√(1 + x²) with x = f/(Frequency·1.08),
        /// so −3 dB falls at 1.08·Frequency. Any other Quality gives the second-order magnitude
        /// x²/√((1 − x²)² + x²/Q²) with x = f/Frequency, which equals Q at x = 1.
        /// </summary>
        public static void CalcHighPass(double Quality, double Frequency, ref double[] Gains)
        {
            if (Quality == 0)
            {
                for (int i = 0; i < PLOTPOINTS; i++)
                {
                    double omega = (PlotFrequency[i]);
                    double omegaDivFreqCutOff = omega / (Frequency * 1.08);
                    System.Numerics.Complex jomegaDivFreq = System.Numerics.Complex.Divide(new System.Numerics.Complex(1, 0), new System.Numerics.Complex(0, omegaDivFreqCutOff));
                    System.Numerics.Complex dividend = new System.Numerics.Complex(1, 0);
                    System.Numerics.Complex divisor = System.Numerics.Complex.Add(jomegaDivFreq, new System.Numerics.Complex(1, 0));
                    System.Numerics.Complex H = System.Numerics.Complex.Divide(dividend, divisor);
                    double gain2 = 20d * (System.Math.Log(H.Magnitude) / 2.3025850929);
                    Gains[i] = gain2;
                }
            }
            else
            {
                bool inverted = false;
                double QPow2 = Math.Pow(Quality, 2);
                int EqualCounter = 0;
                // Walks upward, towards the 0 dB passband, with the same two-zeros cut-off as
                // CalcLowPass.
                for (long i = 0; i < PLOTPOINTS; i++)
                {
                    double omega = (PlotFrequency[i]);
                    if (EqualCounter >= 2)
                    {
                        Gains[i] = 0;
                    }
                    else
                    {
                        double omegaDivFreq = omega / Frequency;
                        double H = (Math.Pow(omegaDivFreq, 2)) / Math.Sqrt(Math.Pow(omegaDivFreq, 4) - 2 * Math.Pow(omegaDivFreq, 2) + (Math.Pow(omegaDivFreq, 2) / QPow2) + 1);
                        if (H < 1)
                        {
                            inverted = true;
                            H = 1 / H;
                        }
                        else
                        {
                            inverted = false;
                        }

                        if (inverted)
                        {
                            Gains[i] = -20d * Math.Log10(H);
                        }
                        else
                        {
                            Gains[i] = 20d * Math.Log10(H);

                        }
                        if (Gains[i] == 0)
                        {
                            EqualCounter++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Second-order notch H = (s² + 1)/(s² + s/Q + 1) at s = j·f/Frequency. At f = Frequency
        /// the numerator is 0, so a table entry exactly equal to Frequency gives the log of 0,
        /// which is negative infinity; GetGainPixel clamps that to GainMin. Points near Frequency
        /// are deep but finite. Q must be nonzero.
        /// </summary>
        public static void CalcNotchFilter(double Q, double Frequency, double Gain, ref double[] Gains)
        {
            for (int i = 0; i < PLOTPOINTS; i++)
            {
                double omega = (PlotFrequency[i]);
                double Freq = (Frequency);
                double omegaDivFreq = omega / Freq;
                System.Numerics.Complex jomegaDivFreq = new System.Numerics.Complex(0, omegaDivFreq);
                System.Numerics.Complex omegaDivFreqSquared = System.Numerics.Complex.Pow(jomegaDivFreq, 2);
                System.Numerics.Complex omegaDivFreqDivQ = System.Numerics.Complex.Divide(jomegaDivFreq, new System.Numerics.Complex(Q,0));

                System.Numerics.Complex dividend = System.Numerics.Complex.Add(omegaDivFreqSquared, new System.Numerics.Complex(1, 0));
                System.Numerics.Complex divisor = System.Numerics.Complex.Add(System.Numerics.Complex.Add(omegaDivFreqSquared, omegaDivFreqDivQ), new System.Numerics.Complex(1, 0));
                System.Numerics.Complex H = System.Numerics.Complex.Divide(dividend, divisor);
                double gain2 = 20d * (System.Math.Log(H.Magnitude) / 2.3025850929);
                Gains[i] = gain2;
            }
        }
    }
}
