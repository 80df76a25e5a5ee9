/*
 * Defines the filter-type names and a flat record of settings built only from 32-bit fields. The
 * record starts with a start marker and a revision, then has five blocks with the same shape (Sum,
 * then channels 1 to 4), and ends with a checksum. Each block holds volume, delay, attack, release
 * and threshold values, followed by ten filter stages of five coefficients each. The order of the
 * fields fixes the byte layout, so the offsets below depend on it.
 */
using System;
using System.Numerics;

namespace SyroLia
{
    /// <summary>
    /// Members take the implicit values BYPASS = 0 through HIGHSHELF = 7 in declaration order, so
    /// inserting or reordering a member shifts every later value wherever these numbers are stored
    /// or compared; adding new types at the end keeps existing values intact.
    /// </summary>
    public enum EQTYPE
    {
        BYPASS,
        PEAK,
        NOTCH,
        HIGHPASS,
        LOWPASS,
        ALLPASS,
        LOWSHELF,
        HIGHSHELF
    }

    /// <summary>
    /// Holds 288 fields, each a UInt32 or a float of four bytes; with the default sequential layout
    /// for structs there is no padding, so the struct occupies 1152 bytes. Adding, removing or
    /// reordering any field moves every later offset and changes that total.
    /// </summary>
    public struct EvtenoFlashConfigStruct
    {
        /// <summary>
        /// Sits at offset 0, with Revision at offset 4; together they form the eight-byte header in
        /// front of the Sum block.
        /// </summary>
        public UInt32 StartMagicNumber;
        public UInt32 Revision;

        /// <summary>
        /// The Sum block starts at offset 8 and, like each channel block, has 57 fields: seven
        /// level and timing values, then 50 filter coefficients, making 228 bytes.
        /// </summary>
        public float SumVolume; // Value
        /// <summary>
        /// Unsigned, unlike the float fields around it, so it holds a whole, non-negative number of
        /// samples; the same holds for each channel's Delay.
        /// </summary>
        public UInt32 SumDelay; // Value in Samples
        public float SumAttack; // Value
        public float SumAttack0m; // plus 0 m
        public float SumRelease; // Value
        public float SumRelease0m; // plus 0 m
        public float SumThresold; // Value

        /// <summary>
        /// Each filter stage stores five floats in the order A2, A1, B2, B1, B0, with the A terms
        /// before the B terms and the higher index first; there is no A0 field. Any code that fills
        /// or reads a stage must follow this order.
        /// </summary>
        public float SumEQ1A2;
        public float SumEQ1A1;
        public float SumEQ1B2;
        public float SumEQ1B1;
        public float SumEQ1B0;

        /// <summary>
        /// Stage n of a block begins 7 + 5 × (n − 1) fields into that block; for example, stage 2
        /// of the Sum block is field 12 of the block, which is byte 8 + 12 × 4 = 56 overall.
        /// </summary>
        public float SumEQ2A2;
        public float SumEQ2A1;
        public float SumEQ2B2;
        public float SumEQ2B1;
        public float SumEQ2B0;

        public float SumEQ3A2;
        public float SumEQ3A1;
        public float SumEQ3B2;
        public float SumEQ3B1;
        public float SumEQ3B0;

        public float SumEQ4A2;
        public float SumEQ4A1;
        public float SumEQ4B2;
        public float SumEQ4B1;
        public float SumEQ4B0;

        public float SumEQ5A2;
        public float SumEQ5A1;
        public float SumEQ5B2;
        public float SumEQ5B1;
        public float SumEQ5B0;

        public float SumEQ6A2;
        public float SumEQ6A1;
        public float SumEQ6B2;
        public float SumEQ6B1;
        public float SumEQ6B0;

        public float SumEQ7A2;
        public float SumEQ7A1;
        public float SumEQ7B2;
        public float SumEQ7B1;
        public float SumEQ7B0;

        public float SumEQ8A2;
        public float SumEQ8A1;
        public float SumEQ8B2;
        public float SumEQ8B1;
        public float SumEQ8B0;

        public float SumEQ9A2;
        public float SumEQ9A1;
        public float SumEQ9B2;
        public float SumEQ9B1;
        public float SumEQ9B0;

        /// <summary>
        /// Stage 10 closes the block: its B0 is the block's field 56, the 57th and last, so
        /// Ch1Volume comes directly after it.
        /// </summary>
        public float SumEQ10A2;
        public float SumEQ10A1;
        public float SumEQ10B2;
        public float SumEQ10B1;
        public float SumEQ10B0;


