/*
 * Converts a parsed configuration of one sum path and four channels into the numbers a device
 * configuration holds: signed linear gains, compressor smoothing coefficients and five biquad
 * coefficients per EQ band. Each of the two entry points walks every path, copies its delay,
 * converts its volume and phase, converts its compressor, and hands each of its ten EQ bands to
 * CalcEQ, which picks a designer by filter type. Every designer prewarps the band frequency with
 * tan(π·f/SamplingRate) at the fixed 96000 Hz rate and falls back to pass-through coefficients
 * when the frequency lies outside MinFreq..MaxFreq. A1 and A2 always hold the negated normalized
 * denominator terms. The only shared state is the three static constants, so the routines keep
 * nothing between calls.
 */
using System;

namespace SyroLia
{
    /// <summary>
    /// Holds only static routines, so no instance is needed and no member keeps data from one call
    /// to the next.
    /// </summary>
    public class ConfigCoefCalc
    {
        #region Variables

        /// <summary>
        /// Upper frequency bound in Hz; a band above it gets the pass-through filter. It stays
        /// below SamplingRate / 2 = 48000, where tan(π·f/SamplingRate) grows without bound; at
        /// 45000 the tangent is already about 10.2.
        /// </summary>
        private static int MaxFreq = 45000;
        /// <summary>
        /// Lower frequency bound in Hz; a band below 20 Hz gets the pass-through filter instead of
        /// a design.
        /// </summary>
        private static int MinFreq = 20;
        /// <summary>
        /// Sample rate that every coefficient is computed for. The first-order shelf formulas also
        /// use the literal 192000, which equals 2 × this value, so the two must change together.
        /// </summary>
        private const double SamplingRate = 96000;
        #endregion
        #region Calculation

        /// <summary>
        /// Sends one EQ band to the designer for its Type and writes the result into
        /// ConfigBiquadFilter. BYPASS, and any Type without a case, gives B0 = 1 with the other
        /// four coefficients 0. The designers only read XmlEqConfig, even though it is passed by
        /// ref.
        /// </summary>
        private static void CalcEQ(ref XmlEq XmlEqConfig, ref ConfigBiquadFilter ConfigBiquadFilter)
        {
            switch (XmlEqConfig.Type)
            {
                case EQTYPE.BYPASS:
                DSPCalcBypassIIR(ref ConfigBiquadFilter);
                    break;
                case EQTYPE.HIGHPASS:
                DSPCalcHighPassVariableQuality(ref ConfigBiquadFilter, ref XmlEqConfig);
                    break;
                case EQTYPE.LOWPASS:
                DSPCalcLowPassVariableQuality(ref ConfigBiquadFilter, ref XmlEqConfig);
                    break;
                case EQTYPE.HIGHSHELF:
                DSPCalcHighShelfVariableQuality(ref ConfigBiquadFilter, ref XmlEqConfig);
                    break;
                case EQTYPE.LOWSHELF:
                DSPCalcLowShelfVariableQuality(ref ConfigBiquadFilter, ref XmlEqConfig);
                    break;
                case EQTYPE.NOTCH:
                DSPCalcNotch(ref ConfigBiquadFilter, ref XmlEqConfig);
                    break;
                case EQTYPE.ALLPASS:
                DSPCalcAllPass(ref ConfigBiquadFilter, ref XmlEqConfig);
                    break;
                case EQTYPE.PEAK:
                DSPCalcPeak(ref ConfigBiquadFilter, ref XmlEqConfig);
                    break;
                default:
                DSPCalcBypassIIR(ref ConfigBiquadFilter);
                    break;
            }
        }

        /// <summary>
        /// Turns attack and release times in milliseconds into one-pole smoothing coefficients and
        /// turns the threshold in dB into a linear level. Every path writes all five fields, so a
        /// reused ConfigCompressor keeps no values from an earlier call.
        /// </summary>
        public static void DSPCalcCompressor(ref XmlCompressor XMLComp, ref ConfigCompressor ConfigComp)
        {
            // A zero attack or release would divide by a zero time constant, so the fixed defaults
            // are used instead. A threshold of exactly 0 dB also lands here and yields the 2 dB
            // default.
            if ((XMLComp.Attack == 0) || (XMLComp.Release == 0) || (XMLComp.Threshold == 0))
            {
                DSPCalcBypassCompressor(ref ConfigComp);
                return;
            }
            // Sample period in seconds, 1/96000 ≈ 10.42 µs.
            double sampleT = (1 / SamplingRate);
            double ms = XMLComp.Attack / 1000;
            // The coefficient is exp(−2.22·T/τ), with τ the attack time in seconds. For 10 ms this
            // is exp(−2.22 × 10.42e-6 / 0.01) = exp(−0.0023125) ≈ 0.99769. Longer times push it
            // toward 1.
            var newAtt = Math.Exp(-2.22 * sampleT / ms);
            ConfigComp.Attack = (float)newAtt;
            // Attack0m is the complement 1 − Attack, about 0.00231 in the 10 ms example, so the
            // pair sums to 1 apart from float rounding.
            ConfigComp.Attack0m = (float)(1 - newAtt);

            ms = XMLComp.Release / 1000;
            // Release uses the same formula: 100 ms gives exp(−0.00023125) ≈ 0.999769 and a
            // complement of about 0.000231.
            ConfigComp.Release = (float)Math.Exp(-2.22 * sampleT / ms);
            ConfigComp.Release0m = (float)(1 - Math.Exp(-2.22 * sampleT / ms));
            // Converts dB to linear amplitude as 10^(dB/20): 2 dB gives about 1.259 and −6 dB
            // about 0.501.
            ConfigComp.Thresold = (float)Math.Pow(10, XMLComp.Threshold / 20);
        }

        /// <summary>
        /// Fills the compressor with fixed defaults of 2 dB threshold, 10 ms attack and 100 ms
        /// release, using the same formulas as DSPCalcCompressor. That gives Attack ≈ 0.99769,
        /// Release ≈ 0.999769 and Thresold ≈ 1.259.
        /// </summary>
        public static void DSPCalcBypassCompressor(ref ConfigCompressor ConfigComp)
        {
            double thresold = 2;
            double attack = 10;
            double release = 100;

            double sampleT = (1 / SamplingRate);

            double ms = attack / 1000;
            var newAtt = Math.Exp(-2.22 * sampleT / ms);
            ConfigComp.Attack = (float)newAtt;
            ConfigComp.Attack0m = (float)(1 - newAtt);

            ms = release / 1000;
            ConfigComp.Release = (float)Math.Exp(-2.22 * sampleT / ms);
            ConfigComp.Release0m = (float)(1 - Math.Exp(-2.22 * sampleT / ms));
            ConfigComp.Thresold = (float)Math.Pow(10, thresold / 20);
        }

        /// <summary>
        /// Writes into Data the linear factor for a level in dB and negates it when Phase is true,
        /// which inverts polarity. 0 dB gives 1, −6 dB gives about 0.501, and −6 dB with Phase
        /// gives about −0.501. The previous value of Data is not read.
        /// </summary>
        public static void DSPCalcVolume(ref float Data, double Gain, bool Phase)
        {
            double tempGain;
            if (!Phase)
                tempGain = Math.Pow(10, Gain / 20);
            else
                tempGain = -1 * Math.Pow(10, Gain / 20);
            Data = (float)tempGain;
        }
        #endregion
        #region DSPCalcFilter
        /// <summary>
        /// Pass-through biquad: with B0 = 1 and every other coefficient 0, the output equals the
        /// input. Each designer returns this when its frequency, and for gain-based types its gain,
        /// rules out a design.
        /// </summary>
        public static void DSPCalcBypassIIR(ref ConfigBiquadFilter Filter)
        {
            Filter.B0 = 1;    //1
            Filter.B1 = 0;    //2
            Filter.B2 = 0;    //3
            Filter.A1 = 0;    //4
            Filter.A2 = 0;   //5
        }




