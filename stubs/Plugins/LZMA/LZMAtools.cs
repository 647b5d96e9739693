// Stand-in for the Unity LZMA helper LZMAtools: unpacks an LZMA-alone buffer (5 property bytes,
// 8-byte little-endian unpacked size, then the stream) into a file with SharpCompress's decoder.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

public static class LZMAtools
{
	/// <summary>
	/// Writes the unpacked bytes to outPath. Returns 1 when done, -1 when the buffer could not be
	/// unpacked or the file not written (the error is logged; the caller runs this on a thread).
	/// </summary>
	public static int DecompressLZMAByteArrayToFile(byte[] inBuffer, string outPath, SevenZip.Compression.LZMA.Decoder coder)
	{
		try
		{
			byte[] properties = new byte[5];
			Array.Copy(inBuffer, 0, properties, 0, 5);
			long outSize = BitConverter.ToInt64(inBuffer, 5);
			using (MemoryStream input = new MemoryStream(inBuffer, 13, inBuffer.Length - 13))
			using (LzmaStream lzma = new LzmaStream(properties, input, inBuffer.Length - 13, outSize))
			using (FileStream output = new FileStream(outPath, FileMode.Create, FileAccess.Write))
			{
				lzma.CopyTo(output);
			}
			return 1;
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogError("LZMAtools: " + outPath + ": " + e.Message);
			return -1;
		}
	}
}