        /// <summary>
        /// Channel 1 repeats the Sum block's 57-field pattern, starting at byte 8 + 228 = 236.
        /// </summary>
        public float Ch1Volume; // Value
        public UInt32 Ch1Delay; // Value in Samples
        public float Ch1Attack; // Value
        public float Ch1Attack0m; // plus 0 m
        public float Ch1Release; // Value
        public float Ch1Release0m; // plus 0 m
        public float Ch1Thresold; // Value

        public float Ch1EQ1A2;
        public float Ch1EQ1A1;
        public float Ch1EQ1B2;
        public float Ch1EQ1B1;
        public float Ch1EQ1B0;

        public float Ch1EQ2A2;
        public float Ch1EQ2A1;
        public float Ch1EQ2B2;
        public float Ch1EQ2B1;
        public float Ch1EQ2B0;

        public float Ch1EQ3A2;
        public float Ch1EQ3A1;
        public float Ch1EQ3B2;
        public float Ch1EQ3B1;
        public float Ch1EQ3B0;

        public float Ch1EQ4A2;
        public float Ch1EQ4A1;
        public float Ch1EQ4B2;
        public float Ch1EQ4B1;
        public float Ch1EQ4B0;

        public float Ch1EQ5A2;
        public float Ch1EQ5A1;
        public float Ch1EQ5B2;
        public float Ch1EQ5B1;
        public float Ch1EQ5B0;

        public float Ch1EQ6A2;
        public float Ch1EQ6A1;
        public float Ch1EQ6B2;
        public float Ch1EQ6B1;
        public float Ch1EQ6B0;

        public float Ch1EQ7A2;
        public float Ch1EQ7A1;
        public float Ch1EQ7B2;
        public float Ch1EQ7B1;
        public float Ch1EQ7B0;

        public float Ch1EQ8A2;
        public float Ch1EQ8A1;
        public float Ch1EQ8B2;
        public float Ch1EQ8B1;
        public float Ch1EQ8B0;

        public float Ch1EQ9A2;
        public float Ch1EQ9A1;
        public float Ch1EQ9B2;
        public float Ch1EQ9B1;
        public float Ch1EQ9B0;

        public float Ch1EQ10A2;
        public float Ch1EQ10A1;
        public float Ch1EQ10B2;
        public float Ch1EQ10B1;
        public float Ch1EQ10B0;




        /// <summary>
        /// Channel 2 starts at byte 236 + 228 = 464.
        /// </summary>
        public float Ch2Volume; // Value
        public UInt32 Ch2Delay; // Value in Samples
        public float Ch2Attack; // Value
        public float Ch2Attack0m; // plus 0 m
        public float Ch2Release; // Value
        public float Ch2Release0m; // plus 0 m
        public float Ch2Thresold; // Value

        public float Ch2EQ1A2;
        public float Ch2EQ1A1;
        public float Ch2EQ1B2;
        public float Ch2EQ1B1;
        public float Ch2EQ1B0;

        public float Ch2EQ2A2;
        public float Ch2EQ2A1;
        public float Ch2EQ2B2;
        public float Ch2EQ2B1;
        public float Ch2EQ2B0;

        public float Ch2EQ3A2;
        public float Ch2EQ3A1;
        public float Ch2EQ3B2;
        public float Ch2EQ3B1;
        public float Ch2EQ3B0;

        public float Ch2EQ4A2;
        public float Ch2EQ4A1;
        public float Ch2EQ4B2;
        public float Ch2EQ4B1;
        public float Ch2EQ4B0;

        public float Ch2EQ5A2;
        public float Ch2EQ5A1;
        public float Ch2EQ5B2;
        public float Ch2EQ5B1;
        public float Ch2EQ5B0;

        public float Ch2EQ6A2;
        public float Ch2EQ6A1;
        public float Ch2EQ6B2;
        public float Ch2EQ6B1;
        public float Ch2EQ6B0;

        public float Ch2EQ7A2;
        public float Ch2EQ7A1;
        public float Ch2EQ7B2;
        public float Ch2EQ7B1;
        public float Ch2EQ7B0;

        public float Ch2EQ8A2;
        public float Ch2EQ8A1;
        public float Ch2EQ8B2;
        public float Ch2EQ8B1;
        public float Ch2EQ8B0;

        public float Ch2EQ9A2;
        public float Ch2EQ9A1;
        public float Ch2EQ9B2;
        public float Ch2EQ9B1;
        public float Ch2EQ9B0;

        public float Ch2EQ10A2;
        public float Ch2EQ10A1;
        public float Ch2EQ10B2;
        public float Ch2EQ10B1;
        public float Ch2EQ10B0;




