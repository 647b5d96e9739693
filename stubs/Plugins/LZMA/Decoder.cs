// Stand-in for the LZMA SDK's SevenZip.Compression.LZMA.Decoder: the decoder object the caller
// creates once and hands to LZMAtools; SharpCompress's LZMA decoder does the decoding.
namespace SevenZip.Compression.LZMA
{
	public class Decoder
	{
	}
}
