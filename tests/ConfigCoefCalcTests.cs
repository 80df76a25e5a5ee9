/*
 * These tests check that coefficient calculation turns XML bands, compressors and channel volumes
 * into the flash values the device uses, by measuring what those numbers do. Band puts one band
 * into an otherwise default config and runs the whole calculation. It then reads back that slot's
 * five biquad coefficients. ResponseDb evaluates their magnitude at one frequency, assuming a 96
 * kHz sample rate. Each response is compared to one decimal place in dB.
 */
using System;
using System.Numerics;
using Xunit;

namespace SyroLia.Tests
{
    public class ConfigCoefCalcTests
    {
        // H(z) = (B0 + B1 z^-1 + B2 z^-2) / (1 - A1 z^-1 - A2 z^-2) at 96 kHz, in dB.
        static double ResponseDb(ConfigBiquadFilter Filter, double Frequency)
        {
            // Z1 is e^(-jω) with ω = 2π·f/96000, so 1000 Hz gives an angle of about -0.0654 rad.
            Complex Z1 = Complex.FromPolarCoordinates(1, -2 * Math.PI * Frequency / 96000);
            // The feedback terms are subtracted, so a pass-through filter is B0 = 1 with every
            // other coefficient 0, which is what the pass-through test expects.
            Complex H = (Filter.B0 + Filter.B1 * Z1 + Filter.B2 * Z1 * Z1) / (1 - Filter.A1 * Z1 - Filter.A2 * Z1 * Z1);
            return 20 * Math.Log10(H.Magnitude);
        }

        static ConfigBiquadFilter Band(EQTYPE Type, double Gain, double Frequency, double Q)
        {
            EvtenoXmlConfig Config = new EvtenoXmlConfig();
            EvtenoXmlConfig.FillWithDefaultValues(Config);
            // Zero-based indexes 1 and 4 are channel 2 and EQ 5, which match the Ch2EQ5 fields
            // read back below.
            Config.ChannelConfigs[1].Eqs[4] = new XmlEq { Type = Type, Gain = Gain, Frequency = Frequency, Q = Q };
            EvtenoFlashConfigStruct Flash = new EvtenoFlashConfigStruct();
            ConfigCoefCalc.CalcWholeConfigStruct(ref Config, ref Flash);
            return new ConfigBiquadFilter { B0 = Flash.Ch2EQ5B0, B1 = Flash.Ch2EQ5B1, B2 = Flash.Ch2EQ5B2, A1 = Flash.Ch2EQ5A1, A2 = Flash.Ch2EQ5A2 };
        }

        [Fact]
        public void PeakAndLowPass_GiveAskedResponse()
        {
            ConfigBiquadFilter Peak = Band(EQTYPE.PEAK, 6, 1000, 1.4);
            Assert.Equal(6.0, ResponseDb(Peak, 1000), 1);
            // 20 Hz lies far below a Q 1.4 peak at 1 kHz, so the response there is flat.
            Assert.Equal(0.0, ResponseDb(Peak, 20), 1);
            Assert.Equal(-6.0, ResponseDb(Band(EQTYPE.PEAK, -6, 1000, 1.4), 1000), 1);
            // A Q 0.707 low-pass is expected to be 3 dB down at its corner.
            Assert.Equal(-3.0, ResponseDb(Band(EQTYPE.LOWPASS, 0, 1000, 0.707), 1000), 1);
        }

        [Fact]
        public void SecondOrderShelves_GiveHalfGainAtCorner()
        {
            ConfigBiquadFilter Low = Band(EQTYPE.LOWSHELF, 6, 1000, 0.707);
            Assert.Equal(6.0, ResponseDb(Low, 20), 1);
            // Half of the 6 dB shelf gain is expected at the corner.
            Assert.Equal(3.0, ResponseDb(Low, 1000), 1);
            // 40 kHz is close to the 48 kHz Nyquist limit, well above the shelf.
            Assert.Equal(0.0, ResponseDb(Low, 40000), 1);
            ConfigBiquadFilter High = Band(EQTYPE.HIGHSHELF, -6, 1000, 0.707);
            Assert.Equal(0.0, ResponseDb(High, 20), 1);
            Assert.Equal(-3.0, ResponseDb(High, 1000), 1);
            Assert.Equal(-6.0, ResponseDb(High, 40000), 1);
        }

        [Fact]
        public void OutOfRangeOrFlatBand_IsPassThrough()
        {
            // A 10 Hz low-pass, a high shelf at 50 kHz (above Nyquist) and a 0 dB peak must all
            // give exact identity coefficients.
            foreach (ConfigBiquadFilter Filter in new[] { Band(EQTYPE.LOWPASS, 0, 10, 0.707), Band(EQTYPE.HIGHSHELF, 6, 50000, 0.707), Band(EQTYPE.PEAK, 0, 1000, 1) })
            {
                Assert.Equal(new float[] { 1, 0, 0, 0, 0 }, new[] { Filter.B0, Filter.B1, Filter.B2, Filter.A1, Filter.A2 });
            }
        }

        [Fact]
        public void CompressorWithAZero_GetsBypassValues()
        {
            ConfigCompressor Bypass = new ConfigCompressor();
            ConfigCoefCalc.DSPCalcBypassCompressor(ref Bypass);
            // Each input zeroes one of attack, release or threshold, and each must give exactly
            // the bypass values.
            foreach (XmlCompressor Xml in new[] {
                new XmlCompressor { Attack = 0, Release = 50, Threshold = -10 },
                new XmlCompressor { Attack = 5, Release = 0, Threshold = -10 },
                new XmlCompressor { Attack = 5, Release = 50, Threshold = 0 } })
            {
                XmlCompressor Input = Xml;
                ConfigCompressor Result = new ConfigCompressor();
                ConfigCoefCalc.DSPCalcCompressor(ref Input, ref Result);
                Assert.Equal(new[] { Bypass.Attack, Bypass.Attack0m, Bypass.Release, Bypass.Release0m, Bypass.Thresold },
                    new[] { Result.Attack, Result.Attack0m, Result.Release, Result.Release0m, Result.Thresold });
            }
            XmlCompressor Active = new XmlCompressor { Attack = 5, Release = 50, Threshold = -6 };
            ConfigCompressor Compressor = new ConfigCompressor();
            ConfigCoefCalc.DSPCalcCompressor(ref Active, ref Compressor);
            // -6 dB as a linear amplitude is 10^(-6/20) ≈ 0.501.
            Assert.Equal(0.501, Compressor.Thresold, 3);
            Assert.Equal(1f, Compressor.Attack + Compressor.Attack0m, 5);
        }

        [Fact]
        public void PhaseInverse_GivesNegativeVolume()
        {
            EvtenoXmlConfig Config = new EvtenoXmlConfig();
            EvtenoXmlConfig.FillWithDefaultValues(Config);
            Config.ChannelConfigs[2].Volume = -6;
            Config.ChannelConfigs[2].PhaseInverse = true;
            EvtenoFlashConfigStruct Flash = new EvtenoFlashConfigStruct();
            ConfigCoefCalc.CalcWholeConfigStruct(ref Config, ref Flash);
            // Index 2 is channel 3, so its -6 dB becomes 0.501 and is then negated by the phase
            // inversion.
            Assert.Equal(-0.501, Flash.Ch3Volume, 3);
            // The untouched channel 2 keeps a linear volume of 1.
            Assert.Equal(1f, Flash.Ch2Volume);
        }
    }
}