        /// <summary>
        /// Channel 3 starts at byte 464 + 228 = 692.
        /// </summary>
        public float Ch3Volume; // Value
        public UInt32 Ch3Delay; // Value in Samples
        public float Ch3Attack; // Value
        public float Ch3Attack0m; // plus 0 m
        public float Ch3Release; // Value
        public float Ch3Release0m; // plus 0 m
        public float Ch3Thresold; // Value

        public float Ch3EQ1A2;
        public float Ch3EQ1A1;
        public float Ch3EQ1B2;
        public float Ch3EQ1B1;
        public float Ch3EQ1B0;

        public float Ch3EQ2A2;
        public float Ch3EQ2A1;
        public float Ch3EQ2B2;
        public float Ch3EQ2B1;
        public float Ch3EQ2B0;

        public float Ch3EQ3A2;
        public float Ch3EQ3A1;
        public float Ch3EQ3B2;
        public float Ch3EQ3B1;
        public float Ch3EQ3B0;

        public float Ch3EQ4A2;
        public float Ch3EQ4A1;
        public float Ch3EQ4B2;
        public float Ch3EQ4B1;
        public float Ch3EQ4B0;

        public float Ch3EQ5A2;
        public float Ch3EQ5A1;
        public float Ch3EQ5B2;
        public float Ch3EQ5B1;
        public float Ch3EQ5B0;

        public float Ch3EQ6A2;
        public float Ch3EQ6A1;
        public float Ch3EQ6B2;
        public float Ch3EQ6B1;
        public float Ch3EQ6B0;

        public float Ch3EQ7A2;
        public float Ch3EQ7A1;
        public float Ch3EQ7B2;
        public float Ch3EQ7B1;
        public float Ch3EQ7B0;

        public float Ch3EQ8A2;
        public float Ch3EQ8A1;
        public float Ch3EQ8B2;
        public float Ch3EQ8B1;
        public float Ch3EQ8B0;

        public float Ch3EQ9A2;
        public float Ch3EQ9A1;
        public float Ch3EQ9B2;
        public float Ch3EQ9B1;
        public float Ch3EQ9B0;

        public float Ch3EQ10A2;
        public float Ch3EQ10A1;
        public float Ch3EQ10B2;
        public float Ch3EQ10B1;
        public float Ch3EQ10B0;




        /// <summary>
        /// Channel 4 starts at byte 920 and is the last block, ending just before byte 1148.
        /// </summary>
        public float Ch4Volume; // Value
        public UInt32 Ch4Delay; // Value in Samples
        public float Ch4Attack; // Value
        public float Ch4Attack0m; // plus 0 m
        public float Ch4Release; // Value
        public float Ch4Release0m; // plus 0 m
        public float Ch4Thresold; // Value

        public float Ch4EQ1A2;
        public float Ch4EQ1A1;
        public float Ch4EQ1B2;
        public float Ch4EQ1B1;
        public float Ch4EQ1B0;

        public float Ch4EQ2A2;
        public float Ch4EQ2A1;
        public float Ch4EQ2B2;
        public float Ch4EQ2B1;
        public float Ch4EQ2B0;

        public float Ch4EQ3A2;
        public float Ch4EQ3A1;
        public float Ch4EQ3B2;
        public float Ch4EQ3B1;
        public float Ch4EQ3B0;

        public float Ch4EQ4A2;
        public float Ch4EQ4A1;
        public float Ch4EQ4B2;
        public float Ch4EQ4B1;
        public float Ch4EQ4B0;

        public float Ch4EQ5A2;
        public float Ch4EQ5A1;
        public float Ch4EQ5B2;
        public float Ch4EQ5B1;
        public float Ch4EQ5B0;

        public float Ch4EQ6A2;
        public float Ch4EQ6A1;
        public float Ch4EQ6B2;
        public float Ch4EQ6B1;
        public float Ch4EQ6B0;

        public float Ch4EQ7A2;
        public float Ch4EQ7A1;
        public float Ch4EQ7B2;
        public float Ch4EQ7B1;
        public float Ch4EQ7B0;

        public float Ch4EQ8A2;
        public float Ch4EQ8A1;
        public float Ch4EQ8B2;
        public float Ch4EQ8B1;
        public float Ch4EQ8B0;

        public float Ch4EQ9A2;
        public float Ch4EQ9A1;
        public float Ch4EQ9B2;
        public float Ch4EQ9B1;
        public float Ch4EQ9B0;

        public float Ch4EQ10A2;
        public float Ch4EQ10A1;
        public float Ch4EQ10B2;
        public float Ch4EQ10B1;
        public float Ch4EQ10B0;

        /// <summary>
        /// Sits at offset 1148, after every setting, which brings the total size to 1152 bytes.
        /// </summary>
        public UInt32 Checksum;
    };
}