        /// <summary>
        /// Peaking EQ: a bell of Gain dB centred on Frequency, with its width set by Q. A cut is
        /// built as the exact mirror of a boost of the same size. An out-of-range frequency or a
        /// zero gain gives the pass-through filter.
        /// </summary>
        public static void DSPCalcPeak(ref ConfigBiquadFilter Filter, ref XmlEq Data)
        {
            if ((Data.Frequency > MaxFreq) || (Data.Frequency < MinFreq) || (Data.Gain == 0))
            {
                DSPCalcBypassIIR(ref Filter);
                return;
            }
            // pg selects the branch, 0 for a boost and 1 for a cut; the maths below then works
            // only on the absolute gain in dB.
            byte pg;													//positive/negative gain
            double gain;												//absolute gain in dB
            if (Data.Gain > 0)
            {
                pg = 0;
                gain = Data.Gain;
            }
            else
            {
                pg = 1;
                gain = -1 * Data.Gain;
            }
            double temp, fi, beta, alfa, k, out1, A1;
            double Q = Data.Q;
            // Prewarped frequency K = tan(π·f/fs); for 1000 Hz, K ≈ 0.032737.
            fi = Math.Tan(Math.PI * Data.Frequency / SamplingRate);
            var targetGain = Math.Pow(10, gain / 20);
            beta = fi / Q; // beta, alfa, k are temporary variables 
            // alfa is beta scaled by the linear gain. With Q = 1 and 6 dB (linear ≈ 1.9953) at
            // 1000 Hz: beta ≈ 0.032737, alfa ≈ 0.065320 and k ≈ 0.0010717.
            alfa = targetGain / Q * fi;
            k = fi * fi;

            // The local A1 is the normaliser, the leading denominator term, and is separate from
            // Filter.A1. A boost puts beta in the denominator and alfa in the numerator; a cut
            // swaps them, which makes the cut response the reciprocal of the boost response.
            if (pg == 0)
                A1 = 1 + beta + k;
            else
                A1 = 1 + alfa + k;
            if (pg == 0)
                temp = (1 + alfa + k) / A1;
            else
                temp = (1 + beta + k) / A1;
            // In the 6 dB example, B0 = (1 + 0.065320 + 0.0010717) / 1.033809 ≈ 1.0315.
            Filter.B0 = (float)temp;

            // The z⁻¹ term is the same in numerator and denominator, so B1 = 2(k − 1)/A1 and
            // Filter.A1 is its negation. In the example B1 ≈ −1.9325 and Filter.A1 ≈ 1.9325.
            temp = -(2 * (k - 1)) / A1;
            Filter.B1 = (float)temp * -1;
            Filter.A1 = (float)temp;


            if (pg == 0)
                out1 = (1 - alfa + k);
            else
                out1 = (1 - beta + k);
            // B2 uses 1 − alfa + k for a boost and 1 − beta + k for a cut, matching the choice
            // made for B0.
            temp = out1 / A1;
            Filter.B2 = (float)temp;

            if (pg == 0)
                out1 = (1 - beta + k);
            else
                out1 = (1 - alfa + k);
            temp = out1 / A1;
            // Stored negated like Filter.A1, so both feedback fields hold −a/a0 of the normalized
            // denominator.
            Filter.A2 = (float)temp * -1;
        }


        /// <summary>
        /// Low-pass at Frequency. Q = 0 selects a first-order design with B2 = A2 = 0. Any other Q
        /// gives a second-order bilinear design whose peak near the corner rises with Q. An
        /// out-of-range frequency gives the pass-through filter.
        /// </summary>
        public static void DSPCalcLowPassVariableQuality(ref ConfigBiquadFilter Filter, ref XmlEq Data)
        {
            if ((Data.Frequency > MaxFreq) || (Data.Frequency < MinFreq))
            {
                DSPCalcBypassIIR(ref Filter);
                return;
            }
            double temp;
            if (Data.Q == 0)
            {
                var wd = Math.Tan(Math.PI * Data.Frequency / SamplingRate);
                // First order: B0 = B1 = K/(K + 1). At 1000 Hz, K ≈ 0.032737 gives B0 = B1 ≈
                // 0.031699.
                temp = wd / (wd + 1);
                Filter.B0 = (float)temp;
                Filter.B1 = (float)temp;
                Filter.B2 = 0;

                temp = (wd - 1) / (wd + 1);
                // A1 = (1 − K)/(1 + K) ≈ 0.93660 in the same example. The DC gain (B0 + B1)/(1 −
                // A1) = 0.063398/0.063400 ≈ 1, so 0 Hz passes at unity.
                Filter.A1 = (float)temp * (-1);
                Filter.A2 = 0;
                return;
            }
            double temp1;
            var wd1 = Math.Tan(Math.PI * Data.Frequency / SamplingRate);
            // temp1 is Q·(K² + K/Q + 1), the normaliser multiplied through by Q, so no coefficient
            // needs a 1/Q division.
            temp1 = Data.Q * Math.Pow(wd1, 2) + wd1 + Data.Q;

            temp = Data.Q * Math.Pow(wd1, 2) / temp1;
            Filter.B0 = (float)temp;
            Filter.B2 = (float)temp;

            temp = (2 * Data.Q * Math.Pow(wd1, 2)) / temp1;
            // B1 = 2·B0 and B2 = B0, so the numerator is B0·(1 + z⁻¹)², which puts both zeros at
            // Nyquist.
            Filter.B1 = (float)temp;

            temp = 2 * Data.Q * (Math.Pow(wd1, 2) - 1) / temp1;
            Filter.A1 = (float)temp * (-1);

            temp = ((Data.Q * Math.Pow(wd1, 2)) - wd1 + Data.Q) / temp1;
            // Both feedback terms are stored negated, as in every designer here.
            Filter.A2 = (float)temp * (-1);
        }



        /// <summary>
        /// High-pass counterpart of the low-pass designer, with the same range check and the same Q
        /// = 0 first-order split. Only the numerator differs.
        /// </summary>
        public static void DSPCalcHighPassVariableQuality(ref ConfigBiquadFilter Filter, ref XmlEq Data)
        {
            if ((Data.Frequency > MaxFreq) || (Data.Frequency < MinFreq))
            {
                DSPCalcBypassIIR(ref Filter);
                return;
            }
            double temp;
            if (Data.Q == 0)
            {
                var wd = Math.Tan(Math.PI * Data.Frequency / SamplingRate);
                // First order: B0 = 1/(K + 1) and B1 = −B0, so the numerator vanishes at DC. At
                // 1000 Hz, B0 ≈ 0.968301. A1 matches the first-order low-pass.
                temp = 1 / (wd + 1);
                Filter.B0 = (float)temp;
                temp = -1 / (wd + 1);
                Filter.B1 = (float)temp;
                Filter.B2 = 0;

                temp = (wd - 1) / (wd + 1);
                Filter.A1 = (float)temp * (-1);
                Filter.A2 = 0;
                return;
            }
            double temp1;
            var wd1 = Math.Tan(Math.PI * Data.Frequency / SamplingRate);
            temp1 = Data.Q * Math.Pow(wd1, 2) + wd1 + Data.Q;
            // The numerator is Q·(1 − z⁻¹)² over the same scaled normaliser temp1 as the low-pass,
            // which places both zeros at DC.
            temp = Data.Q / temp1;
            Filter.B0 = (float)temp;
            Filter.B2 = (float)temp;

            temp = (-2 * Data.Q) / temp1;
            Filter.B1 = (float)temp;

            temp = 2 * Data.Q * (Math.Pow(wd1, 2) - 1) / temp1;
            Filter.A1 = (float)temp * (-1);

            temp = ((Data.Q * Math.Pow(wd1, 2)) - wd1 + Data.Q) / temp1;
            Filter.A2 = (float)temp * (-1);
        }



