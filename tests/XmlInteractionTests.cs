/*
 * These tests cover writing the demo tuning, reading XML back, and CheckConfig's range rules.
 * DemoFile saves a demo tuning named "S3V" under a unique temp path. LoadEdited rewrites the first
 * regex match in such a file and reads it again, where null means the read failed. Check edits
 * channel 1 of a default config and returns CheckConfig's result. That result is true when a
 * problem was found, and the message is appended to ErrorDetails.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace SyroLia.Tests
{
    public class XmlInteractionTests
    {
        internal static string DemoFile(string Name)
        {
            // The GUID prefix keeps tests that run at the same time from sharing a file.
            string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + "-" + Name);
            Assert.True(EvtenoXmlInteraction.SaveDemoFile(Path, "S3V"));
            return Path;
        }

        static EvtenoXmlConfig LoadEdited(string Find, string Replace, ref string ErrorDetails)
        {
            string Path = DemoFile("edited.xml");
            string Text = File.ReadAllText(Path);
            // The pattern must be present, so an edit that matched nothing cannot pass unnoticed.
            Assert.Matches(Find, Text);
            // A count of 1 replaces only the first match.
            File.WriteAllText(Path, new Regex(Find).Replace(Text, Replace, 1));
            return EvtenoXmlInteraction.ReadXmlConfig(Path, ref ErrorDetails);
        }

        [Fact]
        public void SaveDemoFile_ReadsBackAsDefaultTuning()
        {
            string ErrorDetails = String.Empty;
            EvtenoXmlConfig Config = EvtenoXmlInteraction.ReadXmlConfig(DemoFile("demo.xml"), ref ErrorDetails);

            Assert.NotNull(Config);
            Assert.Equal("S3V", Config.TuningName);
            Assert.Equal(0, Config.SumConfig.Channel);
            for (int i = 0; i < EvtenoXmlConfig.NUMBEROFCHANNELS; i++)
            {
                Assert.Equal(i + 1, Config.ChannelConfigs[i].Channel);
                Assert.Equal(EvtenoXmlConfig.NUMBEROFEQS, Config.ChannelConfigs[i].Eqs.Length);
                foreach (XmlEq Eq in Config.ChannelConfigs[i].Eqs)
                {
                    Assert.Equal(EQTYPE.PEAK, Eq.Type);
                    Assert.Equal(1000, Eq.Frequency);
                    Assert.Equal(1, Eq.Q);
                    Assert.Equal(0, Eq.Gain);
                }
            }
        }

        [Fact]
        public void ReadXmlConfig_RejectsBadFiles()
        {
            string ErrorDetails = String.Empty;
            // ${1} keeps the captured channel-2 tags and appends 20 in place of the 0; writing
            // $120 would refer to group 120.
            Assert.Null(LoadEdited(@"(<Channel>2</Channel>\s*<Volume>)0", "${1}20", ref ErrorDetails));
            Assert.Contains("Channel 2: Volume > 16dB", ErrorDetails);

            ErrorDetails = String.Empty;
            Assert.Null(LoadEdited("<TuningName>S3V</TuningName>", "<TuningName>S3V</TuningName><Extra>1</Extra>", ref ErrorDetails));
            Assert.Contains("Unknown Element at Line", ErrorDetails);

            ErrorDetails = String.Empty;
            // An unknown band type makes the read fail without any error text.
            Assert.Null(LoadEdited("<Type>PEAK</Type>", "<Type>BELL</Type>", ref ErrorDetails));
            Assert.Equal(String.Empty, ErrorDetails);
        }

        static bool Check(Action<XmlChannelConfig> Edit, ref string ErrorDetails)
        {
            EvtenoXmlConfig Config = new EvtenoXmlConfig();
            EvtenoXmlConfig.FillWithDefaultValues(Config);
            Edit(Config.ChannelConfigs[0]);
            return EvtenoXmlInteraction.CheckConfig(ref Config, ref ErrorDetails);
        }

        [Fact]
        public void CheckConfig_AppliesQRulesByBandType()
        {
            string ErrorDetails = String.Empty;
            // A 3 dB peak with Q 0.05 is flagged as having too low a Q.
            Assert.True(Check(Channel => { Channel.Eqs[0].Gain = 3; Channel.Eqs[0].Q = 0.05; }, ref ErrorDetails));
            Assert.Contains("Channel 1: EQ1 Q < ", ErrorDetails);
            // A notch's Q is checked even though its gain is 0.
            Assert.True(Check(Channel => { Channel.Eqs[1].Type = EQTYPE.NOTCH; Channel.Eqs[1].Q = 0; }, ref ErrorDetails));
            Assert.Contains("Channel 1: EQ2 Q < ", ErrorDetails);

            foreach (EQTYPE Type in new[] { EQTYPE.HIGHPASS, EQTYPE.LOWPASS, EQTYPE.ALLPASS, EQTYPE.LOWSHELF, EQTYPE.HIGHSHELF })
            {
                // These band types accept a Q of 0, so nothing is flagged.
                Assert.False(Check(Channel => { Channel.Eqs[2].Type = Type; Channel.Eqs[2].Gain = 3; Channel.Eqs[2].Q = 0; }, ref ErrorDetails));
            }
            // A negative Q is still flagged for a low shelf.
            Assert.True(Check(Channel => { Channel.Eqs[2].Type = EQTYPE.LOWSHELF; Channel.Eqs[2].Q = -1; }, ref ErrorDetails));

            // A 0 dB peak is not checked at all, so its out-of-range values pass.
            Assert.False(Check(Channel => { Channel.Eqs[3].Q = 0; Channel.Eqs[3].Frequency = 5; }, ref ErrorDetails));
            // A gain of 1 makes the peak subject to checking, so 5 Hz is reported.
            Assert.True(Check(Channel => { Channel.Eqs[3].Gain = 1; Channel.Eqs[3].Frequency = 5; }, ref ErrorDetails));
            Assert.Contains("Channel 1: EQ4 Frequency < 20 Hz", ErrorDetails);
        }

        [Fact]
        public void CheckConfig_ChecksCompressorOnlyWithThreshold()
        {
            string ErrorDetails = String.Empty;
            // With the default threshold the compressor is not checked, so extreme attack and
            // release values pass.
            Assert.False(Check(Channel => { Channel.Compressor.Attack = 0; Channel.Compressor.Release = 20000; }, ref ErrorDetails));
            // A -10 threshold turns the compressor checks on, and both values are reported.
            Assert.True(Check(Channel => { Channel.Compressor.Threshold = -10; Channel.Compressor.Attack = 0; Channel.Compressor.Release = 20000; }, ref ErrorDetails));
            Assert.Contains("Channel 1: Attack < ", ErrorDetails);
            Assert.Contains("Channel 1: Release > 10000 ms", ErrorDetails);
        }
    }
}
