/*
 * Key sizes whose numeric value equals the bit count; None is zero.
 */
namespace MS.Services
{
	public enum EncryptionKeySize
	{
		None = 0,
		_32Bit = 32,
		_128Bit = 128,
		_256Bit = 256,
		_512Bit = 512,
		_1024Bit = 1024
	}
}
