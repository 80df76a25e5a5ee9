/*
 * A WPF user control that lays out the background grid of an EQ plot: vertical lines at fixed
 * frequencies from 20 Hz to 40 kHz, horizontal lines every 2 dB around a center gain, and a text
 * label for each horizontal line. The control's size is stored in its EQ calculator whenever it
 * loads or CalcEQWithHeigthWidth is called, and then the whole grid is redrawn. The PlotCenterGain
 * text box commits a new center gain on Enter or on focus loss. That value is parsed and clamped,
 * stored with a ±16 dB range in EQPlot.EQ, the grid is redrawn, and the last config is updated if
 * one exists.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyroLia
{
    /// <summary>
    /// Interaction logic for EQPlotView.xaml
    /// </summary>
    public partial class EQPlotView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Public calculator that converts frequencies and gains to pixel positions for this
        /// control; it receives the plot's width and height in CalcEQWithHeigthWidth.
        /// </summary>
        public EQPlotCalc EQ = new EQPlotCalc();

        public EQPlotView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Recomputes every grid line and label from the current size and center gain; it is called
        /// after a size change and after the center gain changes.
        /// </summary>
        private void DrawEQGrid()
        {
            // X1 and X2 get the same value so each frequency line is vertical. The frequencies
            // step by 10 up to 100 Hz, by 100 up to 1 kHz and by 1000 up to 10 kHz, then jump to
            // 20, 30 and 40 kHz.
            Line20Hz.X1 = Line20Hz.X2 = EQ.GetFrequencyPixel(20);
            Line30Hz.X1 = Line30Hz.X2 = EQ.GetFrequencyPixel(30);
            Line40Hz.X1 = Line40Hz.X2 = EQ.GetFrequencyPixel(40);
            Line50Hz.X1 = Line50Hz.X2 = EQ.GetFrequencyPixel(50);
            Line60Hz.X1 = Line60Hz.X2 = EQ.GetFrequencyPixel(60);
            Line70Hz.X1 = Line70Hz.X2 = EQ.GetFrequencyPixel(70);
            Line80Hz.X1 = Line80Hz.X2 = EQ.GetFrequencyPixel(80);
            Line90Hz.X1 = Line90Hz.X2 = EQ.GetFrequencyPixel(90);
            Line100Hz.X1 = Line100Hz.X2 = EQ.GetFrequencyPixel(100);
            Line200Hz.X1 = Line200Hz.X2 = EQ.GetFrequencyPixel(200);
            Line300Hz.X1 = Line300Hz.X2 = EQ.GetFrequencyPixel(300);
            Line400Hz.X1 = Line400Hz.X2 = EQ.GetFrequencyPixel(400);
            Line500Hz.X1 = Line500Hz.X2 = EQ.GetFrequencyPixel(500);
            Line600Hz.X1 = Line600Hz.X2 = EQ.GetFrequencyPixel(600);
            Line700Hz.X1 = Line700Hz.X2 = EQ.GetFrequencyPixel(700);
            Line800Hz.X1 = Line800Hz.X2 = EQ.GetFrequencyPixel(800);
            Line900Hz.X1 = Line900Hz.X2 = EQ.GetFrequencyPixel(900);
            Line1000Hz.X1 = Line1000Hz.X2 = EQ.GetFrequencyPixel(1000);
            Line2000Hz.X1 = Line2000Hz.X2 = EQ.GetFrequencyPixel(2000);
            Line3000Hz.X1 = Line3000Hz.X2 = EQ.GetFrequencyPixel(3000);
            Line4000Hz.X1 = Line4000Hz.X2 = EQ.GetFrequencyPixel(4000);
            Line5000Hz.X1 = Line5000Hz.X2 = EQ.GetFrequencyPixel(5000);
            Line6000Hz.X1 = Line6000Hz.X2 = EQ.GetFrequencyPixel(6000);
            Line7000Hz.X1 = Line7000Hz.X2 = EQ.GetFrequencyPixel(7000);
            Line8000Hz.X1 = Line8000Hz.X2 = EQ.GetFrequencyPixel(8000);
            Line9000Hz.X1 = Line9000Hz.X2 = EQ.GetFrequencyPixel(9000);
            Line10000Hz.X1 = Line10000Hz.X2 = EQ.GetFrequencyPixel(10000);
            Line20000Hz.X1 = Line20000Hz.X2 = EQ.GetFrequencyPixel(20000);
            Line30000Hz.X1 = Line30000Hz.X2 = EQ.GetFrequencyPixel(30000);
            Line40000Hz.X1 = Line40000Hz.X2 = EQ.GetFrequencyPixel(40000);

            // Each vertical line runs from the top edge (0) down to the rendered height of EQBack,
            // set a few lines below.
            Line20Hz.Y1 = 0;
            Line30Hz.Y1 = 0;
            Line40Hz.Y1 = 0;
            Line50Hz.Y1 = 0;
            Line60Hz.Y1 = 0;
            Line70Hz.Y1 = 0;
            Line80Hz.Y1 = 0;
            Line90Hz.Y1 = 0;
            Line100Hz.Y1 = 0;
            Line200Hz.Y1 = 0;
            Line300Hz.Y1 = 0;
            Line400Hz.Y1 = 0;
            Line500Hz.Y1 = 0;
            Line600Hz.Y1 = 0;
            Line700Hz.Y1 = 0;
            Line800Hz.Y1 = 0;
            Line900Hz.Y1 = 0;
            Line1000Hz.Y1 = 0;
            Line2000Hz.Y1 = 0;
            Line3000Hz.Y1 = 0;
            Line4000Hz.Y1 = 0;
            Line5000Hz.Y1 = 0;
            Line6000Hz.Y1 = 0;
            Line7000Hz.Y1 = 0;
            Line8000Hz.Y1 = 0;
            Line9000Hz.Y1 = 0;
            Line10000Hz.Y1 = 0;
            Line20000Hz.Y1 = 0;
            Line30000Hz.Y1 = Line40000Hz.Y1 = 0;

            Line20Hz.Y2 = EQBack.RenderSize.Height;
            Line30Hz.Y2 = EQBack.RenderSize.Height;
            Line40Hz.Y2 = EQBack.RenderSize.Height;
            Line50Hz.Y2 = EQBack.RenderSize.Height;
            Line60Hz.Y2 = EQBack.RenderSize.Height;
            Line70Hz.Y2 = EQBack.RenderSize.Height;
            Line80Hz.Y2 = EQBack.RenderSize.Height;
            Line90Hz.Y2 = EQBack.RenderSize.Height;
            Line100Hz.Y2 = EQBack.RenderSize.Height;
            Line200Hz.Y2 = EQBack.RenderSize.Height;
            Line300Hz.Y2 = EQBack.RenderSize.Height;
            Line400Hz.Y2 = EQBack.RenderSize.Height;
            Line500Hz.Y2 = EQBack.RenderSize.Height;
            Line600Hz.Y2 = EQBack.RenderSize.Height;
            Line700Hz.Y2 = EQBack.RenderSize.Height;
            Line800Hz.Y2 = EQBack.RenderSize.Height;
            Line900Hz.Y2 = EQBack.RenderSize.Height;
            Line1000Hz.Y2 = EQBack.RenderSize.Height;
            Line2000Hz.Y2 = EQBack.RenderSize.Height;
            Line3000Hz.Y2 = EQBack.RenderSize.Height;
            Line4000Hz.Y2 = EQBack.RenderSize.Height;
            Line5000Hz.Y2 = EQBack.RenderSize.Height;
            Line6000Hz.Y2 = EQBack.RenderSize.Height;
            Line7000Hz.Y2 = EQBack.RenderSize.Height;
            Line8000Hz.Y2 = EQBack.RenderSize.Height;
            Line9000Hz.Y2 = EQBack.RenderSize.Height;
            Line10000Hz.Y2 = EQBack.RenderSize.Height;
            Line20000Hz.Y2 = EQBack.RenderSize.Height;
            Line30000Hz.Y2 = Line40000Hz.Y2 = EQBack.RenderSize.Height;
            
            // Horizontal gain lines span from the left edge to EQBack's rendered width.
            Line14dB.X1 = 0;
            Line12dB.X1 = 0;
            Line10dB.X1 = 0;
            Line8dB.X1 = 0;
            Line6dB.X1 = 0;
            Line4dB.X1 = 0;
            Line2dB.X2 = 0;
            Line2dB.X1 = 0;
            Line0dB.X1 = 0;
            Line_2dB.X1 = 0;
            Line_4dB.X1 = 0;
            Line_6dB.X1 = 0;
            Line_8dB.X1 = 0;
            Line_10dB.X1 = 0;
            Line_12dB.X1 = 0;
            Line_14dB.X1 = 0;
            Line14dB.X2 = EQBack.RenderSize.Width;
            Line12dB.X2 = EQBack.RenderSize.Width;
            Line10dB.X2 = EQBack.RenderSize.Width;
            Line8dB.X2 = EQBack.RenderSize.Width;
            Line6dB.X2 = EQBack.RenderSize.Width;
            Line4dB.X2 = EQBack.RenderSize.Width;
            Line2dB.X2 = EQBack.RenderSize.Width;
            Line2dB.X2 = EQBack.RenderSize.Width;
            Line0dB.X2 = EQBack.RenderSize.Width;
            Line_2dB.X2 = EQBack.RenderSize.Width;
            Line_4dB.X2 = EQBack.RenderSize.Width;
            Line_6dB.X2 = EQBack.RenderSize.Width;
            Line_8dB.X2 = EQBack.RenderSize.Width;
            Line_10dB.X2 = EQBack.RenderSize.Width;
            Line_12dB.X2 = EQBack.RenderSize.Width;
            Line_14dB.X2 = EQBack.RenderSize.Width;

            // Labels are offsets of EQPlot.EQ.GainMiddle in 2 dB steps, not fixed values; with
            // GainMiddle 10 they read -4, -2, … 24.
            GainLabelMinus7.Text = (EQPlot.EQ.GainMiddle - 14).ToString();
            GainLabelMinus6.Text = (EQPlot.EQ.GainMiddle - 12).ToString();
            GainLabelMinus5.Text = (EQPlot.EQ.GainMiddle - 10).ToString();
            GainLabelMinus4.Text = (EQPlot.EQ.GainMiddle - 8).ToString();
            GainLabelMinus3.Text = (EQPlot.EQ.GainMiddle - 6).ToString();
            GainLabelMinus2.Text = (EQPlot.EQ.GainMiddle - 4).ToString();
            GainLabelMinus1.Text = (EQPlot.EQ.GainMiddle - 2).ToString();
            GainLabelCenter.Text = EQPlot.EQ.GainMiddle.ToString();
            GainLabelPlus1.Text = (EQPlot.EQ.GainMiddle + 2).ToString();
            GainLabelPlus2.Text = (EQPlot.EQ.GainMiddle + 4).ToString();
            GainLabelPlus3.Text = (EQPlot.EQ.GainMiddle + 6).ToString();
            GainLabelPlus4.Text = (EQPlot.EQ.GainMiddle + 8).ToString();
            GainLabelPlus5.Text = (EQPlot.EQ.GainMiddle + 10).ToString();
            GainLabelPlus6.Text = (EQPlot.EQ.GainMiddle + 12).ToString();
            GainLabelPlus7.Text = (EQPlot.EQ.GainMiddle + 14).ToString();

            // Y1 equals Y2 so each gain line is horizontal. The names give the offset from the
            // center, not an absolute level: with GainMiddle 10, Line_14dB sits at -4 dB and
            // Line14dB at 24 dB. Gain values come from EQPlot.EQ, while the pixel conversion goes
            // through this control's own EQ field.
            Line_14dB.Y1 = Line_14dB.Y2 = EQ.GetGainPixel(EQPlot.EQ.GainMiddle - 14);
            Line_12dB.Y1 = Line_12dB.Y2 = EQ.GetGainPixel(EQPlot.EQ.GainMiddle - 12);
            Line_10dB.Y1 = Line_10dB.Y2 = EQ.GetGainPixel(EQPlot.EQ.GainMiddle - 10);
            Line_8dB.Y1 = Line_8dB.Y2 = EQ.GetGainPixel(EQPlot.EQ.GainMiddle - 8);
            Line_6dB.Y1 = Line_6dB.Y2 = EQ.GetGainPixel(EQPlot.EQ.GainMiddle - 6);
            Line_4dB.Y1 = Line_4dB.Y2 = EQ.GetGainPixel(EQPlot.EQ.GainMiddle - 4);
            Line_2dB.Y1 = Line_2dB.Y2 = EQ.GetGainPixel(EQPlot.EQ.GainMiddle - 2);
            Line0dB.Y1 = Line0dB.Y2 = EQ.GetGainPixel(EQPlot.EQ.GainMiddle);
            Line2dB.Y1 = Line2dB.Y2 = EQ.GetGainPixel(EQPlot.EQ.GainMiddle + 2);
            Line4dB.Y1 = Line4dB.Y2 = EQ.GetGainPixel(EQPlot.EQ.GainMiddle + 4);
            Line6dB.Y1 = Line6dB.Y2 = EQ.GetGainPixel(EQPlot.EQ.GainMiddle + 6);
            Line8dB.Y1 = Line8dB.Y2 = EQ.GetGainPixel(EQPlot.EQ.GainMiddle + 8);
            Line10dB.Y1 = Line10dB.Y2 = EQ.GetGainPixel(EQPlot.EQ.GainMiddle + 10);
            Line12dB.Y1 = Line12dB.Y2 = EQ.GetGainPixel(EQPlot.EQ.GainMiddle + 12);
            Line14dB.Y1 = Line14dB.Y2 = EQ.GetGainPixel(EQPlot.EQ.GainMiddle + 14);
        }

        /// <summary>
        /// By the time Loaded fires, layout has run, so EQBack's ActualHeight and ActualWidth hold
        /// real sizes for the first draw.
        /// </summary>
        private void EQPlot_Loaded(object sender, RoutedEventArgs e)
        {
            CalcEQWithHeigthWidth(EQBack.ActualHeight, EQBack.ActualWidth);
        }

        /// <summary>
        /// Width and height are stored on EQ before DrawEQGrid runs, so any pixel conversion the
        /// redraw asks EQ for happens after the size update; callers can use this to redraw for a
        /// new size.
        /// </summary>
        public void CalcEQWithHeigthWidth(double ActualHeight, double ActualWidth)
        {
            EQ.EQHeight = ActualHeight;
            EQ.EQWidth = ActualWidth;
            DrawEQGrid();
        }

        private void PlotCenterGain_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the box commits whatever text it holds, the same as pressing Enter.
            TrySetCenterGain(PlotCenterGain.Text);
        }

        private void PlotCenterGain_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Return commits; every other key just edits the text.
            if (e.Key == Key.Return)
            {
                TrySetCenterGain(PlotCenterGain.Text);
            }
        }

        /// <summary>
        /// Parses the text as a whole number of dB. On success it clamps the value to the range -84
        /// to 84, sets the center and a range 16 dB either side, and redraws. On failure it
        /// restores the previous center into the box.
        /// </summary>
        private void TrySetCenterGain(string Input)
        {
            int value;
            // Empty text, non-numeric text, decimals and numbers beyond int range all fail
            // TryParse and go to the else branch.
            if (int.TryParse(Input, out value))
            {
                // Out-of-range input is clamped, not rejected: typing 100 gives 84, and typing
                // -200 gives -84.
                if(value < -84)
                {
                    value = -84 + 0; 
                }
                else if (value > 84)
                {
                    value = 84 - 0;
                }
                EQPlot.EQ.GainMiddle = value;
                // The range reaches 2 dB past the outermost grid lines at ±14. For example, a
                // center of 84 gives a range of 68 to 100, with grid lines from 70 to 98.
                EQPlot.EQ.GainMin = value - 16;
                EQPlot.EQ.GainMax = value + 16;
                DrawEQGrid();
                // The plot settings are written into the config only when one has already been
                // loaded; otherwise just the grid changes.
                if (MainWindow.LastConfig != null)
                    RepresentData.PlotConfig(ref MainWindow.LastConfig, ref EQPlot);
            }
            else
            {
                // Puts back the current center gain so the box never keeps text that did not
                // parse.
                PlotCenterGain.Text = EQPlot.EQ.GainMiddle.ToString();
            }
        }
    }
}