        /// <summary>
        /// Low shelf: lifts or cuts the band below Frequency by Gain dB and leaves Nyquist at
        /// unity. Q = 0 selects a first-order design and any other Q a second-order one. A zero
        /// gain or an out-of-range frequency gives the pass-through filter. In the second-order
        /// branch a zero gain would make G² − temp3² equal to zero, and the code divides by that
        /// term.
        /// </summary>
        public static void DSPCalcLowShelfVariableQuality(ref ConfigBiquadFilter Filter, ref XmlEq Data)
        {
            if ((Data.Frequency > MaxFreq) || (Data.Frequency < MinFreq) || (Data.Gain == 0))
            {
                DSPCalcBypassIIR(ref Filter);
                return;
            }

            double temp, temp1, temp2, temp3, temp4;
            if (Data.Q == 0)
            {
                // In the Q = 0 branch, gain ends up as the magnitude of Data.Gain. isReverse is
                // true for a boost (Data.Gain > 0) and false for a cut.
                var gain = Data.Gain;
                gain *= -1;
                bool isReverse = false;
                if (gain < 0)
                {
                    gain *= -1;
                    isReverse = true;
                }
                Filter.B2 = 0;
                Filter.A2 = 0;
                // 192000 equals 2 × SamplingRate, the 2/T constant of the bilinear transform.
                temp = 192000;
                // The corner is moved up by √2 before prewarping. tan(π·f′/fs)/π·fs gives the
                // prewarped frequency in Hz, and temp2 is that value as an angular frequency w.
                temp1 = (Math.Sqrt(2) * Data.Frequency) / SamplingRate;
                temp1 = Math.Tan(temp1 * Math.PI) * (1 / Math.PI);
                temp1 *= SamplingRate;
                temp2 = (2 * Math.PI) * temp1;

                // temp3 = g = 10^(−|Gain|/20), which is below 1. Together with w and 2/T it fixes
                // the DC and Nyquist gains.
                temp3 = Math.Pow(10, (-gain) / 20);
                if (isReverse)
                {
                    // Boost: the DC gain (B0 + B1)/(1 − A1) = 2w/(2g·w) = 1/g = 10^(Gain/20),
                    // which is about 1.995 for 6 dB. The Nyquist gain (B0 − B1)/(1 + A1) = 1.
                    Filter.B0 = (float)((temp + temp2) / (temp + temp3 * temp2));
                    Filter.B1 = (float)((temp2 - temp) / (temp + temp3 * temp2));
                    Filter.A1 = -1 * (float)((temp3 * temp2 - temp) / (temp + temp3 * temp2));
                }
                else
                {
                    // Cut: the same expressions with numerator and denominator swapped, so the DC
                    // gain is g and the Nyquist gain is again 1.
                    Filter.B0 = (float)((temp + temp3 * temp2) / (temp + temp2));
                    Filter.B1 = (float)((-temp + temp3 * temp2) / (temp + temp2));
                    Filter.A1 = -1 * (float)((-temp + temp2) / (temp + temp2));
                }
            }
            else
            {
                // Second-order branch: gain is the linear G, temp is 1/Q and temp2 is the
                // prewarped K.
                var gain = Math.Pow(10, Data.Gain / 20);
                double b;
                temp = 1 / Data.Q;
                temp2 = Math.Tan(Math.PI * Data.Frequency / SamplingRate);
                // temp3 is an intermediate gain chosen by the range of G: G/√2 when G is above 2,
                // √G from 0.5 to 2, and G·√2 below 0.5.
                if (gain > 2)
                    temp3 = gain * Math.Sqrt(2) / 2;
                else if (gain >= 0.5)
                    temp3 = Math.Sqrt(gain);
                else
                    temp3 = gain * Math.Sqrt(2);

                // temp1 = ((temp3² − 1)/(G² − temp3²))^¼ scales the pole pair, and temp4 =
                // temp1·√G scales the zero pair. In the middle range temp3² = G, so temp1 = G^(−¼)
                // and temp4 = G^(¼). For 6 dB, G ≈ 1.995 gives temp1 ≈ 0.841 and temp4 ≈ 1.189.
                temp1 = Math.Pow((Math.Pow(temp3, 2) - 1) / (Math.Pow(gain, 2) - Math.Pow(temp3, 2)), 0.25);
                temp4 = temp1 * Math.Sqrt(gain);
                // b is the leading denominator term, and every coefficient below is divided by it.
                b = Math.Pow(temp1, 2) * Math.Pow(temp2, 2) + temp * temp1 * temp2 + 1;

                // At z = 1 these coefficients give DC gain temp4²/temp1² = G, and at z = −1 they
                // give 1. The shelf therefore reaches Data.Gain at 0 Hz.
                temp = (Math.Pow(temp4, 2) * Math.Pow(temp2, 2) + temp * temp4 * temp2 + 1) / b;
                Filter.B0 = (float)temp;

                temp = 2 * (Math.Pow(temp4, 2) * Math.Pow(temp2, 2) - 1) / b;
                Filter.B1 = (float)temp;

                // The Q term (1/Data.Q)·temp4·temp2 flips sign between B0 and B2, just as
                // (1/Q)·temp1·temp2 flips between b and A2.
                temp = (Math.Pow(temp4, 2) * Math.Pow(temp2, 2) - (1 / Data.Q) * temp4 * temp2 + 1) / b;
                Filter.B2 = (float)temp;

                temp = 2 * (Math.Pow(temp1, 2) * Math.Pow(temp2, 2) - 1) / b;
                Filter.A1 = (float)temp * -1;

                temp = (Math.Pow(temp1, 2) * Math.Pow(temp2, 2) - (1 / Data.Q) * temp1 * temp2 + 1) / b;
                Filter.A2 = (float)temp * -1;
            }
        }

