/*
 * Turns an EvtenoXmlConfig into a flash image and writes it twice, once as raw bytes and once as
 * Intel HEX text. SaveEvtenoFlashConfig has ConfigCoefCalc fill the struct and stamps it. It
 * marshals the struct with StructureToByteArray, stores a byte-sum checksum, marshals it again,
 * and passes the bytes and an optional appended file to the .bin and HEX writers. Each HEX record
 * is built by a Generate* helper and ends in a two's-complement checksum. The writers close their
 * streams and rethrow on failure, and the caller turns that into false.
 */
using System;

using System.IO;

using System.Runtime.InteropServices;

namespace SyroLia
{
	public class EvtenoFlashConfigInteraction
	{
		/// <summary>
		/// Writes the configuration as a .bin and a HEX file; the contents of SaveFileName, if
		/// readable, are appended after the configuration bytes in both outputs. Returns false if
		/// building the configuration or writing either file fails.
		/// </summary>
		public static bool SaveEvtenoFlashConfig(string FileName, ref EvtenoXmlConfig LastConfig, string SaveFileName, Int64 StartAddress)
		{
			UInt32 StartMagicNumber = 0xABAD1DEA;
			UInt32 Revision = 4;
			try
			{
				EvtenoFlashConfigStruct Config = new EvtenoFlashConfigStruct();
				ConfigCoefCalc.CalcWholeConfigStruct(ref LastConfig, ref Config);
				Config.StartMagicNumber = StartMagicNumber;
				Config.Revision = Revision;

				// This first image only feeds the checksum. The sum covers every byte except the
				// last four, and the struct is marshalled again after Checksum is set, so
				// DataBytes carries the new value.
				byte[] Data = StructureToByteArray(Config);

				UInt32 ChecksumTemp = 0;
				for (int i = 0; i < Data.Length - 4; i++)
				{
					ChecksumTemp += Data[i];
				}

				Config.Checksum = ChecksumTemp;

				byte[] DataBytes = StructureToByteArray(Config);

				byte[] FileBytes = null;

				try
				{
					// A missing or unreadable SaveFileName is not an error: FileBytes stays null,
					// and both outputs hold only the configuration.
					FileBytes = File.ReadAllBytes(SaveFileName);
				}
				catch
				{
					FileBytes = null;
					System.Console.WriteLine("Error Reading FileBytes");
				}
				// A throw from the .bin writer skips the HEX file, and either throw ends in the
				// outer catch, which returns false.
				SaveBytesAsBinFile(FileName, ref DataBytes, ref FileBytes);
				SaveBytesAsHexFile(FileName, ref DataBytes, ref FileBytes, StartAddress);
			}
			catch
			{
				System.Console.WriteLine("Failed to Write Flash Config File");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reverses the bit order of each byte in place, bit 7 to bit 0, bit 6 to bit 1 and so on,
		/// so 0x01 becomes 0x80 and 0xA0 becomes 0x05.
		/// </summary>
		static void BitSwap(ref byte[] Data)
		{
			for (int i = 0; i < Data.Length; i++)
			{
				int TempByte = Data[i];

				int NewByte = 0;

				NewByte = (((TempByte & 0x80) >> 7) & (0x01)) |
					((TempByte & 0x40) >> 5) & 0x02 |
					((TempByte & 0x20) >> 3) & 0x04 |
					((TempByte & 0x10) >> 1) & 0x08 |
					((TempByte & 0x08) << 1) & 0x10 |
					((TempByte & 0x04) << 3) & 0x20 |
					((TempByte & 0x02) << 5) & 0x40 |
					((TempByte & 0x01) << 7) & 0x80;

				Data[i] = (byte)NewByte;
			}
		}

		private static byte[] StructureToByteArray(object obj)
		{
			int len = Marshal.SizeOf(obj);

			byte[] arr = new byte[len];

			IntPtr ptr = Marshal.AllocHGlobal(len);

			Marshal.StructureToPtr(obj, ptr, true);

			Marshal.Copy(ptr, arr, 0, len);

			Marshal.FreeHGlobal(ptr);

			return arr;
		}

		/// <summary>
		/// Writes Data, then FileData when not null, to FileName with its extension changed to
		/// .bin, overwriting any existing file.
		/// </summary>
		static void SaveBytesAsBinFile(string FileName, ref byte[] Data, ref byte[] FileData)
		{
			BinaryWriter Writer = null;
			FileStream FileS = null;
			try
			{
				FileS = new FileStream(Path.ChangeExtension(FileName, ".bin"), FileMode.Create);
				Writer = new BinaryWriter(FileS);

				Writer.Write(Data);
				if (FileData != null)
				{
					Writer.Write(FileData);
				}
				Writer.Close();
				FileS.Close();
			}
			catch
			{
				if (Writer != null)
				{
					Writer.Close();
				}
				if (FileS != null)
				{
					FileS.Close();
				}
				System.Console.WriteLine("Error Writing BinFile");
				throw;
			}
		}

		/// <summary>
		/// Writes FileName as Intel HEX: an extended linear address record for StartAddress, data
		/// records for Data, data records for FileData, then the end-of-file record. Each data
		/// record address is the offset from the start, not StartAddress plus the offset.
		/// </summary>
		static void SaveBytesAsHexFile(string Filename, ref byte[] Data, ref byte[] FileData, Int64 StartAddress)
		{
			//		:020000020000FC ->16 Bit Address
			//		:100000000102030405060708090A0B0C0D0E0F2026
			//		:100010001011121314151617181920AA00009000B0
			//		:10002000DDDDDDDD01A02301989F02D0F861C0E58E
			//		:10003000017EFE7FFF6183D46187D46186883281C3
			//		:100040003F415041394139FFFFFFFFFFFFFFFFFF5E
			//		:100050000102030405060708090A0B0C0D0E0F20E6
			//		:020060000FAA8C
			//		:00000001FF

			FileStream FileS = null;
			StreamWriter Writer = null;
			try
			{
				FileS = new FileStream(Filename, FileMode.Create);
				Writer = new StreamWriter(FileS);

				string DataLine = GenerateHexStartAddressLine32Bit(StartAddress);
				System.Console.WriteLine(DataLine);
				Writer.WriteLine(DataLine);

				byte MaxBytesHexLineLength = 32;
				int i = 0;
				// The strict comparison leaves the last full or partial line to the rest branch.
				// With 64 bytes the loop writes only offset 0, and the second 32 bytes go out
				// below; with 20 bytes the loop writes nothing.
				for (; i < Data.Length - MaxBytesHexLineLength; i += MaxBytesHexLineLength)
				{
					DataLine = GenerateHexFileLine(ref Data, i, MaxBytesHexLineLength, i);
					Writer.WriteLine(DataLine);
				}
				byte RestLength = (byte)(Data.Length - i);

				if (RestLength != 0)
				{
					DataLine = GenerateHexFileLine(ref Data, i, RestLength, i);
					Writer.WriteLine(DataLine);
				}

				System.Console.WriteLine("Add File:");

				// FileData records continue at the offset right after the configuration, while j
				// indexes FileData from its own start.
				i = Data.Length;
				if (FileData != null)
				{
					int j = 0;
					for (; j < FileData.Length - MaxBytesHexLineLength; j += MaxBytesHexLineLength)
					{
						// Record addresses are taken modulo 0x10000 when formatted, so each 64 KiB
						// from the base gets a new extended address record. Records start at multiples
						// of 32, so none crosses that boundary.
						if ((i & 0xFFFF) == 0)
						{
							Writer.WriteLine(GenerateHexStartAddressLine32Bit(StartAddress + i));
						}
						DataLine = GenerateHexFileLine(ref FileData, i, MaxBytesHexLineLength, j);
						Writer.WriteLine(DataLine);
						i += MaxBytesHexLineLength;
					}
					RestLength = (byte)(FileData.Length - j);

					if (RestLength != 0)
					{
						if ((i & 0xFFFF) == 0)
						{
							Writer.WriteLine(GenerateHexStartAddressLine32Bit(StartAddress + i));
						}
						DataLine = GenerateHexFileLine(ref FileData, i, RestLength, j);
						Writer.WriteLine(DataLine);
					}
				}
				Writer.WriteLine(":00000001FF");
				Writer.Close();
				FileS.Close();
			}
			catch
			{
				if (Writer != null)
				{
					Writer.Close();
				}
				if (FileS != null)
				{
					FileS.Close();
				}
				System.Console.WriteLine("Error Writing HexFile");
				throw;
			}
		}

		static string GenerateHexStartAddressLine16Bit(short StartAddress)
		{
			byte Checksum = 0;

			string Result = string.Empty;

			Result = Result + ":" + string.Format("02000002{0:X4}", StartAddress);

			Checksum += 2;	//Length
			Checksum += 2;	//Byte Record Type 2
			Checksum += (byte)((StartAddress >> 8) & 0xFF);	//Upper Word
			Checksum += (byte)((StartAddress) & 0xFF);      //Lower Word
			Checksum = (byte)~Checksum;
			Checksum++;
			Result = Result + string.Format("{0:X2}", Checksum);

			return Result;
		}
		/// <summary>
		/// Builds a type 04 record holding bits 16 to 31 of StartAddress; the low 16 bits are
		/// dropped. For 0x08000000 the byte sum is 2 + 4 + 0x08 + 0x00 = 0x0E, inverted and
		/// incremented to 0xF2, giving ":020000040800F2".
		/// </summary>
		static string GenerateHexStartAddressLine32Bit(Int64 StartAddress)
		{
			byte Checksum = 0;

			string Result = string.Empty;

			Result = Result + ":" + string.Format("02000004{0:X4}", (StartAddress >> 16));

			Checksum += 2;	//Length
			Checksum += 4;	//Byte Record Type 4
			Checksum += (byte)((StartAddress >> 24) & 0xFF);	//Upper Word
			Checksum += (byte)((StartAddress >> 16) & 0xFF);      //Lower Word
			Checksum = (byte)~Checksum;
			Checksum++;
			Result = Result + string.Format("{0:X2}", Checksum);

			return Result;
		}

		/// <summary>
		/// Builds a type 00 record of Length bytes from Data at ByteOffset, labelled with the low
		/// 16 bits of Address. An odd Length is raised by one with a 00 pad byte. Three bytes 01 02
		/// 03 at 0x0010 give sum 4 + 0x10 + 1 + 2 + 3 = 0x1A and checksum 0xE6, so the record is
		/// ":0400100001020300E6".
		/// </summary>
		static string GenerateHexFileLine(ref byte[] Data, Int64 Address, byte Length, int ByteOffset)
		{
			bool LengthNotEven = false;
			if (Length%2 != 0)
			{
				LengthNotEven = true;
				Length++;
			}
			

			byte Checksum = 0;

			string Result = string.Empty;

			//Char: Starts with ':'
			//2 Chars Length	
			//4 Chars Address
			//2 Chars Record Type

			Result = Result + ":" + string.Format("{0:X2}{1:X4}", Length, Address & 0xFFFF) + "00";	//Address at "016010" --> 0x1601

			Checksum += Length;			//"02"
			Checksum += (byte)((Address >> 8) & 0xFF);		//"16"
			Checksum += (byte)((Address) & 0xFF);			//"01"

			for (int i = 0; i < Length; i++)
			{
				// The pad byte is never read from Data, so an odd tail does not index past the
				// array, and adding zero leaves the checksum unchanged.
				if (LengthNotEven && i == Length - 1)
				{
					Result = Result + string.Format("{0:X2}", 0);	//Padding byte
				}
				else
				{
					Result = Result + string.Format("{0:X2}", Data[ByteOffset + i]);
					Checksum += Data[ByteOffset + i];
				}
			}

			Checksum = (byte)~Checksum;
			Checksum++;

			Result = Result + string.Format("{0:X2}", Checksum);

			return Result;
		}

	}
}
