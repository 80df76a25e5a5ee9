/*
 * Code-behind for a WPF user control that shows channel settings as text. FillChannel copies one
 * XmlChannelConfig's volume, delay, phase and compressor values into the named elements of the
 * slot picked by its index. EQ bands are not shown here.
 */
namespace SyroLia
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Markup;

	/// <summary>
	/// Interaction logic for RepresentDataView.xaml
	/// </summary>
	public partial class RepresentDataView : UserControl
	{
		public RepresentDataView()
		{
			// Creates the named elements declared in the XAML, so FillChannel can set their Text
			// only after construction.
			this.InitializeComponent();
		}

		/// <summary>
		/// Slot 0 fills the Sum elements, and slots 1 to 4 fill Ch1 to Ch4; any other value changes
		/// nothing. Numbers use ToString and so follow the current culture's number format.
		/// </summary>
		public void FillChannel(ref XmlChannelConfig Config, int Channel)
		{
			switch (Channel)
			{
				case 0:
					SumVolume.Text = Config.Volume.ToString();
					SumDelay.Text = Config.Delay.ToString();

					// PhaseInverse true shows "Reverse" and false shows "Normal".
					if (Config.PhaseInverse == true)
					{
						SumPhase.Text = "Reverse";
					}
					else
					{
						SumPhase.Text = "Normal";
					}

					// All three compressor values are shown even when Threshold is 0, the case in
					// which CheckChannel skips the compressor checks.
					SumThreshold.Text = Config.Compressor.Threshold.ToString();
					SumAttack.Text = Config.Compressor.Attack.ToString();
					SumRelease.Text = Config.Compressor.Release.ToString();
					break;
				case 1:
					Ch1Volume.Text = Config.Volume.ToString();
					Ch1Delay.Text = Config.Delay.ToString();

					if (Config.PhaseInverse == true)
					{
						Ch1Phase.Text = "Reverse";
					}
					else
					{
						Ch1Phase.Text = "Normal";
					}

					Ch1Threshold.Text = Config.Compressor.Threshold.ToString();
					Ch1Attack.Text = Config.Compressor.Attack.ToString();
					Ch1Release.Text = Config.Compressor.Release.ToString();
					break;
				case 2:
					Ch2Volume.Text = Config.Volume.ToString();
					Ch2Delay.Text = Config.Delay.ToString();

					if (Config.PhaseInverse == true)
					{
						Ch2Phase.Text = "Reverse";
					}
					else
					{
						Ch2Phase.Text = "Normal";
					}

					Ch2Threshold.Text = Config.Compressor.Threshold.ToString();
					Ch2Attack.Text = Config.Compressor.Attack.ToString();
					Ch2Release.Text = Config.Compressor.Release.ToString();
					break;
				case 3:
					Ch3Volume.Text = Config.Volume.ToString();
					Ch3Delay.Text = Config.Delay.ToString();

					if (Config.PhaseInverse == true)
					{
						Ch3Phase.Text = "Reverse";
					}
					else
					{
						Ch3Phase.Text = "Normal";
					}

					Ch3Threshold.Text = Config.Compressor.Threshold.ToString();
					Ch3Attack.Text = Config.Compressor.Attack.ToString();
					Ch3Release.Text = Config.Compressor.Release.ToString();
					break;
				case 4:
					Ch4Volume.Text = Config.Volume.ToString();
					Ch4Delay.Text = Config.Delay.ToString();

					if (Config.PhaseInverse == true)
					{
						Ch4Phase.Text = "Reverse";
					}
					else
					{
						Ch4Phase.Text = "Normal";
					}

					Ch4Threshold.Text = Config.Compressor.Threshold.ToString();
					Ch4Attack.Text = Config.Compressor.Attack.ToString();
					Ch4Release.Text = Config.Compressor.Release.ToString();
					break;
			}
		}
	}
}