        /// <summary>
        /// High shelf: the mirror of the low shelf. It lifts or cuts the band above Frequency and
        /// leaves 0 Hz at unity, with the same Q = 0 split and the same pass-through rule.
        /// </summary>
        public static void DSPCalcHighShelfVariableQuality(ref ConfigBiquadFilter Filter, ref XmlEq Data)
        {
            if ((Data.Frequency > MaxFreq) || (Data.Frequency < MinFreq) || (Data.Gain == 0))
            {
                DSPCalcBypassIIR(ref Filter);
                return;
            }

            double temp, temp1, temp2, temp3, temp4;
            if (Data.Q == 0)
            {
                var gain = Data.Gain;
                gain *= -1;
                bool isReverse = false;
                if (gain < 0)
                {
                    gain *= -1;
                    isReverse = true;
                }
                Filter.B2 = 0;
                Filter.A2 = 0;
                temp = 192000;
                // The corner is moved down by √2 before prewarping, where the low shelf moves it
                // up.
                temp1 = (Data.Frequency / Math.Sqrt(2)) / SamplingRate;
                temp1 = Math.Tan(temp1 * Math.PI) * (1 / Math.PI);
                temp1 *= SamplingRate;
                temp2 = (2 * Math.PI) * temp1;

                temp3 = Math.Pow(10, (-gain) / 20);
                if (isReverse)
                {
                    // Boost: g now scales 2/T instead of w, so the DC gain is 2w/2w = 1. The
                    // Nyquist gain (B0 − B1)/(1 + A1) = 2·temp/(2g·temp) = 1/g.
                    Filter.B0 = (float)((temp + temp2) / (temp2 + temp3 * temp));
                    Filter.B1 = (float)((temp2 - temp) / (temp2 + temp3 * temp));
                    Filter.A1 = -1 * (float)((temp2 - temp3 * temp) / (temp2 + temp3 * temp));
                }
                else
                {
                    // Cut: the DC gain is 1 and the Nyquist gain is g.
                    Filter.B0 = (float)((temp3 * temp + temp2) / (temp + temp2));
                    Filter.B1 = (float)((temp2 - temp3 * temp) / (temp + temp2));
                    Filter.A1 = -1 * (float)((temp2 - temp) / (temp + temp2));
                }
            }
            else
            {
                var gain = Math.Pow(10, Data.Gain / 20);
                double b;
                temp = 1 / Data.Q;
                temp2 = Math.Tan(Math.PI * Data.Frequency / SamplingRate);
                // Same three-range choice of temp3 as the low shelf, so the middle range again
                // gives temp1 = G^(−¼).
                if (gain > 2)
                    temp3 = gain * Math.Sqrt(2) / 2;
                else if (gain >= 0.5)
                    temp3 = Math.Sqrt(gain);
                else
                    temp3 = gain * Math.Sqrt(2);

                temp1 = Math.Pow((Math.Pow(temp3, 2) - 1) / (Math.Pow(gain, 2) - Math.Pow(temp3, 2)), 0.25);
                temp4 = temp1 * Math.Sqrt(gain);
                // K² and temp1² swap places compared with the low shelf, which moves the gain to
                // the top end. At z = −1 the gain is temp4²/temp1² = G, and at z = 1 it is 1.
                b = Math.Pow(temp2, 2) + temp * temp1 * temp2 + Math.Pow(temp1, 2);

                temp = (Math.Pow(temp2, 2) + temp * temp4 * temp2 + Math.Pow(temp4, 2)) / b;
                Filter.B0 = (float)temp;

                temp = 2 * (Math.Pow(temp2, 2) - Math.Pow(temp4, 2)) / b;
                Filter.B1 = (float)temp;

                temp = (Math.Pow(temp2, 2) - (1 / Data.Q) * temp4 * temp2 + Math.Pow(temp4, 2)) / b;
                Filter.B2 = (float)temp;

                temp = 2 * (Math.Pow(temp2, 2) - Math.Pow(temp1, 2)) / b;
                Filter.A1 = (float)temp * -1;

                temp = (Math.Pow(temp2, 2) - (1 / Data.Q) * temp1 * temp2 + Math.Pow(temp1, 2)) / b;
                Filter.A2 = (float)temp * -1;
            }
        }



        /// <summary>
        /// Notch: removes a narrow band at Frequency, with its width set by Q, and keeps unity gain
        /// at DC and Nyquist. An out-of-range frequency gives the pass-through filter; gain plays
        /// no part.
        /// </summary>
        public static void DSPCalcNotch(ref ConfigBiquadFilter Filter, ref XmlEq Data)
        {
            if ((Data.Frequency > MaxFreq) || (Data.Frequency < MinFreq))
            {
                DSPCalcBypassIIR(ref Filter);
                return;
            }
            var wd = Math.Tan(Math.PI * Data.Frequency / SamplingRate);

            double temp1, temp, temp2;
            // Every term carries the factor Data.Frequency, which cancels in each ratio. The
            // coefficients equal those for the normaliser 1 + K² + K/Q.
            temp2 = (1 + Math.Pow(wd, 2)) * Data.Frequency + wd * (Data.Frequency / Data.Q);
            // B0 = B2 = (1 + K²)/(1 + K² + K/Q). The numerator (1 + K²) + 2(K² − 1)z⁻¹ + (1 +
            // K²)z⁻² has its zeros on the unit circle at the centre frequency.
            temp1 = Data.Frequency * (Math.Pow(wd, 2) + 1) / temp2;
            Filter.B0 = (float)temp1;
            Filter.B2 = (float)temp1;

            temp = 2 * (Data.Frequency * (Math.Pow(wd, 2) - 1)) / temp2;
            Filter.B1 = (float)temp;
            // A1 is the negated B1, because the z⁻¹ term is shared by numerator and denominator.
            Filter.A1 = -1 * (float)temp;

            temp = ((1 + Math.Pow(wd, 2)) * Data.Frequency - wd * (Data.Frequency / Data.Q)) / temp2;
            // A2 is the negated (1 + K² − K/Q) term. Only this term and the normaliser depend on
            // Q.
            Filter.A2 = -1 * (float)temp;
        }



        /// <summary>
        /// All-pass: keeps magnitude at 1 and shifts phase around Frequency. Q = 0 gives a
        /// first-order section. Any other Q gives a second-order one whose transition width is
        /// Frequency/Q in Hz.
        /// </summary>
        public static void DSPCalcAllPass(ref ConfigBiquadFilter Filter, ref XmlEq Data)
        {
            if ((Data.Frequency > MaxFreq) || (Data.Frequency < MinFreq))
            {
                DSPCalcBypassIIR(ref Filter);
                return;
            }
            double temp1, target;
            if (Data.Q == 0)
            {
                var wd = Math.Tan(Math.PI * Data.Frequency / SamplingRate);
                // c = (K − 1)/(K + 1). The numerator c + z⁻¹ and the denominator 1 + c·z⁻¹ (since
                // A1 = −c) are mirror images, which keeps the magnitude at 1. At 1000 Hz, c ≈
                // −0.93660, so B0 ≈ −0.9366 and A1 ≈ 0.9366.
                target = (wd - 1) / (wd + 1);
                Filter.B0 = (float)target;
                Filter.B1 = 1;
                Filter.B2 = 0;
                Filter.A1 = -1 * (float)target;
                Filter.A2 = 0;
                return;
            }
            // q2 is the bandwidth in Hz, prewarped into wd2, and a = −cos(2π·f/fs) places the
            // centre. For 1000 Hz and Q = 2, q2 = 500 Hz.
            var q2 = Data.Frequency / Data.Q;
            var wd2 = Math.Tan(Math.PI * q2 / SamplingRate);
            var a = -1 * Math.Cos(2 * Math.PI * Data.Frequency / SamplingRate);

            // B0 = c with A2 = −c, and B1 = d with A1 = −d, where B2 = 1. The numerator c + d·z⁻¹
            // + z⁻² mirrors the denominator 1 + d·z⁻¹ + c·z⁻², which is the all-pass condition.
            temp1 = (1 - wd2) / (1 + wd2);
            Filter.B0 = (float)temp1;
            Filter.A2 = -1 * (float)temp1;

            temp1 = (2 * a) / (1 + wd2);
            Filter.B1 = (float)temp1;
            Filter.A1 = -1 * (float)temp1;

            Filter.B2 = 1;
        }


