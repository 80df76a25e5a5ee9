/*
 * Loads, writes and range-checks EvtenoXmlConfig files through XmlSerializer. ReadXmlConfig clears
 * the shared static error state and attaches the Serializer_* handlers, which flag any unknown or
 * unreferenced XML item. It then deserializes and runs CheckConfig, which passes the sum channel
 * and four channels through CheckChannel against the static limits. Every failure path returns
 * null, and messages reach the caller only through ErrorString. SaveDemoFile serializes a
 * default-filled configuration.
 */
using System;

using System.IO;
using System.Xml.Serialization;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace SyroLia
{
	public class EvtenoXmlInteraction
	{
		/// <summary>
		/// Shared by ReadXmlConfig and the event handlers, and reset at the start of each read so
		/// messages do not carry over between reads.
		/// </summary>
		static bool SerializeError = false;
		static string SerializeErrorString = string.Empty;

		/// <summary>
		/// Limits used by CheckChannel. A value equal to a bound passes, because only strictly
		/// greater or smaller values are reported.
		/// </summary>
		static double MAX_VOLUME = 16;
		static double MIN_VOLUME = -100;

		static UInt32 MAX_DELAY = 256;

		static double MAX_THRESHOLD = 16;
		static double MIN_THRESHOLD = -100;
		static double MAX_ATTACK = 10000;
		static double MAX_RELEASE = 10000;

		static double MIN_EQ_GAIN = -16;
		static double MAX_EQ_GAIN = 16;
		static double MIN_EQ_Q = 0.1;
		static double MAX_EQ_Q = 50;
		static UInt32 MIN_EQ_FREQ = 20;     //20Hz
		static UInt32 MAX_EQ_FREQ = 45000;  //45kHz

		public static bool SaveDemoFile(string Filename, string TuningName)
		{
			try
			{
				XmlSerializer Serializer = new XmlSerializer(typeof(EvtenoXmlConfig));

				if (Serializer == null)
				{
					System.Console.WriteLine("Failed to Open XML Serializer");
					return false;
				}

				TextWriter Filestr = new StreamWriter(Filename);
				EvtenoXmlConfig Config = new EvtenoXmlConfig();
				Config.TuningName = TuningName;
				EvtenoXmlConfig.FillWithDefaultValues(Config);
				Serializer.Serialize(Filestr, Config);
				Filestr.Close();
			}
			catch
			{
				System.Console.WriteLine("Failed to Write Demo File");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the configuration only if deserialization succeeds, no handler fires and
		/// CheckConfig finds nothing. On a range failure, CheckConfig replaces ErrorString. On an
		/// unknown item, the serializer messages are appended to it. If opening or parsing throws,
		/// ErrorString is left untouched.
		/// </summary>
		public static EvtenoXmlConfig ReadXmlConfig(string Filename, ref string ErrorString)
		{
			SerializeError = false;
			SerializeErrorString = string.Empty;

			EvtenoXmlConfig Config = null;
			XmlSerializer Serializer = null;
			FileStream Filestr = null;
			try
			{
				Serializer = new XmlSerializer(typeof(EvtenoXmlConfig));

				if (Serializer == null)
				{
					System.Console.WriteLine("Failed to Open XML Serializer");
					return null;
				}

				// The handlers must be attached before Deserialize, because XmlSerializer
				// otherwise skips unknown content and the result would pass.
				Serializer.UnknownAttribute += Serializer_UnknownAttribute;
				Serializer.UnknownElement += Serializer_UnknownElement;
				Serializer.UnknownNode += Serializer_UnknownNode;
				Serializer.UnreferencedObject += Serializer_UnreferencedObject;

				Filestr = new FileStream(Filename, FileMode.Open);
				if (Filestr == null)
				{
					System.Console.WriteLine("Failed to Open Filestream");
					return null;
				}
				Config = (EvtenoXmlConfig)(Serializer.Deserialize(Filestr));
				Filestr.Close();
				if ((Config != null) && (SerializeError == false))
				{
					// CheckConfig returns true when it found errors, so true here rejects the
					// file.
					if (CheckConfig(ref Config, ref ErrorString) == true)
					{
						return null;
					}
				}
				else
				{
					if (SerializeError == true)
					{
						ErrorString += SerializeErrorString;
						return null;
					}
					else
					{
						return null;
					}
				}

			}
			catch
			{
				if (Filestr != null)
				{
					Filestr.Close();
				}
				return null;
			}

			return Config;
		}



		private static void Serializer_UnreferencedObject(object sender, UnreferencedObjectEventArgs e)
		{
			SerializeError = true;
			SerializeErrorString = SerializeErrorString + "Unreferenced Object at Line " + e.UnreferencedId + "\r\n";
		}

		private static void Serializer_UnknownNode(object sender, XmlNodeEventArgs e)
		{
			SerializeError = true;
			SerializeErrorString = SerializeErrorString + "Unknown Node at Line " + e.LineNumber + "\r\n";
		}

		private static void Serializer_UnknownElement(object sender, XmlElementEventArgs e)
		{
			SerializeError = true;
			SerializeErrorString = SerializeErrorString + "Unknown Element at Line " + e.LineNumber + "\r\n";
		}

		private static void Serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
		{
			SerializeError = true;
			SerializeErrorString = SerializeErrorString + "Unknown Attribute at Line " + e.LineNumber + "\r\n";
		}






		//Checks Config
		public static bool CheckConfig(ref EvtenoXmlConfig Config, ref string ErrorString)
		{
			//Sum Config
			string TempString = string.Empty;


			//Sum Chan
			ErrorString = string.Empty;
			// The sum channel and all four channels are checked even after a failure, so
			// ErrorString lists every problem. A ChannelConfigs array shorter than four throws,
			// and ReadXmlConfig's catch turns that into null.
			bool ConfigError = false;

			if (CheckChannel(-1, ref Config.SumConfig, ref TempString) == true)
			{
				ErrorString = ErrorString + TempString;
				ConfigError = true;
			}
			
			//Channels

			for (int i = 0; i < 4; i++)
			{
				TempString = string.Empty;
				if (CheckChannel(i, ref Config.ChannelConfigs[i], ref TempString) == true)
				{
					ErrorString = ErrorString + TempString;
					ConfigError = true;
				}
			}
			return ConfigError;
		}

		/// <summary>
		/// Appends one line per out-of-range value and returns true if any was added. Index -1
		/// gives the prefix "Sum: ", and index 0 gives "Channel 1: ".
		/// </summary>
		private static bool CheckChannel(int ChannelCount, ref XmlChannelConfig Channel, ref string ErrorString)
		{
			bool Error = false;

			string ChannelString = "Sum: ";

			if (ChannelCount >= 0)
			{
				ChannelString = "Channel " + (ChannelCount + 1) + ": ";
			}

			//General Config
			if (Channel.Volume > MAX_VOLUME)
			{
				ErrorString = ErrorString + ChannelString + "Volume > " + MAX_VOLUME + "dB " + "\r\n";
				Error = true;
			}
			else if (Channel.Volume < MIN_VOLUME)
			{
				ErrorString = ErrorString + ChannelString + "Volume < " + MIN_VOLUME + "dB " + "\r\n";
				Error = true;
			}
			if (Channel.Delay > MAX_DELAY)
			{
				ErrorString = ErrorString + ChannelString + "Delay > " + MAX_DELAY + " Sampels" + "\r\n";
				Error = true;
			}
			else if (Channel.Delay < 0)
			{
				ErrorString = ErrorString + ChannelString + "Delay < " + 0 + " Samples" + "\r\n";
				Error = true;
			}


			//Compressor
			if (Channel.Compressor.Threshold != 0)
			{
				if (Channel.Compressor.Threshold > MAX_THRESHOLD)
				{
					ErrorString = ErrorString + ChannelString + "Threshold" + " > " + MAX_THRESHOLD + " dB" + "\r\n";
					Error = true;
				}
				else if (Channel.Compressor.Threshold < MIN_THRESHOLD)
				{
					ErrorString = ErrorString + ChannelString + "Threshold" + " < " + MIN_THRESHOLD + " dB" + "\r\n";
					Error = true;
				}
				if (Channel.Compressor.Attack > MAX_ATTACK)
				{
					ErrorString = ErrorString + ChannelString + "Attack > " + MAX_ATTACK + " ms" + "\r\n";
					Error = true;
				}
				else if (Channel.Compressor.Attack < 0.1)
				{
					ErrorString = ErrorString + ChannelString + "Attack" + " < " + 0.1 + " ms" + "\r\n";
					Error = true;
				}
				if (Channel.Compressor.Release > MAX_RELEASE)
				{
					ErrorString = ErrorString + ChannelString + "Release > " + MAX_RELEASE + " ms" + "\r\n";
					Error = true;
				}
				else if (Channel.Compressor.Release < 0.1)
				{
					ErrorString = ErrorString + ChannelString + "Release" + " < " + 0.1 + " ms" + "\r\n";
					Error = true;
				}
			}

			//EQ
			for (int i = 0; i < 10; i++)
			{
				// A PEAK band is checked only with non-zero gain, and the six other listed types
				// always are. Any other type, or a PEAK band with gain 0, is not checked, whatever
				// its frequency or Q.
				if (((Channel.Eqs[i].Gain != 0) && (Channel.Eqs[i].Type == SyroLia.EQTYPE.PEAK)) ||
					(Channel.Eqs[i].Type == SyroLia.EQTYPE.ALLPASS) ||
					(Channel.Eqs[i].Type == SyroLia.EQTYPE.HIGHPASS) ||
					(Channel.Eqs[i].Type == SyroLia.EQTYPE.LOWPASS) ||
					(Channel.Eqs[i].Type == SyroLia.EQTYPE.HIGHSHELF) ||
					(Channel.Eqs[i].Type == SyroLia.EQTYPE.LOWSHELF) ||
					(Channel.Eqs[i].Type == SyroLia.EQTYPE.NOTCH))
				{
					if ((Channel.Eqs[i].Gain > MAX_EQ_GAIN))
					{
						ErrorString = ErrorString + ChannelString + "EQ" + (i + 1) + " Gain" + " > " + MAX_EQ_GAIN + " dB" + "\r\n";
						Error = true;
					}
					else if (Channel.Eqs[i].Gain < MIN_EQ_GAIN)
					{
						ErrorString = ErrorString + ChannelString + "EQ" + (i + 1) + " Gain" + " < " + MIN_EQ_GAIN + " dB" + "\r\n";
						Error = true;
					}
					if (Channel.Eqs[i].Frequency > MAX_EQ_FREQ)
					{
						ErrorString = ErrorString + ChannelString + "EQ" + (i + 1) + " Frequency" + " > " + MAX_EQ_FREQ + " Hz" + "\r\n";
						Error = true;
					}
					else if (Channel.Eqs[i].Frequency < MIN_EQ_FREQ)
					{
						ErrorString = ErrorString + ChannelString + "EQ" + (i + 1) + " Frequency" + " < " + MIN_EQ_FREQ + " Hz" + "\r\n";
						Error = true;
					}

					// The lower Q bound is 0 for these five types and 0.1 for PEAK and NOTCH. For
					// example, a first-band NOTCH with Q 0.05 yields "EQ1 Q < 0.1", while a
					// LOWPASS with that Q passes.
					if ((Channel.Eqs[i].Type == SyroLia.EQTYPE.ALLPASS) ||
						(Channel.Eqs[i].Type == SyroLia.EQTYPE.HIGHPASS) ||
						(Channel.Eqs[i].Type == SyroLia.EQTYPE.LOWPASS) ||
						(Channel.Eqs[i].Type == SyroLia.EQTYPE.HIGHSHELF) ||
						(Channel.Eqs[i].Type == SyroLia.EQTYPE.LOWSHELF))
					{
						if (Channel.Eqs[i].Q > MAX_EQ_Q)
						{
							ErrorString = ErrorString + ChannelString + "EQ" + (i + 1) + " Q" + " > " + MAX_EQ_Q + "\r\n";
							Error = true;
						}
						else if (Channel.Eqs[i].Q < 0)
						{
							ErrorString = ErrorString + ChannelString + "EQ" + (i + 1) + " Q" + " < " + 0 + "\r\n";
							Error = true;
						}

					}
					else
					{
						if (Channel.Eqs[i].Q > MAX_EQ_Q)
						{
							ErrorString = ErrorString + ChannelString + "EQ" + (i + 1) + " Q" + " > " + MAX_EQ_Q + "\r\n";
							Error = true;
						}
						else if (Channel.Eqs[i].Q < MIN_EQ_Q)
						{
							ErrorString = ErrorString + ChannelString + "EQ" + (i + 1) + " Q" + " < " + MIN_EQ_Q + "\r\n";
							Error = true;
						}
					}
				}
			}
			return Error;
		}
	}
}
