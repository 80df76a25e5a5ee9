/*
 * These tests check that SaveEvtenoFlashConfig writes a .bin file beside the XML and an Intel HEX
 * file holding the same bytes at the given flash address. The .bin holds the binary image followed
 * by the XML file's raw bytes. The first test decodes every HEX record and checks its checksum,
 * its length, its address continuity and its content. The second test shows that a path that
 * cannot be written gives false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace SyroLia.Tests
{
    public class FlashConfigTests
    {
        [Fact]
        public void SaveEvtenoFlashConfig_WritesBinAndHexAtSlotAddress()
        {
            string XmlPath = XmlInteractionTests.DemoFile("tuning.xml");
            // Past 64 KiB, the records need a second extended address record; an odd file length
            // makes the last HEX record odd, so the writer must pad it.
            File.AppendAllText(XmlPath, new string('\n', 70001 - (int)new FileInfo(XmlPath).Length));
            string ErrorDetails = String.Empty;
            EvtenoXmlConfig Config = EvtenoXmlInteraction.ReadXmlConfig(XmlPath, ref ErrorDetails);
            string HexPath = Path.ChangeExtension(XmlPath, ".hex");

            Assert.True(EvtenoFlashConfigInteraction.SaveEvtenoFlashConfig(HexPath, ref Config, XmlPath, 0x000C0000));

            byte[] Bin = File.ReadAllBytes(Path.ChangeExtension(XmlPath, ".bin"));
            byte[] XmlBytes = File.ReadAllBytes(XmlPath);
            int ImageSize = Marshal.SizeOf(typeof(EvtenoFlashConfigStruct));
            Assert.Equal(ImageSize + XmlBytes.Length, Bin.Length);
            Assert.Equal(XmlBytes, Bin[ImageSize..]);
            Assert.Equal(0xABAD1DEAu, BitConverter.ToUInt32(Bin, 0));
            Assert.Equal(4u, BitConverter.ToUInt32(Bin, 4));
            Assert.Equal(1f, BitConverter.ToSingle(Bin, 8));
            UInt32 Sum = 0;
            // The image's last 4 bytes hold the 32-bit wrapping sum of every byte before them.
            for (int i = 0; i < ImageSize - 4; i++)
            {
                Sum += Bin[i];
            }
            Assert.Equal(Sum, BitConverter.ToUInt32(Bin, ImageSize - 4));

            string[] Lines = File.ReadAllLines(HexPath);
            // The first record is an extended linear address record (type 04) that sets the upper
            // address bits to 0x000C.
            Assert.Equal(":02000004000CEE", Lines[0]);
            Assert.Equal(":00000001FF", Lines[^1]);
            List<byte> Decoded = new List<byte>();
            long Segment = 0;
            foreach (string Line in Lines)
            {
                byte[] Record = Convert.FromHexString(Line.Substring(1));
                byte RecordSum = 0;
                foreach (byte Value in Record)
                {
                    RecordSum += Value;
                }
                Assert.Equal(0, RecordSum);
                // The byte count equals the record length minus the count, the two address bytes,
                // the type and the checksum.
                Assert.Equal(Record.Length - 5, Record[0]);
                if (Record[3] == 4)
                {
                    // For example, after 0x10000 data bytes a type 04 record with 000D moves the
                    // segment to 0x000D0000, and offsets restart at 0.
                    Segment = ((Record[4] << 8) | Record[5]) << 16;
                }
                if (Record[3] == 0)
                {
                    // Data records must carry an even number of bytes.
                    Assert.Equal(0, Record[0] % 2);
                    Assert.Equal(0x000C0000 + Decoded.Count, Segment + ((Record[1] << 8) | Record[2]));
                    Decoded.AddRange(Record[4..^1]);
                }
            }
            // The records hold the .bin's bytes, and the padding zero after the odd last record.
            Assert.Equal([.. Bin, 0], Decoded.ToArray());
        }

        [Fact]
        public void SaveEvtenoFlashConfig_ReturnsFalseWhenFileCannotBeWritten()
        {
            string XmlPath = XmlInteractionTests.DemoFile("tuning.xml");
            string ErrorDetails = String.Empty;
            EvtenoXmlConfig Config = EvtenoXmlInteraction.ReadXmlConfig(XmlPath, ref ErrorDetails);
            // The directory XmlPath + ".missing" does not exist, so the HEX file cannot be
            // created.
            string HexPath = Path.Combine(XmlPath + ".missing", "tuning.hex");

            Assert.False(EvtenoFlashConfigInteraction.SaveEvtenoFlashConfig(HexPath, ref Config, XmlPath, 0x000C0000));
        }
    }
}