        #endregion
        #region Initialize
        /// <summary>
        /// Fills the array-shaped flash configuration: the sum path first, then ChannelConfigs[i]
        /// into Channels[i] for i from 0 to 3. For each path it copies the delay unchanged, writes
        /// the volume as a signed linear gain, computes the compressor coefficients, and designs
        /// band i of Eqs into Filter[i]. The loop bounds are fixed, so both sides need at least 4
        /// channels with 10 bands each.
        /// </summary>
        public static void CalcWholeConfig(ref EvtenoXmlConfig XMLConfig, ref EvtenoFlashConfig FlashConfig)
        {
            #region DSP configuration of 1'st channel
            //Delay, Mute of 1'st channel
            FlashConfig.SumConfig.Delay = XMLConfig.SumConfig.Delay;
            // Volume arrives in dB and PhaseInverse decides the sign of the stored linear factor.
            DSPCalcVolume(ref FlashConfig.SumConfig.Volume, XMLConfig.SumConfig.Volume, XMLConfig.SumConfig.PhaseInverse);
            //Compressor of 1'st channel
            DSPCalcCompressor(ref XMLConfig.SumConfig.Compressor, ref FlashConfig.SumConfig.Compressor);
            //EQ filter of 1'st channel
            for (int i = 0; i < 10; i++)
                CalcEQ(ref XMLConfig.SumConfig.Eqs[i], ref FlashConfig.SumConfig.Filter[i]);
                
            #endregion
            #region DSP configuration of channel 1..4
            // Channels are matched purely by index, ChannelConfigs[i] to Channels[i].
            for (int i = 0; i < 4; i++)
            {
                FlashConfig.Channels[i].Delay = XMLConfig.ChannelConfigs[i].Delay;
                DSPCalcVolume(ref FlashConfig.Channels[i].Volume, XMLConfig.ChannelConfigs[i].Volume, XMLConfig.ChannelConfigs[i].PhaseInverse);
                DSPCalcCompressor(ref XMLConfig.ChannelConfigs[i].Compressor, ref FlashConfig.Channels[i].Compressor);
                for (int j = 0; j < 10; j++)
                    CalcEQ(ref XMLConfig.ChannelConfigs[i].Eqs[j], ref FlashConfig.Channels[i].Filter[j]);
            }
            #endregion
        }

