/*
 * Holds two configuration models. In the XML-facing model, every channel carries ten equalizer
 * bands (type, gain, Q and frequency), a compressor, and volume, delay and phase settings. In the
 * binary model, marked Serializable, each channel instead holds single-precision biquad
 * coefficients and compressor values. Both models have a sum channel plus four channels. Their
 * constructors allocate every nested array element, so no slot is null after construction.
 * FillWithDefaultValues resets the bands and channel numbers of the XML model.
 */
using System;
using System.Xml.Serialization;

namespace SyroLia
{
    public class XmlEq
    {
        public EQTYPE Type;
        public double Gain;
        public double Q;
        public double Frequency;
    }

    public class XmlCompressor
    {
        public double Release;
        public double Attack;
        public double Threshold;
    }

    public class XmlChannelConfig
    {
        public int Channel;
        public double Volume;
        public bool PhaseInverse;
        public UInt32 Delay;
        public XmlEq[] Eqs = null;
        public XmlCompressor Compressor;

        /// <summary>
        /// Creates all NUMBEROFEQS band objects and the compressor, so code such as
        /// FillWithDefaultValues can write their fields without null checks.
        /// </summary>
        public XmlChannelConfig()
        {
            Eqs = new XmlEq[EvtenoXmlConfig.NUMBEROFEQS];
            for (int i = 0; i < EvtenoXmlConfig.NUMBEROFEQS; i++)
            {
                Eqs[i] = new XmlEq();
            }
            Compressor = new XmlCompressor();
        }
    }

    public class EvtenoXmlConfig
    {
        public string TuningName;

        /// <summary>
        /// Array sizes shared by both configuration models.
        /// </summary>
        [NonSerialized]
        public const int NUMBEROFEQS = 10;
        [NonSerialized]
        public const int NUMBEROFSUMEQS = 10;
        [NonSerialized]
        public const int NUMBEROFCHANNELS = 4;

        public XmlChannelConfig SumConfig;
        public XmlChannelConfig[] ChannelConfigs;
        public EvtenoXmlConfig()
        {
            SumConfig = new XmlChannelConfig();
            ChannelConfigs = new XmlChannelConfig[NUMBEROFCHANNELS];
            for (int i = 0; i < NUMBEROFCHANNELS; i++)
            {
                ChannelConfigs[i] = new XmlChannelConfig();
            }
        }

        /// <summary>
        /// Expects a config made by the constructor, so all arrays exist. Sets the sum channel to
        /// number 0 and the channels to 1 to 4, and turns every band into a 1000 Hz PEAK with gain
        /// 0 and Q 1, which CalcBellFilter draws as a flat 0 dB line. PhaseInverse, the compressor
        /// values and TuningName keep whatever they held.
        /// </summary>
        public static void FillWithDefaultValues(EvtenoXmlConfig Config)
        {
            Config.SumConfig.Channel = 0;
            Config.SumConfig.Volume = 0;
            Config.SumConfig.Delay = 0;

            for (int j = 0; j < NUMBEROFEQS; j++)
            {
                Config.SumConfig.Eqs[j].Frequency = 1000;
                Config.SumConfig.Eqs[j].Gain = 0;
                Config.SumConfig.Eqs[j].Q = 1;
                Config.SumConfig.Eqs[j].Type = EQTYPE.PEAK;
            }

            for (int i = 0; i < NUMBEROFCHANNELS; i++)
            {
                Config.ChannelConfigs[i].Channel = i + 1;
                Config.ChannelConfigs[i].Volume = 0;
                Config.ChannelConfigs[i].Delay = 0;
                for (int j = 0; j < NUMBEROFEQS; j++)
                {
                    Config.ChannelConfigs[i].Eqs[j].Frequency = 1000;
                    Config.ChannelConfigs[i].Eqs[j].Gain = 0;
                    Config.ChannelConfigs[i].Eqs[j].Q = 1;
                    Config.ChannelConfigs[i].Eqs[j].Type = EQTYPE.PEAK;
                }
            }
        }
    }

    /// <summary>
    /// Single-precision coefficients of one biquad section; ChannelConfig holds one per band slot.
    /// </summary>
    [Serializable()]
    public class ConfigBiquadFilter
    {
        public Single A2;
        public Single A1;
        public Single B2;
        public Single B1;
        public Single B0;
    }

    [Serializable()]
    public class ConfigCompressor
    {
        public Single Attack;
        public Single Attack0m;
        public Single Release;
        public Single Release0m;
        public Single Thresold;
    }

    [Serializable()]
    public class ChannelConfig
    {
        public Single Volume;
        public System.Int64 Delay;

        public ConfigBiquadFilter[] Filter;
        public ConfigCompressor Compressor;

        /// <summary>
        /// Allocates the compressor and all NUMBEROFEQS filter sections up front.
        /// </summary>
        public ChannelConfig()
        {
            Compressor = new ConfigCompressor();
            Filter = new ConfigBiquadFilter[EvtenoXmlConfig.NUMBEROFEQS];
            for (int i = 0; i < EvtenoXmlConfig.NUMBEROFEQS; i++)
            {
                Filter[i] = new ConfigBiquadFilter();
            }
        }

    }

    [Serializable()]
    public class EvtenoFlashConfig
    {
        public System.Int64 Checksum;
        public ChannelConfig SumConfig = new ChannelConfig();
        public ChannelConfig[] Channels = new ChannelConfig[EvtenoXmlConfig.NUMBEROFCHANNELS];

        /// <summary>
        /// Replaces the objects made by the field initializers with fresh ones and fills all four
        /// channel slots.
        /// </summary>
        public EvtenoFlashConfig()
        {
            SumConfig = new ChannelConfig();
            Channels = new ChannelConfig[EvtenoXmlConfig.NUMBEROFCHANNELS];
            for (int i = 0; i < EvtenoXmlConfig.NUMBEROFCHANNELS; i++)
            {
            	Channels[i] = new ChannelConfig();
            }

        }


    }
}
