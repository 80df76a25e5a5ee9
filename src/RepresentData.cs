/*
 * Feeds one loaded configuration to the two displays. The text view gets the sum channel and four
 * channels, and the plot gets one curve per channel. Each curve starts from the sum channel's EQ
 * result plus sum volume, adds the channel's volume, and passes its ten bands through
 * EQPlotCalc.CalcEQ before DrawEq.
 */
using System;



namespace SyroLia
{
	public class RepresentData
	{
		public static void FillWithData(ref EvtenoXmlConfig Config, ref EQPlotView EQPlot, ref RepresentDataView DataView)
		{

			PlotConfig(ref Config, ref EQPlot);

			FillDataView(ref Config, ref DataView);

		}
		public static void FillDataView(ref EvtenoXmlConfig Config, ref RepresentDataView DataView)
		{

			// Slot 0 is the sum channel, and ChannelConfigs[0] to [3] go to slots 1 to 4.
			DataView.FillChannel(ref Config.SumConfig, 0);
			DataView.FillChannel(ref Config.ChannelConfigs[0], 1);
			DataView.FillChannel(ref Config.ChannelConfigs[1], 2);
			DataView.FillChannel(ref Config.ChannelConfigs[2], 3);
			DataView.FillChannel(ref Config.ChannelConfigs[3], 4);

		}

		public static void PlotConfig(ref EvtenoXmlConfig Config, ref EQPlotView EQPlot)
		{
			try
			{
				EQPlot.EQ.InitPlotFrequency();


				double[] Freq = new double[300];
				double[] SumLine = new double[300];
			

				//SumCategory
				for (int i = 0; i < 10; i++)
				{
					EQPlotCalc.CalcEQ(ref SumLine, Config.SumConfig.Eqs[i].Type, i,
						Config.SumConfig.Eqs[i].Frequency,
						Config.SumConfig.Eqs[i].Gain,
						Config.SumConfig.Eqs[i].Q, true);
				}

				for (int i = 0; i < 300; i++)
				{
					SumLine[i] += Config.SumConfig.Volume;
				}

				//Channels
				for (int j = 0; j < 4; j++)
				{
					for (int i = 0; i < 300; i++)
					{
						// Freq is rebuilt from SumLine for each channel, so one channel's bands
						// never reach the next curve, and every curve includes the sum response.
						Freq[i] = SumLine[i];
						Freq[i] += Config.ChannelConfigs[j].Volume;
					}

					for (int i = 0; i < 10; i++)
					{
						EQPlotCalc.CalcEQ(ref Freq, Config.ChannelConfigs[j].Eqs[i].Type, i,
							Config.ChannelConfigs[j].Eqs[i].Frequency,
							Config.ChannelConfigs[j].Eqs[i].Gain,
							Config.ChannelConfigs[j].Eqs[i].Q, true);
					}

					switch (j)
					{
						case 0:
							EQPlot.EQ.DrawEq(ref EQPlot.EQ0PolyLineSemgnet, ref EQPlot.EQ0PathFigure, ref Freq, 0);
							break;
						case 1:
							EQPlot.EQ.DrawEq(ref EQPlot.EQ1PolyLineSemgnet, ref EQPlot.EQ1PathFigure, ref Freq, 1);
							break;
						case 2:
							EQPlot.EQ.DrawEq(ref EQPlot.EQ2PolyLineSemgnet, ref EQPlot.EQ2PathFigure, ref Freq, 2);
							break;
						case 3:
							EQPlot.EQ.DrawEq(ref EQPlot.EQ3PolyLineSemgnet, ref EQPlot.EQ3PathFigure, ref Freq, 3);
							break;
						default:
							break;
					}
				}
			}
			catch
			{
				// Any exception ends plotting: curves already drawn stay, and later channels are
				// not drawn.
				System.Console.WriteLine("Cannot Draw EQs");
			}
		}
	}
}