        /// <summary>
        /// Performs the same computation as CalcWholeConfig, but the target keeps every value in
        /// its own named field. The sum path goes to Sum*, and ChannelConfigs[0] to [3] go to Ch1*
        /// to Ch4*. Band index i is stored under EQ number i + 1. Each result is computed into
        /// TempFilter or TempComp and then copied field by field.
        /// </summary>
        public static void CalcWholeConfigStruct(ref EvtenoXmlConfig XMLConfig, ref EvtenoFlashConfigStruct FlashConfig)
        {
            // Scratch values reused for all 50 bands and all 5 compressors. Nothing carries over
            // between uses, because every designer and both compressor paths write all five fields
            // on every call.
            ConfigBiquadFilter TempFilter = new ConfigBiquadFilter();
            ConfigCompressor TempComp = new ConfigCompressor();
            #region DSP configuration of 1'st channel

            // The delay is copied unchanged, as in CalcWholeConfig.
            FlashConfig.SumDelay = XMLConfig.SumConfig.Delay;
            DSPCalcVolume(ref FlashConfig.SumVolume, XMLConfig.SumConfig.Volume, XMLConfig.SumConfig.PhaseInverse);
            //Compressor of 1'st channel
            DSPCalcCompressor(ref XMLConfig.SumConfig.Compressor, ref TempComp);

            // The copy has to follow this compressor call directly, because the next path's
            // compressor overwrites TempComp.
            FlashConfig.SumAttack = TempComp.Attack;
            FlashConfig.SumAttack0m = TempComp.Attack0m;
            FlashConfig.SumRelease = TempComp.Release;
            FlashConfig.SumRelease0m = TempComp.Release0m;
            FlashConfig.SumThresold = TempComp.Thresold;

            //EQ filter of 1'st channel
            for (int i = 0; i < 10; i++)
            {
                CalcEQ(ref XMLConfig.SumConfig.Eqs[i], ref TempFilter);
                // Maps the loop index to a field name, from case 0 to EQ1 through case 9 to EQ10.
                // The copy must happen in the same iteration, because the next CalcEQ overwrites
                // TempFilter.
                switch (i)
                {
                    case 0:
                        FlashConfig.SumEQ1A1 = TempFilter.A1;
                        FlashConfig.SumEQ1A2 = TempFilter.A2;
                        FlashConfig.SumEQ1B0 = TempFilter.B0;
                        FlashConfig.SumEQ1B1 = TempFilter.B1;
                        FlashConfig.SumEQ1B2 = TempFilter.B2;
                        break;
                    case 1:
                        FlashConfig.SumEQ2A1 = TempFilter.A1;
                        FlashConfig.SumEQ2A2 = TempFilter.A2;
                        FlashConfig.SumEQ2B0 = TempFilter.B0;
                        FlashConfig.SumEQ2B1 = TempFilter.B1;
                        FlashConfig.SumEQ2B2 = TempFilter.B2;
                        break;
                    case 2:
                        FlashConfig.SumEQ3A1 = TempFilter.A1;
                        FlashConfig.SumEQ3A2 = TempFilter.A2;
                        FlashConfig.SumEQ3B0 = TempFilter.B0;
                        FlashConfig.SumEQ3B1 = TempFilter.B1;
                        FlashConfig.SumEQ3B2 = TempFilter.B2;
                        break;
                    case 3:
                        FlashConfig.SumEQ4A1 = TempFilter.A1;
                        FlashConfig.SumEQ4A2 = TempFilter.A2;
                        FlashConfig.SumEQ4B0 = TempFilter.B0;
                        FlashConfig.SumEQ4B1 = TempFilter.B1;
                        FlashConfig.SumEQ4B2 = TempFilter.B2;
                        break;
                    case 4:
                        FlashConfig.SumEQ5A1 = TempFilter.A1;
                        FlashConfig.SumEQ5A2 = TempFilter.A2;
                        FlashConfig.SumEQ5B0 = TempFilter.B0;
                        FlashConfig.SumEQ5B1 = TempFilter.B1;
                        FlashConfig.SumEQ5B2 = TempFilter.B2;
                        break;
                    case 5:
                        FlashConfig.SumEQ6A1 = TempFilter.A1;
                        FlashConfig.SumEQ6A2 = TempFilter.A2;
                        FlashConfig.SumEQ6B0 = TempFilter.B0;
                        FlashConfig.SumEQ6B1 = TempFilter.B1;
                        FlashConfig.SumEQ6B2 = TempFilter.B2;
                        break;
                    case 6:
                        FlashConfig.SumEQ7A1 = TempFilter.A1;
                        FlashConfig.SumEQ7A2 = TempFilter.A2;
                        FlashConfig.SumEQ7B0 = TempFilter.B0;
                        FlashConfig.SumEQ7B1 = TempFilter.B1;
                        FlashConfig.SumEQ7B2 = TempFilter.B2;
                        break;
                    case 7:
                        FlashConfig.SumEQ8A1 = TempFilter.A1;
                        FlashConfig.SumEQ8A2 = TempFilter.A2;
                        FlashConfig.SumEQ8B0 = TempFilter.B0;
                        FlashConfig.SumEQ8B1 = TempFilter.B1;
                        FlashConfig.SumEQ8B2 = TempFilter.B2;
                        break;
                    case 8:
                        FlashConfig.SumEQ9A1 = TempFilter.A1;
                        FlashConfig.SumEQ9A2 = TempFilter.A2;
                        FlashConfig.SumEQ9B0 = TempFilter.B0;
                        FlashConfig.SumEQ9B1 = TempFilter.B1;
                        FlashConfig.SumEQ9B2 = TempFilter.B2;
                        break;
                    case 9:
                        FlashConfig.SumEQ10A1 = TempFilter.A1;
                        FlashConfig.SumEQ10A2 = TempFilter.A2;
                        FlashConfig.SumEQ10B0 = TempFilter.B0;
                        FlashConfig.SumEQ10B1 = TempFilter.B1;
                        FlashConfig.SumEQ10B2 = TempFilter.B2;
                        break;
                }
            }
            #endregion
            #region DSP configuration of Channel 1
            // Channel 1 reads ChannelConfigs[0] and repeats the sum path's steps: delay, volume,
            // compressor, then ten bands.
            FlashConfig.Ch1Delay = XMLConfig.ChannelConfigs[0].Delay;
            DSPCalcVolume(ref FlashConfig.Ch1Volume, XMLConfig.ChannelConfigs[0].Volume, XMLConfig.ChannelConfigs[0].PhaseInverse);
            //Compressor of Channel 1
            DSPCalcCompressor(ref XMLConfig.ChannelConfigs[0].Compressor, ref TempComp);
            FlashConfig.Ch1Attack = TempComp.Attack;
            FlashConfig.Ch1Attack0m = TempComp.Attack0m;
            FlashConfig.Ch1Release = TempComp.Release;
            FlashConfig.Ch1Release0m = TempComp.Release0m;
            FlashConfig.Ch1Thresold = TempComp.Thresold;
            //EQ filter of Channel 1
            for (int i = 0; i < 10; i++)
            {
                CalcEQ(ref XMLConfig.ChannelConfigs[0].Eqs[i], ref TempFilter);
                // Band i of ChannelConfigs[0] lands in the Ch1EQ(i + 1) fields.
                switch (i)
                {
                    case 0:
                        FlashConfig.Ch1EQ1A1 = TempFilter.A1;
                        FlashConfig.Ch1EQ1A2 = TempFilter.A2;
                        FlashConfig.Ch1EQ1B0 = TempFilter.B0;
                        FlashConfig.Ch1EQ1B1 = TempFilter.B1;
                        FlashConfig.Ch1EQ1B2 = TempFilter.B2;
                        break;
                    case 1:
                        FlashConfig.Ch1EQ2A1 = TempFilter.A1;
                        FlashConfig.Ch1EQ2A2 = TempFilter.A2;
                        FlashConfig.Ch1EQ2B0 = TempFilter.B0;
                        FlashConfig.Ch1EQ2B1 = TempFilter.B1;
                        FlashConfig.Ch1EQ2B2 = TempFilter.B2;
                        break;
                    case 2:
                        FlashConfig.Ch1EQ3A1 = TempFilter.A1;
                        FlashConfig.Ch1EQ3A2 = TempFilter.A2;
                        FlashConfig.Ch1EQ3B0 = TempFilter.B0;
                        FlashConfig.Ch1EQ3B1 = TempFilter.B1;
                        FlashConfig.Ch1EQ3B2 = TempFilter.B2;
                        break;
                    case 3:
                        FlashConfig.Ch1EQ4A1 = TempFilter.A1;
                        FlashConfig.Ch1EQ4A2 = TempFilter.A2;
                        FlashConfig.Ch1EQ4B0 = TempFilter.B0;
                        FlashConfig.Ch1EQ4B1 = TempFilter.B1;
                        FlashConfig.Ch1EQ4B2 = TempFilter.B2;
                        break;
                    case 4:
                        FlashConfig.Ch1EQ5A1 = TempFilter.A1;
                        FlashConfig.Ch1EQ5A2 = TempFilter.A2;
                        FlashConfig.Ch1EQ5B0 = TempFilter.B0;
                        FlashConfig.Ch1EQ5B1 = TempFilter.B1;
                        FlashConfig.Ch1EQ5B2 = TempFilter.B2;
                        break;
                    case 5:
                        FlashConfig.Ch1EQ6A1 = TempFilter.A1;
                        FlashConfig.Ch1EQ6A2 = TempFilter.A2;
                        FlashConfig.Ch1EQ6B0 = TempFilter.B0;
                        FlashConfig.Ch1EQ6B1 = TempFilter.B1;
                        FlashConfig.Ch1EQ6B2 = TempFilter.B2;
                        break;
                    case 6:
                        FlashConfig.Ch1EQ7A1 = TempFilter.A1;
                        FlashConfig.Ch1EQ7A2 = TempFilter.A2;
                        FlashConfig.Ch1EQ7B0 = TempFilter.B0;
                        FlashConfig.Ch1EQ7B1 = TempFilter.B1;
                        FlashConfig.Ch1EQ7B2 = TempFilter.B2;
                        break;
                    case 7:
                        FlashConfig.Ch1EQ8A1 = TempFilter.A1;
                        FlashConfig.Ch1EQ8A2 = TempFilter.A2;
                        FlashConfig.Ch1EQ8B0 = TempFilter.B0;
                        FlashConfig.Ch1EQ8B1 = TempFilter.B1;
                        FlashConfig.Ch1EQ8B2 = TempFilter.B2;
                        break;
                    case 8:
                        FlashConfig.Ch1EQ9A1 = TempFilter.A1;
                        FlashConfig.Ch1EQ9A2 = TempFilter.A2;
                        FlashConfig.Ch1EQ9B0 = TempFilter.B0;
                        FlashConfig.Ch1EQ9B1 = TempFilter.B1;
                        FlashConfig.Ch1EQ9B2 = TempFilter.B2;
                        break;
                    case 9:
                        FlashConfig.Ch1EQ10A1 = TempFilter.A1;
                        FlashConfig.Ch1EQ10A2 = TempFilter.A2;
                        FlashConfig.Ch1EQ10B0 = TempFilter.B0;
                        FlashConfig.Ch1EQ10B1 = TempFilter.B1;
                        FlashConfig.Ch1EQ10B2 = TempFilter.B2;
                        break;
                }
            }
            #endregion
            #region DSP configuration of Channel 2
            // Channel 2 reads ChannelConfigs[1], with the same steps and field mapping as Channel
            // 1.
            FlashConfig.Ch2Delay = XMLConfig.ChannelConfigs[1].Delay;
            DSPCalcVolume(ref FlashConfig.Ch2Volume, XMLConfig.ChannelConfigs[1].Volume, XMLConfig.ChannelConfigs[1].PhaseInverse);
            //Compressor of Channel 2
            DSPCalcCompressor(ref XMLConfig.ChannelConfigs[1].Compressor, ref TempComp);
            FlashConfig.Ch2Attack = TempComp.Attack;
            FlashConfig.Ch2Attack0m = TempComp.Attack0m;
            FlashConfig.Ch2Release = TempComp.Release;
            FlashConfig.Ch2Release0m = TempComp.Release0m;
            FlashConfig.Ch2Thresold = TempComp.Thresold;
            //EQ filter of Channel 2
            for (int i = 0; i < 10; i++)
            {
                CalcEQ(ref XMLConfig.ChannelConfigs[1].Eqs[i], ref TempFilter);
                switch (i)
                {
                    case 0:
                        FlashConfig.Ch2EQ1A1 = TempFilter.A1;
                        FlashConfig.Ch2EQ1A2 = TempFilter.A2;
                        FlashConfig.Ch2EQ1B0 = TempFilter.B0;
                        FlashConfig.Ch2EQ1B1 = TempFilter.B1;
                        FlashConfig.Ch2EQ1B2 = TempFilter.B2;
                        break;
                    case 1:
                        FlashConfig.Ch2EQ2A1 = TempFilter.A1;
                        FlashConfig.Ch2EQ2A2 = TempFilter.A2;
                        FlashConfig.Ch2EQ2B0 = TempFilter.B0;
                        FlashConfig.Ch2EQ2B1 = TempFilter.B1;
                        FlashConfig.Ch2EQ2B2 = TempFilter.B2;
                        break;
                    case 2:
                        FlashConfig.Ch2EQ3A1 = TempFilter.A1;
                        FlashConfig.Ch2EQ3A2 = TempFilter.A2;
                        FlashConfig.Ch2EQ3B0 = TempFilter.B0;
                        FlashConfig.Ch2EQ3B1 = TempFilter.B1;
                        FlashConfig.Ch2EQ3B2 = TempFilter.B2;
                        break;
                    case 3:
                        FlashConfig.Ch2EQ4A1 = TempFilter.A1;
                        FlashConfig.Ch2EQ4A2 = TempFilter.A2;
                        FlashConfig.Ch2EQ4B0 = TempFilter.B0;
                        FlashConfig.Ch2EQ4B1 = TempFilter.B1;
                        FlashConfig.Ch2EQ4B2 = TempFilter.B2;
                        break;
                    case 4:
                        FlashConfig.Ch2EQ5A1 = TempFilter.A1;
                        FlashConfig.Ch2EQ5A2 = TempFilter.A2;
                        FlashConfig.Ch2EQ5B0 = TempFilter.B0;
                        FlashConfig.Ch2EQ5B1 = TempFilter.B1;
                        FlashConfig.Ch2EQ5B2 = TempFilter.B2;
                        break;
                    case 5:
                        FlashConfig.Ch2EQ6A1 = TempFilter.A1;
                        FlashConfig.Ch2EQ6A2 = TempFilter.A2;
                        FlashConfig.Ch2EQ6B0 = TempFilter.B0;
                        FlashConfig.Ch2EQ6B1 = TempFilter.B1;
                        FlashConfig.Ch2EQ6B2 = TempFilter.B2;
                        break;
                    case 6:
                        FlashConfig.Ch2EQ7A1 = TempFilter.A1;
                        FlashConfig.Ch2EQ7A2 = TempFilter.A2;
                        FlashConfig.Ch2EQ7B0 = TempFilter.B0;
                        FlashConfig.Ch2EQ7B1 = TempFilter.B1;
                        FlashConfig.Ch2EQ7B2 = TempFilter.B2;
                        break;
                    case 7:
                        FlashConfig.Ch2EQ8A1 = TempFilter.A1;
                        FlashConfig.Ch2EQ8A2 = TempFilter.A2;
                        FlashConfig.Ch2EQ8B0 = TempFilter.B0;
                        FlashConfig.Ch2EQ8B1 = TempFilter.B1;
                        FlashConfig.Ch2EQ8B2 = TempFilter.B2;
                        break;
                    case 8:
                        FlashConfig.Ch2EQ9A1 = TempFilter.A1;
                        FlashConfig.Ch2EQ9A2 = TempFilter.A2;
                        FlashConfig.Ch2EQ9B0 = TempFilter.B0;
                        FlashConfig.Ch2EQ9B1 = TempFilter.B1;
                        FlashConfig.Ch2EQ9B2 = TempFilter.B2;
                        break;
                    case 9:
                        FlashConfig.Ch2EQ10A1 = TempFilter.A1;
                        FlashConfig.Ch2EQ10A2 = TempFilter.A2;
                        FlashConfig.Ch2EQ10B0 = TempFilter.B0;
                        FlashConfig.Ch2EQ10B1 = TempFilter.B1;
                        FlashConfig.Ch2EQ10B2 = TempFilter.B2;
                        break;
                }
            }
            #endregion
            #region DSP configuration of Channel 3
            // Channel 3 reads ChannelConfigs[2], with the same steps and field mapping.
            FlashConfig.Ch3Delay = XMLConfig.ChannelConfigs[2].Delay;
            DSPCalcVolume(ref FlashConfig.Ch3Volume, XMLConfig.ChannelConfigs[2].Volume, XMLConfig.ChannelConfigs[2].PhaseInverse);
            //Compressor of Channel 3
            DSPCalcCompressor(ref XMLConfig.ChannelConfigs[2].Compressor, ref TempComp);
            FlashConfig.Ch3Attack = TempComp.Attack;
            FlashConfig.Ch3Attack0m = TempComp.Attack0m;
            FlashConfig.Ch3Release = TempComp.Release;
            FlashConfig.Ch3Release0m = TempComp.Release0m;
            FlashConfig.Ch3Thresold = TempComp.Thresold;
            //EQ filter of Channel 3
            for (int i = 0; i < 10; i++)
            {
                CalcEQ(ref XMLConfig.ChannelConfigs[2].Eqs[i], ref TempFilter);
                switch (i)
                {
                    case 0:
                        FlashConfig.Ch3EQ1A1 = TempFilter.A1;
                        FlashConfig.Ch3EQ1A2 = TempFilter.A2;
                        FlashConfig.Ch3EQ1B0 = TempFilter.B0;
                        FlashConfig.Ch3EQ1B1 = TempFilter.B1;
                        FlashConfig.Ch3EQ1B2 = TempFilter.B2;
                        break;
                    case 1:
                        FlashConfig.Ch3EQ2A1 = TempFilter.A1;
                        FlashConfig.Ch3EQ2A2 = TempFilter.A2;
                        FlashConfig.Ch3EQ2B0 = TempFilter.B0;
                        FlashConfig.Ch3EQ2B1 = TempFilter.B1;
                        FlashConfig.Ch3EQ2B2 = TempFilter.B2;
                        break;
                    case 2:
                        FlashConfig.Ch3EQ3A1 = TempFilter.A1;
                        FlashConfig.Ch3EQ3A2 = TempFilter.A2;
                        FlashConfig.Ch3EQ3B0 = TempFilter.B0;
                        FlashConfig.Ch3EQ3B1 = TempFilter.B1;
                        FlashConfig.Ch3EQ3B2 = TempFilter.B2;
                        break;
                    case 3:
                        FlashConfig.Ch3EQ4A1 = TempFilter.A1;
                        FlashConfig.Ch3EQ4A2 = TempFilter.A2;
                        FlashConfig.Ch3EQ4B0 = TempFilter.B0;
                        FlashConfig.Ch3EQ4B1 = TempFilter.B1;
                        FlashConfig.Ch3EQ4B2 = TempFilter.B2;
                        break;
                    case 4:
                        FlashConfig.Ch3EQ5A1 = TempFilter.A1;
                        FlashConfig.Ch3EQ5A2 = TempFilter.A2;
                        FlashConfig.Ch3EQ5B0 = TempFilter.B0;
                        FlashConfig.Ch3EQ5B1 = TempFilter.B1;
                        FlashConfig.Ch3EQ5B2 = TempFilter.B2;
                        break;
                    case 5:
                        FlashConfig.Ch3EQ6A1 = TempFilter.A1;
                        FlashConfig.Ch3EQ6A2 = TempFilter.A2;
                        FlashConfig.Ch3EQ6B0 = TempFilter.B0;
                        FlashConfig.Ch3EQ6B1 = TempFilter.B1;
                        FlashConfig.Ch3EQ6B2 = TempFilter.B2;
                        break;
                    case 6:
                        FlashConfig.Ch3EQ7A1 = TempFilter.A1;
                        FlashConfig.Ch3EQ7A2 = TempFilter.A2;
                        FlashConfig.Ch3EQ7B0 = TempFilter.B0;
                        FlashConfig.Ch3EQ7B1 = TempFilter.B1;
                        FlashConfig.Ch3EQ7B2 = TempFilter.B2;
                        break;
                    case 7:
                        FlashConfig.Ch3EQ8A1 = TempFilter.A1;
                        FlashConfig.Ch3EQ8A2 = TempFilter.A2;
                        FlashConfig.Ch3EQ8B0 = TempFilter.B0;
                        FlashConfig.Ch3EQ8B1 = TempFilter.B1;
                        FlashConfig.Ch3EQ8B2 = TempFilter.B2;
                        break;
                    case 8:
                        FlashConfig.Ch3EQ9A1 = TempFilter.A1;
                        FlashConfig.Ch3EQ9A2 = TempFilter.A2;
                        FlashConfig.Ch3EQ9B0 = TempFilter.B0;
                        FlashConfig.Ch3EQ9B1 = TempFilter.B1;
                        FlashConfig.Ch3EQ9B2 = TempFilter.B2;
                        break;
                    case 9:
                        FlashConfig.Ch3EQ10A1 = TempFilter.A1;
                        FlashConfig.Ch3EQ10A2 = TempFilter.A2;
                        FlashConfig.Ch3EQ10B0 = TempFilter.B0;
                        FlashConfig.Ch3EQ10B1 = TempFilter.B1;
                        FlashConfig.Ch3EQ10B2 = TempFilter.B2;
                        break;
                }
            }
            #endregion
            #region DSP configuration of Channel 4
            // Channel 4 reads ChannelConfigs[3], the highest index used, so ChannelConfigs needs
            // at least four entries.
            FlashConfig.Ch4Delay = XMLConfig.ChannelConfigs[3].Delay;
            DSPCalcVolume(ref FlashConfig.Ch4Volume, XMLConfig.ChannelConfigs[3].Volume, XMLConfig.ChannelConfigs[3].PhaseInverse);
            //Compressor of Channel 4
            DSPCalcCompressor(ref XMLConfig.ChannelConfigs[3].Compressor, ref TempComp);
            FlashConfig.Ch4Attack = TempComp.Attack;
            FlashConfig.Ch4Attack0m = TempComp.Attack0m;
            FlashConfig.Ch4Release = TempComp.Release;
            FlashConfig.Ch4Release0m = TempComp.Release0m;
            FlashConfig.Ch4Thresold = TempComp.Thresold;
            //EQ filter of Channel 4
            for (int i = 0; i < 10; i++)
            {
                // This is the last use of TempFilter; after band 9 the Ch4EQ10 fields hold the
                // final designed coefficients.
                CalcEQ(ref XMLConfig.ChannelConfigs[3].Eqs[i], ref TempFilter);
                switch (i)
                {
                    case 0:
                        FlashConfig.Ch4EQ1A1 = TempFilter.A1;
                        FlashConfig.Ch4EQ1A2 = TempFilter.A2;
                        FlashConfig.Ch4EQ1B0 = TempFilter.B0;
                        FlashConfig.Ch4EQ1B1 = TempFilter.B1;
                        FlashConfig.Ch4EQ1B2 = TempFilter.B2;
                        break;
                    case 1:
                        FlashConfig.Ch4EQ2A1 = TempFilter.A1;
                        FlashConfig.Ch4EQ2A2 = TempFilter.A2;
                        FlashConfig.Ch4EQ2B0 = TempFilter.B0;
                        FlashConfig.Ch4EQ2B1 = TempFilter.B1;
                        FlashConfig.Ch4EQ2B2 = TempFilter.B2;
                        break;
                    case 2:
                        FlashConfig.Ch4EQ3A1 = TempFilter.A1;
                        FlashConfig.Ch4EQ3A2 = TempFilter.A2;
                        FlashConfig.Ch4EQ3B0 = TempFilter.B0;
                        FlashConfig.Ch4EQ3B1 = TempFilter.B1;
                        FlashConfig.Ch4EQ3B2 = TempFilter.B2;
                        break;
                    case 3:
                        FlashConfig.Ch4EQ4A1 = TempFilter.A1;
                        FlashConfig.Ch4EQ4A2 = TempFilter.A2;
                        FlashConfig.Ch4EQ4B0 = TempFilter.B0;
                        FlashConfig.Ch4EQ4B1 = TempFilter.B1;
                        FlashConfig.Ch4EQ4B2 = TempFilter.B2;
                        break;
                    case 4:
                        FlashConfig.Ch4EQ5A1 = TempFilter.A1;
                        FlashConfig.Ch4EQ5A2 = TempFilter.A2;
                        FlashConfig.Ch4EQ5B0 = TempFilter.B0;
                        FlashConfig.Ch4EQ5B1 = TempFilter.B1;
                        FlashConfig.Ch4EQ5B2 = TempFilter.B2;
                        break;
                    case 5:
                        FlashConfig.Ch4EQ6A1 = TempFilter.A1;
                        FlashConfig.Ch4EQ6A2 = TempFilter.A2;
                        FlashConfig.Ch4EQ6B0 = TempFilter.B0;
                        FlashConfig.Ch4EQ6B1 = TempFilter.B1;
                        FlashConfig.Ch4EQ6B2 = TempFilter.B2;
                        break;
                    case 6:
                        FlashConfig.Ch4EQ7A1 = TempFilter.A1;
                        FlashConfig.Ch4EQ7A2 = TempFilter.A2;
                        FlashConfig.Ch4EQ7B0 = TempFilter.B0;
                        FlashConfig.Ch4EQ7B1 = TempFilter.B1;
                        FlashConfig.Ch4EQ7B2 = TempFilter.B2;
                        break;
                    case 7:
                        FlashConfig.Ch4EQ8A1 = TempFilter.A1;
                        FlashConfig.Ch4EQ8A2 = TempFilter.A2;
                        FlashConfig.Ch4EQ8B0 = TempFilter.B0;
                        FlashConfig.Ch4EQ8B1 = TempFilter.B1;
                        FlashConfig.Ch4EQ8B2 = TempFilter.B2;
                        break;
                    case 8:
                        FlashConfig.Ch4EQ9A1 = TempFilter.A1;
                        FlashConfig.Ch4EQ9A2 = TempFilter.A2;
                        FlashConfig.Ch4EQ9B0 = TempFilter.B0;
                        FlashConfig.Ch4EQ9B1 = TempFilter.B1;
                        FlashConfig.Ch4EQ9B2 = TempFilter.B2;
                        break;
                    case 9:
                        FlashConfig.Ch4EQ10A1 = TempFilter.A1;
                        FlashConfig.Ch4EQ10A2 = TempFilter.A2;
                        FlashConfig.Ch4EQ10B0 = TempFilter.B0;
                        FlashConfig.Ch4EQ10B1 = TempFilter.B1;
                        FlashConfig.Ch4EQ10B2 = TempFilter.B2;
                        break;
                }
            }
            #endregion
        }
        #endregion
    }
}
