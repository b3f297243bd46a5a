/*
 * Compression level choices; Normal comes first, so it is the zero default.
 */
namespace MS.Services.Compression
{
	public enum CompressionLevels
	{
		Normal,
		High,
		Low
	}
}
