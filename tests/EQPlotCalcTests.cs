using System;
using System.Reflection;
using Xunit;

namespace SyroLia.Tests
{
    public class EQPlotCalcTests
    {
        // The plot's frequency table is filled by an EQPlotCalc instance, which needs WPF, so here
        // its first entries are set to the frequencies under test and the rest to 1 kHz.
        static double[] Curve(EQTYPE Type, double Gain, double Q)
        {
            double[] Table = (double[])typeof(EQPlotCalc).GetField("PlotFrequency", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Array.Fill(Table, 1000);
            new double[] { 1000, 1000 / 1.08, 1080, 780.8, 700 }.CopyTo(Table, 0);
            double[] Gains = new double[EQPlotCalc.PLOTPOINTS];
            EQPlotCalc.CalcEQ(ref Gains, Type, 0, 1000, Gain, Q, true);
            return Gains;
        }

        [Fact]
        public void CalcEQ_GivesBandMagnitudeInDb()
        {
            Assert.Equal(6.0, Curve(EQTYPE.PEAK, 6, 1.4)[0], 1);
            // |H| of (s^2 + 2A/Q s + 1) / (s^2 + 2/(A Q) s + 1) at 700 Hz, A = 10^(6/40).
            Assert.Equal(-4.7, Curve(EQTYPE.PEAK, -6, 1.4)[4], 1);
            // First-order corners, moved by 1.08, and the notch's -3 dB edge for Q 2.
            Assert.Equal(-3.0, Curve(EQTYPE.LOWPASS, 0, 0)[1], 1);
            Assert.Equal(-3.0, Curve(EQTYPE.HIGHPASS, 0, 0)[2], 1);
            Assert.Equal(-3.0, Curve(EQTYPE.NOTCH, 0, 2)[3], 1);
            // Second-order shelves give half their gain at the corner.
            Assert.Equal(8.0, Curve(EQTYPE.HIGHSHELF, 16, 2)[0], 1);
            Assert.Equal(-8.0, Curve(EQTYPE.LOWSHELF, -16, 2)[0], 1);
        }
    }
}
